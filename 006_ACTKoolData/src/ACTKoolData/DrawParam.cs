/*
 * Holds one set of sprite drawing settings in a mutable object: offset, pivot, scale, tint,
 * rotation in degrees and reverse flags. Initialize resets them to neutral values, and the
 * constructor calls it. CopyTo overwrites another instance field by field, so one object can serve
 * as a template for others.
 */
using Microsoft.Xna.Framework;

namespace ACTKoolData
{
    /// <summary>
    /// 描画パラメータです。CopyTo で値を移すため参照型です。
    /// </summary>
    public class DrawParam
    {
        /// <summary>描画位置のずれです。</summary>
        public Vector2 Offset;
        /// <summary>回転と拡大の中心です。</summary>
        public Vector2 Center;
        /// <summary>拡大率です。</summary>
        public Vector2 Scale;
        /// <summary>描画色です。</summary>
        public Color Color;

        private float rotate;
        /// <summary>
        /// 回転角度(度)を取得または設定します。
        /// </summary>
        public float Rotate
        {
            get { return this.rotate; }
            set { this.rotate = value; }
        }

        private ReverseStyle reverseStyle;
        /// <summary>
        /// 反転の種類を取得または設定します。
        /// </summary>
        public ReverseStyle ReverseStyle
        {
            get { return this.reverseStyle; }
            set { this.reverseStyle = value; }
        }

        /// <summary>
        /// 左右反転するかを取得します。
        /// </summary>
        public bool HorzReverse
        {
            // Tests a single bit, so ReverseStyle.Both also gives true here; VertReverse does the
            // same with the Vert bit.
            get { return (this.reverseStyle & ReverseStyle.Horz) == ReverseStyle.Horz; }
        }

        /// <summary>
        /// 上下反転するかを取得します。
        /// </summary>
        public bool VertReverse
        {
            get { return (this.reverseStyle & ReverseStyle.Vert) == ReverseStyle.Vert; }
        }

        /// <summary>
        /// コンストラクタです。初期値で作成します。
        /// </summary>
        public DrawParam()
        {
            this.Initialize();
        }

        /// <summary>
        /// 初期値(ずれなし、等倍、回転なし、白、反転なし)にします。
        /// </summary>
        public void Initialize()
        {
            this.Offset = Vector2.Zero;
            this.Center = Vector2.Zero;
            this.Scale = Vector2.One;
            this.Color = Color.White;
            this.rotate = 0f;
            this.reverseStyle = ReverseStyle.None;
        }

        /// <summary>
        /// 値を別の描画パラメータに写します。
        /// </summary>
        /// <param name="dest">写し先です。</param>
        public void CopyTo(DrawParam dest)
        {
            // Vector2 and Color are structs, so each assignment copies the value, and later edits
            // to this object don't reach dest. A null dest throws NullReferenceException here.
            dest.Offset = this.Offset;
            dest.Center = this.Center;
            dest.Scale = this.Scale;
            dest.Color = this.Color;
            dest.rotate = this.rotate;
            dest.reverseStyle = this.reverseStyle;
        }
    }
}
