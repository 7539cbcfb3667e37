/*
 * Holds the three parameter sets of a flowchart link: its location, the effect applied before the
 * transition and the effect applied after it. The after-effect is a LinkCanvasEffectParam, which
 * adds a player action program and two memory-value changes to the base link effect fields.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData
{
	/// <summary>
	/// フローチャートのリンクフォーマットデータクラス
	/// </summary>
	public class FlowchartLinkData
	{
		/// <summary>位置パラメータ</summary>
		private LinkLocationParam locationParam;

		/// <summary>ブラックアウト効果後パラメータ</summary>
		private LinkEffectParam beforeEffectParam;

		/// <summary>ブラックイン効果後パラメータ</summary>
		private LinkCanvasEffectParam afterEffectParam;

		/// <summary>位置パラメータの取得/設定</summary>
		public LinkLocationParam LocationParam
		{
			get { return this.locationParam; }
			set { this.locationParam = value; }
		}

		/// <summary>ブラックアウト効果後パラメータの取得/設定</summary>
		public LinkEffectParam BeforeEffectParam
		{
			get { return this.beforeEffectParam; }
			set { this.beforeEffectParam = value; }
		}

		/// <summary>ブラックイン効果後パラメータの取得/設定</summary>
		public LinkCanvasEffectParam AfterEffectParam
		{
			get { return this.afterEffectParam; }
			set { this.afterEffectParam = value; }
		}
	}
}
