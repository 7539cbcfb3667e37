using System.Collections.Generic;

namespace ACTKoolData.Reader.PlugIn
{
    public class CanvasContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.CanvasData>
    {
        protected override ACTKoolData.PlugIn.CanvasData Read(Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.CanvasData existingInstance)
        {
            PlugInContentManager Content = input.ContentManager as PlugInContentManager;

            //ルートデータ取得
            ProjectData RootData = Content.ProjectData;

            //大元の情報を取得
            ACTKoolData.PlugIn.PlugInData plugInData = Content.PlugInData;

            //キャンバスを生成
            ACTKoolData.PlugIn.CanvasData Canvas = new ACTKoolData.PlugIn.CanvasData();

            //キャンバス状態情報を取得
            Canvas.CanvasBranchConditionDatas = input.ReadObject<ACTKoolData.PlugIn.CanvasBranchConditionData[]>();

            //横幅・縦幅を取得
            Canvas.Width = input.ReadInt32();
            Canvas.Height = input.ReadInt32();

            //背景色を取得
            Canvas.BackGroundColor = input.ReadColor();

            //壁紙名を取得
            Canvas.WallpaperName = input.ReadString();
            if(Canvas.WallpaperName != string.Empty)
            {
                Canvas.WallpaperArrangeType = input.ReadObject<ACTKoolData.PlugIn.WallpaperArrangeType>();
                Canvas.WallpaperSpeed = input.ReadSingle();
                Canvas.WallpaperAngle = input.ReadSingle();
                //壁紙のデータを読み込んでセットする
                Canvas.WallpaperTexture = Util.LoadTexture(input.ContentManager, Canvas.WallpaperName);
            }

            //メニューキャンバス名を取得
            Canvas.MenuCanvasName = input.ReadString();
            //メニューキャンバス名からメニューキャンバスへ変換する
            Canvas.MenuCanvasData = RootData.MenuData.GetMenuCanvasData(Canvas.MenuCanvasName);

            //タイル名を取得
            Canvas.TileName = input.ReadString();
            //タイル名からタイルデータへ変換する
            Canvas.TileData = plugInData.GetTileData(Canvas.TileName);

            //レイヤー情報を取得
            Canvas.CanvasLayerDatas = input.ReadObject<ACTKoolData.PlugIn.CanvasLayerData[]>();

            //コースギミックレイアウトを取得
            Canvas.CourseGadgetLayoutDataDic = input.ReadObject<System.Collections.Generic.Dictionary<string, ACTKoolData.PlugIn.CourseGadgetLayoutData>>();

            //レイヤーが持っているキャンバスの情報を初期化する
            foreach(ACTKoolData.PlugIn.CanvasLayerData canvasLayerData in Canvas.CanvasLayerDatas)
            {
                canvasLayerData.Initialize(Canvas);
            }

            return Canvas;
        }
    }
}
