/*
 * Reads an AnimeActionData: its animation info, then a count followed by that many name-keyed
 * status entries. Each entry's transform frames are parsed with the animation's pattern width and
 * height, so the read order must match the stored layout.
 */
using ACTKoolData.Animation;
using ACTKoolData.PlugIn;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// AnimeActionDataの読み込みクラスです。
	/// </summary>
	public class AnimeActionContentReader : ContentTypeReader<AnimeActionData>
	{
		#region ContentTypeReader<AnimeActionData> の実装

		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <param name="existingInstance">既に生成されているインスタンス。</param>
		protected override AnimeActionData Read(ContentReader input, AnimeActionData existingInstance)
		{
			// アニメーションアクションの生成
			AnimeActionData result = new AnimeActionData();

			// アニメーション情報データ
			result.AnimeInfoData = input.ReadObject<AnimeInfoData>();

			// ステータスデータ
			int readCount = input.ReadInt32();
			// A status name that appears twice in the stream makes Dictionary.Add throw.
			result.StatusDataDic = new System.Collections.Generic.Dictionary<string, StatusData>(readCount);
			for (int i = 0; i < readCount; ++i)
			{
				// データを格納
				string key = input.ReadString();
				StatusData value = new StatusData();

				// フレーム情報を読み込んで配列に格納
				value.FrameDatas =
					Util.ReadTransformFrameDatas(input, result.AnimeInfoData.PatternWidth, result.AnimeInfoData.PatternHeight);

				// 辞書に追加
				result.StatusDataDic.Add(key, value);
			}

			// 戻る
			return result;
		}

		#endregion
	}
}
