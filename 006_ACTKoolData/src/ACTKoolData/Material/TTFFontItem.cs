/*
 * Draws and measures text with a SpriteFont one character at a time, so the base FontItem can wrap
 * lines and add extra column spacing. MeasureLine passes the shared MeasureLetters helper a width
 * callback that returns -1 for characters the font lacks. DrawLine skips those same characters
 * when it renders a range of a line. SpriteFont must be assigned before either method runs.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;

namespace ACTKoolData.Material
{
	/// <summary>
	/// TTFFont型のContentItemです。
	/// </summary>
	public class TTFFontItem : FontItem
	{
		/// <summary>
		/// Both methods read this font's Characters and Spacing, so it must be set before any
		/// measuring or drawing.
		/// </summary>
		private SpriteFont _SpriteFont;
		/// <summary>
		/// ゲーム開始時に生成したSpriteFontを入れるプロパティです。
		/// </summary>
		public SpriteFont SpriteFont
		{
			get { return _SpriteFont; }
			set { _SpriteFont = value; }
		}

		/// <summary>
		/// 前準備で使用されるテキスト描画です。
		/// </summary>
		/// <param name="sb">描画に使用するSpriteBatchです。</param>
		/// <param name="drawLineData">描画する行のデータです。</param>
		/// <param name="drawPos">描画座標です。</param>
		/// <param name="left">改行を行う左端の座標です。</param>
		/// <param name="width">描画最大幅です。</param>
		/// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
		/// <param name="color">描画する色です。</param>
		/// <param name="layerDepth">描画の深度です。</param>
		protected override void DrawLine(SpriteBatch sb, DrawLineData drawLineData,
			Vector2 drawPos, float left, float width, int columnSpace, Color color,
			float layerDepth)
		{
			Vector2 position = drawPos;
			bool hasLetter = false;
			// The end index is exclusive: an Index of 3 with a Count of 4 covers characters 3
			// through 6.
			int end = drawLineData.Index + drawLineData.Count;
			for (int i = drawLineData.Index; i < end; i++)
			{
				char letter = drawLineData.Line[i];
				//フォントに無い文字は飛ばす
				if (!_SpriteFont.Characters.Contains(letter)) continue;

				string letterText = letter.ToString();
				// The font spacing plus columnSpace is added only between drawn characters and
				// never before the first one, so a skipped glyph adds no gap.
				if (hasLetter) position.X += _SpriteFont.Spacing + columnSpace;
				sb.DrawString(_SpriteFont, letterText, position, color, 0f, Vector2.Zero, 1f, SpriteEffects.None, layerDepth);
				// The pen advances by the measured width of this one glyph, so the next glyph
				// starts right after it.
				position.X += _SpriteFont.MeasureString(letterText).X;
				hasLetter = true;
			}
		}

		/// <summary>
		/// 事前に描画範囲を計算します。
		/// </summary>
		/// <param name="line">折り返しを行った各言語の1行分の文字配列です。</param>
		/// <param name="columnSpace">カラム間の空白ピクセル数です。</param>
		/// <param name="rangeWidth">折り返し幅です。</param>
		/// <param name="drawLineDataList">DrawLineDataリストです。</param>
		/// <param name="lineIdx">lineの現在のインデックスです。</param>
		/// <returns>DrawLineDataのSizeです。</returns>
		protected override Vector2 MeasureLine(char[] line, int columnSpace,
			int rangeWidth, List<DrawLineData> drawLineDataList, ref int lineIdx)
		{
			//フォントに無い文字は飛ばす
			return this.MeasureLetters(line, _SpriteFont.Spacing + columnSpace, rangeWidth, drawLineDataList, ref lineIdx, _SpriteFont.LineSpacing,
				letter => _SpriteFont.Characters.Contains(letter) ? _SpriteFont.MeasureString(letter.ToString()).X : -1f);
		}
	}
}
