/*
 * Builds a canvas from compiled content, reading fields in a fixed order and resolving names
 * against data already loaded. The content manager must be a PlugInContentManager whose
 * ProjectData holds the menu data and whose PlugInData holds the tiles, since the menu canvas and
 * the tile are looked up there. Layers are initialized last, after every other field is set.
 */
using System.Collections.Generic;

namespace ACTKoolData.Reader.PlugIn
{
    public class CanvasContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.CanvasData>
    {
        protected override ACTKoolData.PlugIn.CanvasData Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.CanvasData existingInstance)
        {
            // Any other manager gives null here, so this reader needs a PlugInContentManager.
            PlugInContentManager contentManager = input.ContentManager as PlugInContentManager;

            //ルートデータ取得
            ProjectData rootData = contentManager.ProjectData;

            //大元の情報を取得
            ACTKoolData.PlugIn.PlugInData plugInData = contentManager.PlugInData;

            //キャンバスを生成
            ACTKoolData.PlugIn.CanvasData canvasData = new ACTKoolData.PlugIn.CanvasData();

            //キャンバス状態情報を取得
            canvasData.CanvasBranchConditionDatas = input.ReadObject<ACTKoolData.PlugIn.CanvasBranchConditionData[]>();

            //横幅・縦幅を取得
            canvasData.Width = input.ReadInt32();
            canvasData.Height = input.ReadInt32();

            //背景色を取得
            canvasData.BackGroundColor = input.ReadColor();

            //壁紙名を取得
            canvasData.WallpaperName = input.ReadString();
            // Arrangement, speed and angle are in the stream only when a wallpaper name was
            // written, so an empty name skips those reads and the texture load and leaves them at
            // defaults.
            if(canvasData.WallpaperName != string.Empty)
            {
                canvasData.WallpaperArrangeType = input.ReadObject<ACTKoolData.PlugIn.WallpaperArrangeType>();
                canvasData.WallpaperSpeed = input.ReadSingle();
                canvasData.WallpaperAngle = input.ReadSingle();
                //壁紙のデータを読み込んでセットする
                canvasData.WallpaperTexture = Util.LoadTexture(input.ContentManager, canvasData.WallpaperName);
            }

            //メニューキャンバス名を取得
            canvasData.MenuCanvasName = input.ReadString();
            //メニューキャンバス名からメニューキャンバスへ変換する
            canvasData.MenuCanvasData = rootData.MenuData.GetMenuCanvasData(canvasData.MenuCanvasName);

            //タイル名を取得
            canvasData.TileName = input.ReadString();
            //タイル名からタイルデータへ変換する
            canvasData.TileData = plugInData.GetTileData(canvasData.TileName);

            //レイヤー情報を取得
            canvasData.CanvasLayerDatas = input.ReadObject<ACTKoolData.PlugIn.CanvasLayerData[]>();

            //コースギミックレイアウトを取得
            canvasData.CourseGadgetLayoutDataDic = input.ReadObject<System.Collections.Generic.Dictionary<string, ACTKoolData.PlugIn.CourseGadgetLayoutData>>();

            //レイヤーが持っているキャンバスの情報を初期化する
            foreach(ACTKoolData.PlugIn.CanvasLayerData canvasLayerData in canvasData.CanvasLayerDatas)
            {
                // Runs after the tile, menu canvas and gadget layouts are set, so each layer
                // receives a fully read canvasData.
                canvasLayerData.Initialize(canvasData);
            }

            return canvasData;
        }
    }
}
