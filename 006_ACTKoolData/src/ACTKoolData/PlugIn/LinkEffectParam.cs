using ACTKoolData.Material;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn
{
	/// <summary>
	/// 画面遷移演出の各パラメータを扱うクラスです。
	/// </summary>
	public class LinkEffectParam
	{
		#region プロパティ

		/// <summary>
		/// ワイプ演出の種類を取得または設定します。
		/// </summary>
		public WipeEffectType WipeEffect { get; set; }

		/// <summary>
		/// BGM演出の種類を取得または設定します。
		/// </summary>
		public BGMEffectType BGMEffect { get; set; }

		/// <summary>
		/// BGM切替え時に切り替え先のBGM名を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string ChangeBGMName { get; set; }

		/// <summary>
		/// BGM切替え時に切り替え先のBGMアイテムを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public BGMItem ChangeBGMItem { get; set; }

		/// <summary>
		/// 画面遷移時の再生SE名を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string PlaySEName { get; set; }

		/// <summary>
		/// 画面遷移時の再生SEアイテムを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public SEItem PlaySEItem { get; set; }

		/// <summary>
		/// 画面遷移時にスピーカーの変更をする場合の切り替え先のスピーカー名を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string ChangeSpeakerName { get; set; }

		/// <summary>
		/// 画面遷移時にスピーカーの変更をする場合の切り替え先のスピーカーを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public SpeakerItem ChangeSpeakerItem { get; set; }

		#endregion

		#region メソッド
		
		/// <summary>
		/// コンストラクタ。
		/// </summary>
		public LinkEffectParam()
		{
			// 文字列
			string str;

			// スピーカー
			ChangeSpeakerName = str = string.Empty;

			// SE関連
			PlaySEName = str;

			// BGM関連
			ChangeBGMName = str;
		}
	
		#endregion
	}
}
