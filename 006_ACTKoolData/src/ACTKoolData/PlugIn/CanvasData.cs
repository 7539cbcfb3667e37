/*
 * Describes one canvas, which is one screen's worth of space. It holds the canvas size, background
 * colour, and a wallpaper with its placement and scrolling. It also holds the canvas layers, the
 * branch conditions, and the course gadget layouts. Linked data is kept in pairs: a name such as
 * MenuCanvasName, WallpaperName or TileName, and a matching field for the resolved object, which
 * is filled in separately. CanvasLayerData.Initialize reads CourseGadgetLayoutDataDic from here to
 * link each gadget layout to its course.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData.Menu;

namespace ACTKoolData.PlugIn
{
    /// <summary>
    /// キャンバス(1画面分の場所)のデータです。
    /// </summary>
    public class CanvasData
    {
        private string name;
        /// <summary>
        /// 名前を取得または設定します。
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The conditions under which this canvas branches.
        /// </summary>
        private CanvasBranchConditionData[] canvasBranchConditionDatas;
        /// <summary>
        /// 分岐条件データを取得または設定します。
        /// </summary>
        public CanvasBranchConditionData[] CanvasBranchConditionDatas
        {
            get { return this.canvasBranchConditionDatas; }
            set { this.canvasBranchConditionDatas = value; }
        }

        private int width;
        /// <summary>
        /// 幅を取得または設定します。
        /// </summary>
        public int Width
        {
            get { return this.width; }
            set { this.width = value; }
        }

        private int height;
        /// <summary>
        /// 高さを取得または設定します。
        /// </summary>
        public int Height
        {
            get { return this.height; }
            set { this.height = value; }
        }

        /// <summary>
        /// The colour used behind the wallpaper and layers.
        /// </summary>
        private Color backGroundColor;
        /// <summary>
        /// 背景色を取得または設定します。
        /// </summary>
        public Color BackGroundColor
        {
            get { return this.backGroundColor; }
            set { this.backGroundColor = value; }
        }

        /// <summary>
        /// The wallpaper's name. The texture itself goes in WallpaperTexture.
        /// </summary>
        private string wallpaperName;
        /// <summary>
        /// 壁紙の名前を取得または設定します。
        /// </summary>
        public string WallpaperName
        {
            get { return this.wallpaperName; }
            set { this.wallpaperName = value; }
        }

        private WallpaperArrangeType wallpaperArrangeType;
        /// <summary>
        /// 壁紙の配置を取得または設定します。
        /// </summary>
        public WallpaperArrangeType WallpaperArrangeType
        {
            get { return this.wallpaperArrangeType; }
            set { this.wallpaperArrangeType = value; }
        }

        /// <summary>
        /// Together with WallpaperAngle, this is turned into a per-step move vector by
        /// WallpaperMoveVector.
        /// </summary>
        private float wallpaperSpeed;
        /// <summary>
        /// 壁紙の移動速度(1/60秒あたりのピクセル数)を取得または設定します。
        /// </summary>
        public float WallpaperSpeed
        {
            get { return this.wallpaperSpeed; }
            set { this.wallpaperSpeed = value; }
        }

        /// <summary>
        /// Measured in degrees with Y pointing down, so 90 moves the wallpaper down the screen.
        /// </summary>
        private float wallpaperAngle;
        /// <summary>
        /// 壁紙の移動方向(度、0 が右、90 が下)を取得または設定します。
        /// </summary>
        public float WallpaperAngle
        {
            get { return this.wallpaperAngle; }
            set { this.wallpaperAngle = value; }
        }

        /// <summary>
        /// 壁紙の 1/60 秒あたりの移動量を取得します。
        /// </summary>
        public Vector2 WallpaperMoveVector
        {
            get
            {
                // The angle is stored in degrees, but Math.Cos and Math.Sin take radians.
                float angle = MathHelper.ToRadians(this.wallpaperAngle);
                // A unit direction scaled by the speed. An angle of 0 with speed 3 gives (3, 0).
                // An angle of 90 with speed 2 gives about (0, 2); the X part comes out as a tiny
                // float instead of exactly zero.
                return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * this.wallpaperSpeed;
            }
        }

        private Texture2D wallpaperTexture;
        /// <summary>
        /// 壁紙のテクスチャを取得または設定します。
        /// </summary>
        public Texture2D WallpaperTexture
        {
            get { return this.wallpaperTexture; }
            set { this.wallpaperTexture = value; }
        }

        /// <summary>
        /// The name of the menu canvas. The object itself is kept in MenuCanvasData.
        /// </summary>
        private string menuCanvasName;
        /// <summary>
        /// メニューキャンバス名を取得または設定します。
        /// </summary>
        public string MenuCanvasName
        {
            get { return this.menuCanvasName; }
            set { this.menuCanvasName = value; }
        }

        private MenuCanvasData menuCanvasData;
        /// <summary>
        /// メニューキャンバスデータを取得または設定します。
        /// </summary>
        public MenuCanvasData MenuCanvasData
        {
            get { return this.menuCanvasData; }
            set { this.menuCanvasData = value; }
        }

        /// <summary>
        /// The name of the tile data. The resolved data goes in TileData.
        /// </summary>
        private string tileName;
        /// <summary>
        /// タイル名を取得または設定します。
        /// </summary>
        public string TileName
        {
            get { return this.tileName; }
            set { this.tileName = value; }
        }

        private TileData tileData;
        /// <summary>
        /// タイルデータを取得または設定します。
        /// </summary>
        public TileData TileData
        {
            get { return this.tileData; }
            set { this.tileData = value; }
        }

        /// <summary>
        /// The layers of the canvas. Each one is linked to its courses by
        /// CanvasLayerData.Initialize using this canvas.
        /// </summary>
        private CanvasLayerData[] canvasLayerDatas;
        /// <summary>
        /// レイヤーデータを取得または設定します。
        /// </summary>
        public CanvasLayerData[] CanvasLayerDatas
        {
            get { return this.canvasLayerDatas; }
            set { this.canvasLayerDatas = value; }
        }

        /// <summary>
        /// Course layouts keyed by name. Gadget layouts in every layer look up their course here by
        /// CourseName, so this must be filled before the layers are initialized.
        /// </summary>
        private Dictionary<string, CourseGadgetLayoutData> courseGadgetLayoutDataDic;
        /// <summary>
        /// コースギミックレイアウトデータ辞書を取得または設定します。
        /// </summary>
        public Dictionary<string, CourseGadgetLayoutData> CourseGadgetLayoutDataDic
        {
            get { return this.courseGadgetLayoutDataDic; }
            set { this.courseGadgetLayoutDataDic = value; }
        }
    }
}
