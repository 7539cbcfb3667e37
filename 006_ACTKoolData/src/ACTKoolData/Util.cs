/*
 * Shared helpers for content readers and drawing code. ReadFrameData decodes the base fields of an
 * animation frame from a ContentReader, and ReadTransformFrameData adds the center, scale and
 * rotation stored right after them. The two array readers read a count, then that many frames,
 * giving each frame a start time equal to the sum of the earlier frames' times. DrawNumber builds
 * an integer's text right to left in one static character buffer, with optional group separators,
 * zero or space padding and a sign, then hands the buffer to the font item. The remaining helpers
 * build asset paths from material folders, multiply colors and look up dictionary entries.
 */
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Animation = ACTKoolData.Animation;
using Material = ACTKoolData.Material;
using ACTKoolData.Reader;

namespace ACTKoolData
{
    /// <summary>
    /// データクラスで共通で使う処理
    /// </summary>
    public static class Util
    {
        #region メソッド

        #region 読み込み

        /// <summary>
        /// コンテンツマネージャからフレームデータを読み込む
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="patternWidth">パターンの幅</param>
        /// <param name="patternHeight">パターンの高さ</param>
        /// <returns>フレームデータ</returns>
        private static Animation.FrameData ReadFrameData(ContentReader input, int patternWidth, int patternHeight)
        {
            //結果を保存用
            Animation.FrameData result = new Animation.FrameData();

            #region フレームの読み込み

            //時間の取得
            result.Time = input.ReadSingle();

            //補完タイプ
            result.InterpolationType = input.ReadObject<Animation.InterpolationType>();

            //サウンド効果ファイル名
            result.SEName = input.ReadString();
            // This cast assumes the reader belongs to a ProjectContentManager whose ProjectData is
            // loaded. With any other ContentManager the as-cast yields null and this line throws
            // NullReferenceException.
            result.SEItem = ((input.ContentManager as ProjectContentManager).ProjectData.MaterialData).GetSEItem(result.SEName);

            //書き込みパラメータ
            result.DrawParam = new DrawParam();

            // ContentReader is sequential, so every read here must follow the exact order the
            // content writer used. Offset is stored as a percentage of the pattern size: a 64×48
            // pattern with pos (50, 25) gives an Offset of (32, 12).
            Vector2 pos = input.ReadVector2();

            //描画位置の座標計算
            result.DrawParam.Offset = new Vector2(patternWidth * pos.X / 100.0f, patternHeight * pos.Y / 100.0f);

            //描画左右反転方法の取得
            result.DrawParam.ReverseStyle = input.ReadObject<ACTKoolData.ReverseStyle>();

            //書き込み位置の色の取得
            result.DrawParam.Color = input.ReadColor();

            //元画像の位置の取得
            result.PatternPos = input.ReadObject<Point>();

            //アイテム収集判定領域の読み込み
            result.GadgetCollision = input.ReadObject<Animation.CollisionData>();

            //マップ破壊領域の読み込み
            result.TileCollision = input.ReadObject<Animation.CollisionData>();

            //攻撃判定領域の読み込み
            result.AttackCollision = input.ReadObject<Animation.CollisionData>();

            //ゲーム進行データの読み込み
            result.ConnectDataList = input.ReadObject<List<Animation.ConnectData>>();
            
            #endregion

            return result;
        }
        /// <summary>
        /// ReadFrameData関数で読み込んだフレームデータに変形情報を追加する
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="patternWidth">パターンの幅</param>
        /// <param name="patternHeight">パターンの高さ</param>
        /// <returns>変形情報付きのフレームデータ</returns>
        private static Animation.FrameData ReadTransformFrameData(ContentReader input, int patternWidth, int patternHeight)
        {
            //元のフレーム情報を読み込む
            Animation.FrameData result = ReadFrameData(input, patternWidth, patternHeight);

            //画像の中心情報
            Vector2 pos = input.ReadVector2();
            // Center uses the same percentage scaling as Offset. These three values follow the
            // base frame fields in the stream, so ReadFrameData must run first.
            result.DrawParam.Center = new Vector2(patternWidth * pos.X / 100.0f, patternHeight * pos.Y / 100.0f);
            //横縦掛け算の倍率
            result.DrawParam.Scale = input.ReadVector2();
            //回転の角度
            result.DrawParam.Rotate = input.ReadSingle();

            return result;
        }
        /// <summary>
        /// コンテンツマネージャからフレームデータ配列を読み込む
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="patternWidth">パターンの幅</param>
        /// <param name="patternHeight">パターンの高さ</param>
        /// <returns>フレームデータの配列</returns>
        public static Animation.FrameData[] ReadFrameDatas(ContentReader input, int patternWidth, int patternHeight)
        {
            //フレームの枚数を取得
            int frameCount = input.ReadInt32();

            //フレームデータの用意
            Animation.FrameData[] result = new Animation.FrameData[frameCount];

            //フレーム開始時間の蓄積
            float startTime = 0;

            //フレーム数分データを読み込む
            for (int frameIdx = 0; frameIdx < frameCount; frameIdx++)
            {
                //フレームデータの読み込みと保存
                result[frameIdx] = ReadFrameData(input, patternWidth, patternHeight);

                //フレーム開始時間の計算
                result[frameIdx].StartTime = startTime;
                // StartTime is the running total of the earlier frames' Time values. For example,
                // Times 0.1, 0.2 and 0.3 give start times 0, 0.1 and 0.3. A count of zero yields
                // an empty array.
                startTime += result[frameIdx].Time;
            }

            return result;
        }
        /// <summary>
        /// コンテンツマネージャから変形情報付きのフレームデータ配列を読み込む
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="patternWidth">元画像の幅</param>
        /// <param name="patternHeight">元画像の高さ</param>
        /// <returns>変形情報付きのフレームデータの配列</returns>
        public static Animation.FrameData[] ReadTransformFrameDatas(ContentReader input, int patternWidth, int patternHeight)
        {
            //フレームの枚数を取得
            int frameCount = input.ReadInt32();

            //フレームデータの用意
            Animation.FrameData[] result = new Animation.FrameData[frameCount];

            //フレーム開始時間の蓄積
            float startTime = 0;

            //フレーム数分データを読み込む
            for (int frameIdx = 0; frameIdx < frameCount; frameIdx++)
            {
                //フレームデータの読み込みと保存
                result[frameIdx] = ReadTransformFrameData(input, patternWidth, patternHeight);
                    
                //フレーム開始時間の計算
                result[frameIdx].StartTime = startTime;
                // The accumulation is the same as in ReadFrameDatas; the only difference is that
                // each frame also carries center, scale and rotation.
                startTime += result[frameIdx].Time;
            }

            return result;
        }
        /// <summary>
        /// コンテンツマネージャからレイアウト情報へ読み込む
        /// </summary>
        /// <param name="input">リーダー</param>
        /// <param name="layoutData">レイアウト情報</param>
        public static void ReadLayoutData(ContentReader input, LayoutData layoutData)
        {
            //プロジェクト上のオブジェクト名の読み込む
            layoutData.ObjectName = input.ReadString();

            //表示か非表示か
            layoutData.Show = input.ReadBoolean();

            //表示する位置の読み込む
            layoutData.Location = input.ReadVector2();
        }
        /// <summary>
        /// Contentプロジェクトからテクスチャデータを読み込む
        /// </summary>
        /// <param name="contentManager">プロジェクトのコンテンツマネージャ</param>
        /// <param name="assetName">読み込むファイル名</param>
        /// <returns>テクスチャ</returns>
        public static Texture2D LoadTexture(ContentManager contentManager, string assetName)
        {
            // assetName is appended to the image folder string with no separator added, so it must
            // be a path relative to whatever GetModuleFileFolder returns.
            return contentManager.Load<Texture2D>(Material.MaterialData.GetModuleFileFolder(Material.MaterialFileType.Image) + assetName);
        }
        /// <summary>
        /// Contentプロジェクトからのフォント用データを読み込む
        /// </summary>
        /// <param name="contentManager">プロジェクトのコンテンツマネージャ</param>
        /// <param name="assetName">アセット名</param>
        /// <returns>フォントアイテムデータ</returns>
        public static Material.FontItem LoadFont(ContentManager contentManager, string assetName)
        {
            // Uses the same path rule as LoadTexture, but under the font folder. LoadSpriteFont
            // uses that same folder, so the two font loaders differ only in the content type they
            // request.
            return contentManager.Load<Material.FontItem>(Material.MaterialData.GetModuleFileFolder(Material.MaterialFileType.Font) + assetName);
        }
        /// <summary>
        /// Contentプロジェクトからスプライトフォントを読み込む。
        /// </summary>
        /// <param name="contentManager">プロジェクトのコンテンツマネージャ</param>
        /// <param name="assetName">アセット名</param>
        /// <returns>フォント</returns>
        public static SpriteFont LoadSpriteFont(ContentManager contentManager, string assetName)
        {
            return contentManager.Load<SpriteFont>(Material.MaterialData.GetModuleFileFolder(Material.MaterialFileType.Font) + assetName);
        }

        #endregion

        #region 数値文字用↓

        /// <summary>
        /// 表示方法に応じ特殊文字等をセットする
        /// </summary>
        /// <param name="nfi">数値情報フォーマット</param>
        /// <param name="idx">書き込むインデックス</param>
        /// <param name="grpIdx">桁区切りサイズのインデックス</param>
        /// <param name="grpCount">区切りを出す桁数のカウント</param>
        private static void SetComma(NumberFormatInfo nfi, ref int idx, ref int grpIdx, ref int grpCount)
        {
            //区切り桁数のカウント
            grpCount--;
            // grpCount holds how many digits remain in the current group and is decremented before
            // each digit. It goes negative only after a full group has been written, and then a
            // separator is inserted before the next digit. Only the first character of
            // NumberGroupSeparator is used.
            if (grpCount < 0)
            {
                //数値のインデックスをデクリメント
                numberBuff[--idx] = nfi.NumberGroupSeparator[0];

                //桁区切り回数のインデックスをインクリメント
                if (grpIdx < numberGroupSizes.Length - 1)
                    grpIdx++;
                // The new count is the group size minus one because the digit written right after
                // this call already belongs to the new group. Once grpIdx reaches the last group
                // size it stays there, so that size repeats for all higher groups.
                grpCount = numberGroupSizes[grpIdx] - 1;
            }
        }

        #endregion

        /// <summary>
        /// フォントから数値描画
        /// </summary>
        /// <param name="sb">スプライトバッチ</param>
        /// <param name="number">数値</param>
        /// <param name="fontItem">フォントアイテムデータ</param>
        /// <param name="textRect">文字の書き込み範囲</param>
        /// <param name="positionType">文字の書き込み位置の種類</param>
        /// <param name="drawParam">描画パラメータ</param>
        /// <param name="zeroSet">0セット</param>
        /// <param name="commaFormat">桁区切り表示</param>
        /// <param name="place">何桁表示か</param>
        public static void DrawNumber(SpriteBatch sb, int number, Material.FontItem fontItem, Rectangle textRect, PositionType positionType, DrawParam drawParam, bool zeroSet, bool commaFormat, int place)
        {
            // nfi is read from the current culture on every call, but numberGroupSizes was
            // captured once, when the class was initialized.
            NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;

            int writePlace;
            // A place of zero or less means no fixed width: up to MaxPlace (10) digits are written
            // and no padding is added, because the padding step requires writePlace to equal
            // place.
            if (place > 0)
                writePlace = place;
            else
                writePlace = MaxPlace;
            // The text is built right to left from the end of the shared static buffer. MaxPlace
            // is declared before numberBuff, so the buffer size is 10 + 9/3 + 1 = 14: room for 10
            // digits, 3 separators and a sign. Because every call shares this buffer, its contents
            // last only until the next call.
            int numberBuffIdx = numberBuff.Length;

            //計算処理中の桁数
            int idx = 0;

            //区切りのインデックス
            int grpIdx = 0;
            //桁区切り数
            int grpCount = numberGroupSizes[grpIdx];

            //値を代入して符号を保管する
            bool negative = number < 0;
            if(negative)
                number = -number;

            //文字列情報の作成
            if (number > 0)
            {
                // The loop stops after writePlace digits or when the buffer is full, so only the
                // lowest digits are written. For example, place 3 with 12345 writes 345.
                for (; number > 0 && numberBuffIdx > 0 && idx < writePlace; number /= 10, idx++)
                {
                    if (commaFormat)
                        SetComma(nfi, ref numberBuffIdx, ref grpIdx, ref grpCount);

                    // With commaFormat and a group size of 3, the digits of 1234 go in as 4, 3 and
                    // 2, then SetComma inserts a separator before 1, giving 1,234.
                    numberBuff[--numberBuffIdx] = (char)('0' + (number % 10));
                }

                // Without zero padding, the minus sign goes directly before the digits, and any
                // space padding added below lands to its left. The sign does not count toward
                // place, so place 5 with -42 gives three spaces followed by -42.
                if (!zeroSet && negative && numberBuffIdx > 0)
                    numberBuff[--numberBuffIdx] = '-';
            }
            else
            {
                // Zero still passes through SetComma so that the group count stays in step if zero
                // padding later continues with separators.
                if (commaFormat)
                    SetComma(nfi, ref numberBuffIdx, ref grpIdx, ref grpCount);

                // Zero produces a single '0', counted in idx so that padding fills only the
                // remaining places.
                numberBuff[--numberBuffIdx] = '0';
                idx++;
            }

            //指定桁数に満たない分を埋める
            if (numberBuffIdx > 0 && idx < writePlace && writePlace == place)
            {
                char fillChar;
                if (zeroSet)
                    fillChar = '0';
                else
                    fillChar = ' ';

                // Padding runs only for an explicit positive place. With zeroSet, place 5 turns 42
                // into 00042; otherwise it becomes three spaces followed by 42. With zeroSet and
                // commaFormat, separators continue through the zeros, so place 5 with 42 gives
                // 00,042.
                for (; numberBuffIdx > 0 && idx < writePlace; idx++)
                {
                    //ゼロセットで桁区切り
                    if (zeroSet && commaFormat)
                        SetComma(nfi, ref numberBuffIdx, ref grpIdx, ref grpCount);

                    numberBuff[--numberBuffIdx] = fillChar;
                }

                // With zero padding, this is the only place the minus sign is written, and it goes
                // in front of the padding zeros: place 5 with -42 gives -00042.
                if (zeroSet && negative && numberBuffIdx > 0)
                    numberBuff[--numberBuffIdx] = '-';
            }

            //先頭から数値を表示するように詰める
            int count = numberBuff.Length - numberBuffIdx;
            // Moves the finished text to the front of the buffer. count is the text's length, for
            // example 6 for -00042.
            for (int copyIdx = 0; copyIdx < count; copyIdx++, numberBuffIdx++)
            {
                numberBuff[copyIdx] = numberBuff[numberBuffIdx];
            }
            // When the text is shorter than the buffer, a '\0' follows its last character. A text
            // that fills the whole buffer gets no terminator.
            if (count < numberBuff.Length)
                numberBuff[count] = '\0';

            //描画
            fontItem.DrawLine(sb, numberBuff, textRect, positionType, drawParam);
        }


        /// <summary>
        /// フォントから数値描画
        /// </summary>
        /// <param name="sb">スプライトバッチ</param>
        /// <param name="number">数値</param>
        /// <param name="fontItem">フォントアイテム</param>
        /// <param name="location">表示左位置縦位置</param>
        /// <param name="drawParam">描画パラメータ</param>
        public static void DrawNumber(SpriteBatch sb, int number, ACTKoolData.Material.FontItem fontItem, Vector2 location, DrawParam drawParam)
        {
            // Convenience form: draws from the top-left at location inside an effectively
            // unbounded rectangle, with no padding, no separators and the 10-digit limit.
            DrawNumber(sb, number, fontItem, new Rectangle((int)location.X, (int)location.Y, int.MaxValue, int.MaxValue), PositionType.LeftTop, drawParam, false, false, 0);
        }
        /// <summary>
        /// 2つの色を掛け算する
        /// </summary>
        /// <param name="color1">計算する色１</param>
        /// <param name="color2">計算する色２</param>
        public static void MultiplyColor(ref Color color1, ref Color color2)
        {
            // Each channel becomes the product of the two values scaled back to 0–255, rounding
            // down. For example, 200 and 100 give 78, and 255 leaves the other value unchanged.
            // Only color1 is changed, and each product, at most 65025, fits in an int before the
            // division.
            color1.R = (byte)(color1.R * color2.R / 255);
            color1.G = (byte)(color1.G * color2.G / 255);
            color1.B = (byte)(color1.B * color2.B / 255);
            color1.A = (byte)(color1.A * color2.A / 255);
        }
        /// <summary>
        /// Dictionaryからデータを取る
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="dataDic">取得を行うdictionaryデータ</param>
        /// <param name="key">取得をする対象のキー</param>
        /// <param name="firstIfMissing">キーが存在しない時の先頭要素の取得を可能にする</param>
        /// <returns>取得した値</returns>
        public static T GetData<T>(Dictionary<string, T> dataDic, string key, bool firstIfMissing)
        {
            //データの取得
            if (key != string.Empty && dataDic.ContainsKey(key))
                return dataDic[key];
            else
            {
                // An empty key is treated like a missing one. With firstIfMissing set, the first
                // value the enumerator yields is returned; otherwise the result is default(T),
                // which is null for reference types.
                if (firstIfMissing && dataDic.Count > 0)
                {
                    var enumerator = dataDic.GetEnumerator();
                    enumerator.MoveNext();
                    return enumerator.Current.Value;
                }
                else
                    return default(T);
            }
        }

        /// <summary>
        /// Dictionaryからデータを取る
        /// </summary>
        /// <typeparam name="T">値の型</typeparam>
        /// <param name="dataDic">取得を行うdictionaryデータ</param>
        /// <param name="key">取得をする対象のキー</param>
        /// <returns>取得した値</returns>
        public static T GetData<T>(Dictionary<string, T> dataDic, string key)
        {
            // Without the fallback, a missing or empty key returns default(T).
            return GetData<T>(dataDic, key, false);
        }

        #endregion

        #region フィールド

        /// <summary>
        /// 桁区切り情報用
        /// </summary>
        static int[] numberGroupSizes = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSizes;

        /// <summary>
        /// 数値からフォントへ文字列表示する時に用いる文字列の最大桁数
        /// </summary>
        private static int MaxPlace = 10;

        /// <summary>
        /// 数値をフォントで表示する時に使用する文字バッファ
        /// </summary>
        private static char[] numberBuff = new char[MaxPlace + (MaxPlace-1) / 3 + 1];


        #endregion
    }
}
