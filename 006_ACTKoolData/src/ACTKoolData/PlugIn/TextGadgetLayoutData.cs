using ACTKoolData.Material;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.PlugIn
{
	/// <summary>
	/// テキストガジェット用のレイアウトデータクラスです。
	/// </summary>
	public class TextGadgetLayoutData : GadgetLayoutData
	{
		#region プロパティ

		/// <summary>
		/// 表示テキストデータのアイテムを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public TextItem TextItem { get; set; }

		/// <summary>
		/// フォントデータのアイテム名を取得または設定します。
		/// 管理リソースから取得する際に使用します。
		/// </summary>
		public string FontName { get; set; }

		/// <summary>
		/// フォントデータのアイテムを取得または設定します。
		/// シリアライズに時は参照フラグが立たないのでFontNameを使用してください。
		/// </summary>
		[ContentSerializerIgnore]
		public FontItem FontItem { get; set; }

		/// <summary>
		/// 表示サイズを取得または設定します。
		/// </summary>
		public Vector2 Size { get; set; }

		#endregion
	}
}
