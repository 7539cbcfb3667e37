/*
 * Builds a menu as a two-dimensional grid of canvas layout objects, one per cell of the source
 * data's canvas layout grid, all sharing one cursor dictionary. Initialize must run first: it
 * creates and initializes every canvas, then makes layout links in a second pass, and marks the
 * middle cell as the base canvas. Update refreshes every canvas and reports the menu open when any
 * non-base canvas shows its cursor. Draw renders only the base canvas itself, then every shared
 * cursor whose parent canvas is not the base.
 */
using System.Collections.Generic;
using ACTKoolData.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACPlayer.Object
{
    /// <summary>
    /// メニューキャンバスオブジェクトクラス
    /// </summary>
    public class MenuCanvasObject : DrawObject<MenuCanvasData>
    {
        /// <summary>
        /// キャンバスレイアウトオブジェクトの配列
        /// </summary>
        private CanvasLayoutObject[,] canvasLayoutObjects;
        public CanvasLayoutObject[,] CanvasLayoutObjects
        {
            get => this.canvasLayoutObjects;
            set => this.canvasLayoutObjects = value;
        }
        /// <summary>
        /// 全カーソルレイアウトオブジェクト辞書
        /// </summary>
        private Dictionary<CursorLayoutData, CursorLayoutObject> totalCursorLayoutObjectDic;
        /// <summary>
        /// The same dictionary instance is passed to every CanvasLayoutObject constructor, so
        /// cursors from all canvases end up in this one table; its starting capacity is the source
        /// cursor dictionary's count.
        /// </summary>
        public Dictionary<CursorLayoutData, CursorLayoutObject> TotalCursorLayoutObjectDic
        {
            get => this.totalCursorLayoutObjectDic;
            set => this.totalCursorLayoutObjectDic = value;
        }

        /// <summary>
        /// 中央のキャンバスオブジェクト
        /// </summary>
        private CanvasLayoutObject centerCanvasObject;
        /// <summary>
        /// 表示状態
        /// </summary>
        private bool open;

        /// <summary>
        /// 大きさ(中央のキャンバスの大きさ)を取得
        /// </summary>
        public override Vector2 Size => this.centerCanvasObject == null ? Vector2.Zero : this.centerCanvasObject.Size;

        /// <summary>
        /// 表示状態を取得
        /// </summary>
        public bool IsOpen
        {
            get
            {
                // Holds the result of the last Update call and stays false until Update has run.
                return this.open;
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">メニューキャンバスデータ</param>
        public MenuCanvasObject(MenuCanvasData srcData) : base(srcData)
        {
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public override void Initialize(ACPlayerEngine acPlayerEngine)
        {
            // Dimension 0 is x and dimension 1 is y, matching the source grid; with a 3×3 grid the
            // centre chosen below is [1,1], and with a 2×2 grid integer division also picks [1,1].
            int canvasLayoutX = this.SrcData.CanvasLayoutDatas.GetLength(0);
            int canvasLayoutY = this.SrcData.CanvasLayoutDatas.GetLength(1);

            //全カーソルレイアウトオブジェクト辞書生成
            this.TotalCursorLayoutObjectDic = new Dictionary<CursorLayoutData, CursorLayoutObject>(this.SrcData.CursorLayoutDataDic.Count);

            //キャンバスオブジェクト配列生成
            this.CanvasLayoutObjects = new CanvasLayoutObject[canvasLayoutX, canvasLayoutY];

            for (int x = 0; x < canvasLayoutX; x++)
                for (int y = 0; y < canvasLayoutY; y++)
                {
                    CanvasLayoutObject canvasLayoutObject = new CanvasLayoutObject(this, this.SrcData.CanvasLayoutDatas[x, y], this.TotalCursorLayoutObjectDic);
                    canvasLayoutObject.Initialize(acPlayerEngine);
                    this.CanvasLayoutObjects[x, y] = canvasLayoutObject;
                }

            // Links are made only after the first loop has filled every cell, so every cell
            // already holds an initialized canvas when any link is made.
            for (int x = 0; x < canvasLayoutX; x++)
                for (int y = 0; y < canvasLayoutY; y++)
                    this.CanvasLayoutObjects[x, y].InitializeLayoutObjectLink();

            //中央のキャンバスを取得
            this.centerCanvasObject = this.CanvasLayoutObjects[canvasLayoutX / 2, canvasLayoutY / 2];

            //中央のキャンバス位置で基準となるキャンバスにする
            this.centerCanvasObject.BaseCanvas = true;
        }

        /// <summary>
        /// カーソルメモリリンク
        /// </summary>
        public void LinkCursorMemory()
        {
            // Depends on Initialize having created the CanvasLayoutObjects array; each canvas then
            // links its own cursor memory.
            int canvasLayoutX = this.SrcData.CanvasLayoutDatas.GetLength(0);
            int canvasLayoutY = this.SrcData.CanvasLayoutDatas.GetLength(1);

            for (int x = 0; x < canvasLayoutX; x++)
                for (int y = 0; y < canvasLayoutY; y++)
                    this.CanvasLayoutObjects[x, y].LinkCursorMemory();
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="elapsedGameTime"></param>
        public override void Update(ACPlayerEngine acPlayerEngine, System.TimeSpan elapsedGameTime)
        {
            // Cleared every frame so the menu reads as closed as soon as no non-base canvas shows
            // a cursor.
            this.open = false;

            CanvasLayoutObject canvasLayoutObject;

            // Bounds come from the array itself; for the array built in Initialize the lower
            // bounds are 0, so this walks the same cells as the other loops.
            CanvasLayoutObject[,] canvasLayoutObjects = this.CanvasLayoutObjects;
            int maxX = canvasLayoutObjects.GetUpperBound(0);
            int maxY = canvasLayoutObjects.GetUpperBound(1);
            int minX = canvasLayoutObjects.GetLowerBound(0);

            for (int x = minX; x <= maxX; x++)
            {
                int minY = canvasLayoutObjects.GetLowerBound(1);

                for (int y = minY; y <= maxY; y++)
                {
                    canvasLayoutObject = canvasLayoutObjects[x, y];
                    // The open check after this call reads BaseCanvas and ShowCursor once the
                    // canvas has updated, so it reflects this frame's state.
                    canvasLayoutObject.Update(acPlayerEngine, elapsedGameTime);

                    //基準となるキャンバスでなく、カーソル表示有りだったら
                    if (!canvasLayoutObject.BaseCanvas && canvasLayoutObject.ShowCursor)
                        this.open = true;
                }
            }
        }

        /// <summary>
        /// 当たり判定更新
        /// </summary>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sb">スプライトバッチ</param>
        /// <param name="drawParam">描画パラメータ</param>
        public override void Draw(SpriteBatch sb, ACTKoolData.DrawParam drawParam)
        {
            //中央のキャンバスから描画
            this.centerCanvasObject.Draw(sb, drawParam);

            //各カーソル出力
            foreach (var cursor in this.TotalCursorLayoutObjectDic)
                if (!cursor.Value.ParentCanvas.BaseCanvas)
                    cursor.Value.Draw(sb, drawParam);
        }
    }
}
