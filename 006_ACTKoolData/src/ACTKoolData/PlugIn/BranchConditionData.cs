namespace ACTKoolData.PlugIn
{
	using ACTKoolData.Animation;
	using ACTKoolData.Material;
	using Microsoft.Xna.Framework;
	using Microsoft.Xna.Framework.Content;
	using Microsoft.Xna.Framework.Graphics;

	/// <summary>
	/// 分岐条件データです。
	/// </summary>
	public class BranchConditionData
	{
		#region 公開プロパティ

		/// <summary>
		/// ANDかORかを取得または設定します。
		/// </summary>
		public bool And { get; set; }

		/// <summary>
		/// ボタン条件データの配列を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public ButtonConditionData[][] ButtonConditionDatas { get; set; }

		/// <summary>
		/// 時間チェックをするかどうかを取得または設定します。
		/// </summary>
		public bool CheckTime { get; set; }

		/// <summary>
		/// 時間を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public float Time { get; set; }

		/// <summary>
		/// スイッチ チェックを行うスイッチの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string CheckSwitchName { get; set; }

		/// <summary>
		/// スイッチ チェックを行うスイッチを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public SwitchItem CheckSwitchItem { get; set; }

		/// <summary>
		/// 条件チェックをするスイッチのオンとオフの状態を
		/// 取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool CheckSwitchOn { get; set; }

		/// <summary>
		/// チェックを行うメモリの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string CheckMemoryName { get; set; }

		/// <summary>
		/// チェックを行うメモリを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public MemoryItem CheckMemoryItem { get; set; }

		/// <summary>
		/// 比較処理の種類を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public CompareType CompareType { get; set; }

		/// <summary>
		/// 比較値を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public float CompareValue { get; set; }

		/// <summary>
		/// 比較するメモリの名前を取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string CompareMemoryName { get; set; }

		/// <summary>
		/// 比較するメモリを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public MemoryItem CompareMemoryItem { get; set; }

		#endregion

		#region コンストラクタ

		/// <summary>
		/// 分岐条件データの新しいインスタンスを生成します。
		/// </summary>
		public BranchConditionData()
		{
			// These three names are optional, so omitted ones stay empty, not null. The matching
			// CheckSwitchItem, CheckMemoryItem and CompareMemoryItem are never serialized and stay
			// null until resolved. And and CheckTime lack the Optional flag, so every content
			// entry must supply them.
			this.CompareMemoryName = this.CheckMemoryName =
				this.CheckSwitchName = string.Empty;
		}

		#endregion
	}

	/// <summary>
	/// キャンバスによる分岐条件データです。
	/// </summary>
	public class CanvasBranchConditionData : BranchConditionData
	{
		/// <summary>
		/// 分岐先のプラグインの種類名を取得または設定します。
		/// </summary>
		public string BranchPlugInTypeName { get; set; }

		/// <summary>
		/// 分岐先のキャンバス名を取得または設定します。
		/// </summary>
		public string BranchCanvasName { get; set; }

		/// <summary>
		/// 分岐先のキャンバス データを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public CanvasData BranchCanvasData { get; set; }

		/// <summary>
		/// 分岐先のフローチャートのリンク データの名前を取得または
		/// 設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public string BranchLinkName { get; set; }

		/// <summary>
		/// 分岐先のフローチャートのリンク データを取得または設定します。
		/// </summary>
		[ContentSerializerIgnore]
		public FlowchartLinkData BranchLinkData { get; set; }

		/// <summary>
		/// ループをする分岐先のＢＧＭが最後まで再生されているか、
		/// または、ループをしない場合は無条件を、
		/// 取得または設定します。
		/// </summary>
		[ContentSerializer(Optional = true)]
		public bool CheckBGMEnd { get; set; }

		/// <summary>
		/// キャンバスによる分岐条件データの
		/// 新しいインスタンスを生成します。
		/// </summary>
		public CanvasBranchConditionData()
		{
			// The base constructor runs first, so the inherited names are already empty here.
			// BranchPlugInTypeName and BranchCanvasName are not optional and get no default, since
			// content must always supply them. BranchCanvasData and BranchLinkData are not
			// serialized and stay null until resolved.
			this.BranchLinkName = string.Empty;
		}
	}
}
