/*
 * Declares a layout part that draws at a size computed from a memory value and a memory holding
 * its maximum. Subclasses implement UpdateDrawSize to write DrawSize from those memories. Draw
 * calls it just before passing DrawSize to the inherited PartsData, so the size follows the memory
 * values on every draw.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData.Animation;
using ACTKoolData.Material;

namespace ACTKoolData.Menu
{
    /// <summary>
    /// メモリの値を最大値との割合で表すメーターのレイアウトデータです。
    /// </summary>
    public abstract class MeterLayoutData : PartsLayoutData
    {
        /// <summary>
        /// 描画する大きさです。
        /// </summary>
        protected Vector2 DrawSize;

        /// <summary>
        /// Names and items are separate fields; setting a name does not look up its MemoryItem.
        /// </summary>
        private string memoryName;
        /// <summary>
        /// 値のメモリ名を取得または設定します。
        /// </summary>
        public string MemoryName
        {
            get { return this.memoryName; }
            set { this.memoryName = value; }
        }

        private MemoryItem memoryItem;
        /// <summary>
        /// 値のメモリを取得または設定します。
        /// </summary>
        public MemoryItem MemoryItem
        {
            get { return this.memoryItem; }
            set { this.memoryItem = value; }
        }

        private string maxMemoryName;
        /// <summary>
        /// 最大値のメモリ名を取得または設定します。
        /// </summary>
        public string MaxMemoryName
        {
            get { return this.maxMemoryName; }
            set { this.maxMemoryName = value; }
        }

        private MemoryItem maxMemoryItem;
        /// <summary>
        /// 最大値のメモリを取得または設定します。
        /// </summary>
        public MemoryItem MaxMemoryItem
        {
            get { return this.maxMemoryItem; }
            set { this.maxMemoryItem = value; }
        }

        /// <summary>
        /// 描画する大きさを値から更新します。
        /// </summary>
        protected abstract void UpdateDrawSize();

        /// <summary>
        /// 値の割合の大きさでパーツを描画します。
        /// </summary>
        /// <param name="sb">SpriteBatchです。</param>
        /// <param name="frameData">フレームデータです。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        public override void Draw(SpriteBatch sb, FrameData frameData, DrawParam drawParam)
        {
            // Refreshing first means a change to either memory shows in this same draw instead of
            // one call later.
            this.UpdateDrawSize();
            this.PartsData.Draw(sb, frameData, this.DrawSize, drawParam);
        }
    }
}
