/*
 * Sets a meter part's drawn size so that its height follows a stored value against its maximum
 * while its width stays full.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Menu
{
	/// <summary>
	/// Meterの縦幅表示を管理するデータのクラス
	/// </summary>
	/// <remarks>Meterの表示上、MemoryItemを使用する</remarks>
	public class VertMeterLayoutData : MeterLayoutData
	{
		#region メソッド
		/// <summary>
		/// パーツの描画サイズを更新する
		/// </summary>
		protected override void UpdateDrawSize()
		{
			this.DrawSize.X	= this.Size.X;
			// The full height is scaled by value over maximum, so with Size.Y 100, value 30 and
			// maximum 60 the drawn height is 50.
			this.DrawSize.Y	= this.Size.Y * this.MemoryItem.Value / this.MaxMemoryItem.Value;
		}
		#endregion
	}
}
