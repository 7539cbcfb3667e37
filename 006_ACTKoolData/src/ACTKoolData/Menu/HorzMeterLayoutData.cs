/*
 * Scales a horizontal meter's drawn width by the ratio of its value to its maximum, keeping the
 * full height. For example, a width of 200 with value 30 and maximum 60 is drawn 100 wide.
 */
namespace ACTKoolData.Menu
{
    /// <summary>
    /// 横向きメーターのキャンバスに表示するためのレイアウト情報
    /// </summary>
    public class HorzMeterLayoutData : MeterLayoutData
    {
        protected override void UpdateDrawSize()
        {
            //横に描画する時は、横の長さだけレイアウトから変動させます。
            this.DrawSize.X = this.Size.X * this.MemoryItem.Value / this.MaxMemoryItem.Value;
            this.DrawSize.Y = this.Size.Y;
        }
    }
}
