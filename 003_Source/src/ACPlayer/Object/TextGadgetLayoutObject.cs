/*
 * Draws a text item with a font item at the gadget's location, tinted by the layout's color, and
 * provides no animation info and no collision. The caller's draw parameters are copied into
 * ProjectData.ObjectDrawParam before the location is added and the color is multiplied in.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;

namespace ACPlayer.Object
{
    /// <summary>
    /// テキスト・ガジェット・レイアウト・オブジェクト
    /// </summary>
    class TextGadgetLayoutObject : GadgetLayoutObject<TextGadgetLayoutData>
    {
        /// <summary>
        /// アニメ情報データ
        /// </summary>
        public override AnimeInfoData AnimeInfoData
        {
            // Text gadgets have no animation, so no AnimeInfoData is given.
            get { return null; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="srcData">元データ</param>
        /// <param name="parent">親</param>
        public TextGadgetLayoutObject(TextGadgetLayoutData srcData, CanvasLayerObject parent)
            : base(srcData, parent)
        {
        }

        /// <summary>
        /// 衝突判定
        /// </summary>
        /// <param name="acPlayerEngine">アヴギラス・プレイヤー・エンジン</param>
        public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
        {
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="sb">スプライト・バッチ</param>
        /// <param name="drawParam">描画パラメータ</param>
        public override void Draw(SpriteBatch sb, DrawParam drawParam)
        {
            // Nothing is drawn unless source data, text and font are all present.
            if (SrcData == null || SrcData.TextItem == null || SrcData.FontItem == null)
                return;

            //描画パラメータ
            DrawParam objectDrawParam = ProjectData.ObjectDrawParam;
            if (drawParam != null)
                drawParam.CopyTo(objectDrawParam);
            objectDrawParam.Offset += Location;
            // Util.MultiplyColor combines the layout's Color into the copied draw color, which is
            // passed by ref so the draw parameter changes in place.
            Util.MultiplyColor(ref objectDrawParam.Color, ref SrcData.Color);
            //描画
            SrcData.FontItem.Draw(sb, SrcData.TextItem, SrcData.Size, objectDrawParam, this.CalcLayerDepth(drawParam == null ? Vector2.Zero : drawParam.Offset, sb.GraphicsDevice.Viewport.Height));
        }
    }
}
