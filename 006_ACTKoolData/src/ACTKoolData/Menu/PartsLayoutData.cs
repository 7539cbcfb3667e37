/*
 * Layout data for one part placed on a menu canvas. It holds the part, its size, a connect index,
 * and settings for a sub cursor, which is known both by its layout name and by its resolved layout
 * data. Drawing either starts from a status data frame, merged with the caller's offset and
 * colour, or starts from a ready-made frame and parameters. In both cases the part's own PartsData
 * does the drawing at this layout's size. DrawText lets subclasses draw text inside the part
 * through the font.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using ACTKoolData.Animation;
using ACTKoolData.Material;

namespace ACTKoolData.Menu
{
    /// <summary>
    /// メニューキャンバスに置くパーツのレイアウトデータです。
    /// </summary>
    public class PartsLayoutData : LayoutData
    {
        /// <summary>
        /// When this is null, nothing is drawn for the part.
        /// </summary>
        private PartsData partsData;
        /// <summary>
        /// パーツデータを取得または設定します。
        /// </summary>
        public PartsData PartsData
        {
            get { return this.partsData; }
            set { this.partsData = value; }
        }

        /// <summary>
        /// Passed to PartsData.Draw as the drawing size of the part.
        /// </summary>
        private Vector2 size;
        /// <summary>
        /// 大きさを取得または設定します。
        /// </summary>
        public Vector2 Size
        {
            get { return this.size; }
            set { this.size = value; }
        }

        private byte connectIndex;
        /// <summary>
        /// 連結番号を取得または設定します。
        /// </summary>
        public byte ConnectIndex
        {
            get { return this.connectIndex; }
            set { this.connectIndex = value; }
        }

        private bool useSubCursor;
        /// <summary>
        /// 下位カーソルを使うかを取得または設定します。
        /// </summary>
        public bool UseSubCursor
        {
            get { return this.useSubCursor; }
            set { this.useSubCursor = value; }
        }

        /// <summary>
        /// The name of the sub cursor layout. The matching object lives in SubCursorLayoutData and
        /// is set separately.
        /// </summary>
        private string subCursorLayoutName;
        /// <summary>
        /// 下位カーソルのレイアウト名を取得または設定します。
        /// </summary>
        public string SubCursorLayoutName
        {
            get { return this.subCursorLayoutName; }
            set { this.subCursorLayoutName = value; }
        }

        private CursorLayoutData subCursorLayoutData;
        /// <summary>
        /// 下位カーソルのレイアウトデータを取得または設定します。
        /// </summary>
        public CursorLayoutData SubCursorLayoutData
        {
            get { return this.subCursorLayoutData; }
            set { this.subCursorLayoutData = value; }
        }

        private bool leaveSubCursor;
        /// <summary>
        /// 下位カーソルを残すかを取得または設定します。
        /// </summary>
        public bool LeaveSubCursor
        {
            get { return this.leaveSubCursor; }
            set { this.leaveSubCursor = value; }
        }

        /// <summary>
        /// 状態データのフレームで描画します。
        /// </summary>
        /// <param name="sb">SpriteBatchです。</param>
        /// <param name="statusData">状態データです。</param>
        /// <param name="frameIdx">フレーム番号です。</param>
        /// <param name="time">フレームの経過時間です。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        public void Draw(SpriteBatch sb, StatusData statusData, int frameIdx, TimeSpan time, DrawParam drawParam)
        {
            // Stops early when there is no status data or the frame index is past the end of its
            // frames.
            if (statusData == null || frameIdx >= statusData.FrameDatas.Length) return;
            // Gets the frame's parameters at the elapsed time; the caller's values are then merged
            // into this copy.
            DrawParam frameDrawParam = statusData.GetDrawParam(frameIdx, time);
            // Only the caller's offset and colour are merged. The frame's own scale, rotation and
            // flips are used as they are.
            frameDrawParam.Offset += drawParam.Offset;
            Util.MultiplyColor(ref frameDrawParam.Color, ref drawParam.Color);
            // Passes the merged parameters to the virtual overload, so a subclass's drawing also
            // gets them.
            this.Draw(sb, statusData.FrameDatas[frameIdx], frameDrawParam);
        }

        /// <summary>
        /// パーツを描画します。
        /// </summary>
        /// <param name="sb">SpriteBatchです。</param>
        /// <param name="frameData">フレームデータです。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        public virtual void Draw(SpriteBatch sb, FrameData frameData, DrawParam drawParam)
        {
            // Virtual, so subclasses can draw more on top; the base version only draws the part.
            if (this.partsData != null) this.partsData.Draw(sb, frameData, this.size, drawParam);
        }

        /// <summary>
        /// テキストを範囲内に描画します。
        /// </summary>
        /// <param name="sb">SpriteBatchです。</param>
        /// <param name="textItem">テキストです。</param>
        /// <param name="fontItem">フォントです。</param>
        /// <param name="positionType">範囲内の配置です。</param>
        /// <param name="textRect">パーツ内の範囲です。</param>
        /// <param name="drawParam">描画パラメータです。</param>
        protected void DrawText(SpriteBatch sb, TextItem textItem, FontItem fontItem, PositionType positionType, Rectangle textRect, DrawParam drawParam)
        {
            // Draws nothing if either the text or the font is missing.
            if (textItem == null || fontItem == null) return;
            // The font does the layout and drawing; positionType places the text inside textRect.
            fontItem.Draw(sb, textItem, textRect, positionType, drawParam);
        }
    }
}
