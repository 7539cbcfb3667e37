/*
 * Rebuilds a PartsData from compiled content by reading its fields in a fixed order: parts type,
 * animation info, part info, then a count-prefixed table of frame lists per status. Each read must
 * match the order in which the content was written, or every later field shifts.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;

using ACTKoolData.Menu;
using ACTKoolData.Animation;

namespace ACTKoolData.Reader.Menu
{
	/// <summary>
	/// PartsからPartsDataクラスを作成するリーダークラス
	/// </summary>
	public class PartsContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<PartsData>
	{
		#region メソッド
		/// <summary>
		/// PartsInfoDataクラスの読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <returns>読み込んだPartsInfoDataクラスオブジェクト</returns>
		static PartsInfoData ReadPartsInfoData(ContentReader input)
		{
			PartsInfoData	infoData = new PartsInfoData();

			infoData.ImageStyle	= input.ReadObject<ImageStyle>();

			// The left and right margins are only in the stream when HorzDivide holds, so this
			// check must follow the image style read.
			if (infoData.HorzDivide)
			{
				infoData.Left	= input.ReadInt32();
				infoData.Right	= input.ReadInt32();
			}

			if (infoData.VertDivide)
			{
				infoData.Top	= input.ReadInt32();
				infoData.Bottom	= input.ReadInt32();
			}

			infoData.FontName	= input.ReadString();
			// An empty font name means no font is loaded and FontItem is left unset.
			if (infoData.FontName != string.Empty)
				infoData.FontItem	= Util.LoadFont(input.ContentManager, infoData.FontName);

			// Position type is the last field of the part info, read after the optional margins
			// and the font name.
			infoData.PositionType	= input.ReadObject<PositionType>();

			return infoData;
		}

		/// <summary>
		/// パーツ内容の読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <param name="existingInstance">PartsDataクラスへの参照</param>
		/// <returns>PartsData変数</returns>
		protected override PartsData Read(ContentReader input, PartsData existingInstance)
		{
			PartsData	partsData = new PartsData();

			partsData.PartsType		= input.ReadObject<PartsType>();
			// Animation info must be read before the status loop, because its pattern width and
			// height are passed to every ReadFrameDatas call.
			partsData.AnimeInfoData	= input.ReadObject<AnimeInfoData>();
			partsData.InfoData		= ReadPartsInfoData(input);

			int	count = input.ReadInt32();
			partsData.StatusDataDic	= new Dictionary<byte, StatusData>(count);

			for (int i = 0; i < count; i++)
			{
				StatusType	statusType = input.ReadObject<StatusType>();
				StatusData	statusData = new StatusData();

				statusData.FrameDatas	= Util.ReadFrameDatas(input, partsData.AnimeInfoData.PatternWidth, partsData.AnimeInfoData.PatternHeight);

				// Each status is keyed by its value cast to a byte; a status repeated in the
				// stream makes Dictionary.Add throw.
				partsData.StatusDataDic.Add((byte)statusType, statusData);
			}

			return partsData;
		}
		#endregion
	}
}
