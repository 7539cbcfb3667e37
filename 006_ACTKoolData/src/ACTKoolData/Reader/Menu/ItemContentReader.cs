/*
 * Rebuilds an ItemData from a content stream: animation info first, then the item info block via
 * ReadItemInfoData, then per-status frame data. Names read from the stream are resolved right away
 * against the project's material data, so that data must already be loaded in the ProjectData.
 * Reads must follow the writer's field order exactly, including the fields that are present only
 * when a preceding flag is true.
 */
using ACTKoolData.Animation;
using ACTKoolData.Menu;
using ACTKoolData.Material;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.Menu
{
	/// <summary>
	/// ItemDataの読み込みクラスです。
	/// </summary>
	public class ItemContentReader : ContentTypeReader<ItemData>
	{
		#region メソッド

		/// <summary>
		/// ItemInfoDataの読み込みを行います。
		/// </summary>
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <returns>ItemInfoDataのインスタンス。</returns>
		private static ItemInfoData ReadItemInfoData(ContentReader input)
		{
			// Requires the content manager to be a ProjectContentManager; with any other type the
			// as-cast yields null and this line throws.
			ProjectData projectData =
				(input.ContentManager as ProjectContentManager).ProjectData;
			ItemInfoData result = new ItemInfoData();

			// アイテム取得テキスト
			result.InfoTextName = input.ReadString();
			result.InfoTextItem =
				Util.GetData<TextItem>(projectData.MaterialData.TextItemDic, result.InfoTextName);

			// メモリー操作
			result.SetMemoryName = input.ReadString();
			result.SetMemoryItem = projectData.MaterialData.GetMemoryItem(result.SetMemoryName);

			// 効果音
			result.PlaySEName = input.ReadString();
			result.PlaySEItem = projectData.MaterialData.GetSEItem(result.PlaySEName);

			// 取得時増加値
			result.GetCount = input.ReadInt32();
			// 最大値
			result.MaxCount = input.ReadInt32();
			// 値段
			result.Price = input.ReadInt32();

			// アクティベートスイッチチェック
			result.CheckVisibleSwitch = input.ReadBoolean();
			// The visible-switch name is stored only when this flag is true, so the read must stay
			// inside the branch to keep the stream aligned.
			if (result.CheckVisibleSwitch)
			{
				// アクティベートスイッチ
				result.VisibleSwitchName = input.ReadString();
				result.VisibleSwitchItem =
					projectData.MaterialData.GetSwitchItem(result.VisibleSwitchName);
			}

			// スイッチ操作
			result.ChangeSwitch = input.ReadBoolean();
			// The switch name and its on/off value follow only when switch operation is enabled;
			// otherwise they keep their defaults.
			if (result.ChangeSwitch)
			{
				result.ChangeSwitchName = input.ReadString();
				result.ChangeSwitchItem =
					projectData.MaterialData.GetSwitchItem(result.ChangeSwitchName);
				result.SwitchOn = input.ReadBoolean();
			}

			// メモリー操作
			result.ChangeMemory = input.ReadBoolean();
			// When enabled, a memory name, an add flag and a float value follow in that order;
			// otherwise none of them are in the stream.
			if (result.ChangeMemory)
			{
				result.ChangeMemoryName = input.ReadString();
				result.ChangeMemoryItem =
					projectData.MaterialData.GetMemoryItem(result.ChangeMemoryName);
				result.AddMemory = input.ReadBoolean();
				result.MemoryValue = input.ReadSingle();
			}

			// 読み込んだ数を取得
			int readCount = input.ReadInt32();
			// The count prefix sizes the list, and each entry is read as a status type, a unit
			// flag and a float parameter, in that order.
			result.ItemParamDataList = new System.Collections.Generic.List<ItemParamData>(readCount);

			// パラメータ分だけ読み込む
			for (int i = 0; i < readCount; ++i)
			{
				// 読み込み
				ItemParamData itemParamData = new ItemParamData();
				itemParamData.StatusParamType = input.ReadObject<StatusParamType>();
				itemParamData.NumberUnit = input.ReadBoolean();
				itemParamData.Param = input.ReadSingle();

				// 追加
				result.ItemParamDataList.Add(itemParamData);
			}

			// 戻る
			return result;
		}

		#endregion

		#region ContentTypeReader<ItemData> の実装
		
		/// <param name="input">読み込みに使用するContentReader。</param>
		/// <param name="existingInstance">既に生成されているインスタンス。</param>
		protected override ItemData Read(ContentReader input, ItemData existingInstance)
		{
			ItemData result = new ItemData();

			// アニメーション情報
			result.AnimeInfoData = input.ReadObject<AnimeInfoData>();

			// アイテム情報
			result.InfoData = ReadItemInfoData(input);

			// ステータスデータ
			int readCount = input.ReadInt32();
			// Keys are the byte value of StatusType, so a status that appears twice in the stream
			// makes Dictionary.Add throw.
			result.StatusDataDic = new System.Collections.Generic.Dictionary<byte, StatusData>(readCount);
			for (int i = 0; i < readCount; ++i)
			{
				// ステータス
				StatusType key = input.ReadObject<StatusType>();
				StatusData value = new StatusData();
				// Frame parsing needs the pattern width and height, so AnimeInfoData must be read
				// before this loop.
				value.FrameDatas =
					Util.ReadTransformFrameDatas(input, result.AnimeInfoData.PatternWidth, result.AnimeInfoData.PatternHeight);
				result.StatusDataDic.Add((byte)key, value);
			}

			// 戻る
			return result;
		}

		#endregion
	}
}
