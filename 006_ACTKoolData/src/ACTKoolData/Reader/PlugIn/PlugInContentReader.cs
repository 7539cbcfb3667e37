/*
 * Builds PlugInData from compiled content in two phases. First it reads the animation, gadget,
 * tile, canvas, canvas link and item link tables in a fixed stream order; then it walks those
 * tables and turns stored names into object references. The new PlugInData is registered on the
 * content manager before any nested reads, so nested readers can look up gadgets. Canvas links are
 * stored as location pairs, expanded into forward and backward entries that point at each other
 * and are later spread over the layers of the canvas they leave from.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// PlugInからPlugInDataクラスを作成するリーダークラス
	/// </summary>
	public class PlugInContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<PlugInData>
	{
		/// <summary>
		/// TileDataクラスの読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <returns>読み込んだTileDataクラスオブジェクト</returns>
		static TileData ReadTileData(ContentReader input)
		{
			TileData tileData = new TileData();

			tileData.TextureName	= input.ReadString();
			// An empty texture name leaves the tile set without a texture.
			if (tileData.TextureName != string.Empty)
				tileData.Texture	= Util.LoadTexture(input.ContentManager, tileData.TextureName);

			tileData.TileLineCount	= input.ReadInt32();
			tileData.TileColumnCount= input.ReadInt32();

			// Tile parameters are stored sparsely, keyed by a Point whose X is the column and Y
			// the line; cells missing from the dictionary stay null.
			Dictionary<Point, TileParam>	tileParamDic = input.ReadObject<Dictionary<Point, TileParam>>();
			
			tileData.TileParams = new TileParam[tileData.TileLineCount, tileData.TileColumnCount];
			foreach (KeyValuePair<Point, TileParam> keyValue in tileParamDic)
				tileData.TileParams[keyValue.Key.Y, keyValue.Key.X] = keyValue.Value;

			// This pass runs only after every cell is placed, because a cell's change target may
			// lie later in the grid.
			for (int line = 0; line < tileData.TileLineCount; line++)
				for (int column = 0; column < tileData.TileColumnCount; column++)
					if (tileData.TileParams[line, column] != null)
					{
						Point	changeTilePos = tileData.TileParams[line, column].ChangeTilePos;

						// A change position of (3, 1) points to TileParams[1, 3]; if that cell is
						// empty the link is null.
						tileData.TileParams[line, column].ChangeTileParam	= tileData.TileParams[changeTilePos.Y, changeTilePos.X];
					}

			return tileData;
		}

		/// <summary>
		/// TileData辞書の読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <returns>読み込んだTileData辞書</returns>
		static Dictionary<string, TileData> ReadTileDataDic(ContentReader input)
		{
			// Tile sets are count-prefixed, each entry being a name followed by its tile data; a
			// repeated name makes Add throw.
			int	count = input.ReadInt32();
			Dictionary<string, TileData>	tileDataDic = new Dictionary<string, TileData>(count);

			for (int i = 0; i < count; i++)
			{
				string	name = input.ReadString();

				tileDataDic.Add(name, ReadTileData(input));
			}

			return tileDataDic;
		}

		/// <summary>
		/// CanvasLinkDataクラス配列の読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <returns>読み込んだCanvasLinkDataクラス配列</returns>
		protected CanvasLinkData[] ReadCanvasLinkDatas(ContentReader input)
		{
			// The leading count is the number of directed links; when it is zero no pair count
			// follows in the stream.
			CanvasLinkData[]	canvasLinkDatas = new CanvasLinkData[input.ReadInt32()];

			if (0 < canvasLinkDatas.Length)
			{
				// Each location pair can yield up to two directed links, so this pair count can be
				// smaller than the array length.
				int		linkCanvasLocationParamCount = input.ReadInt32();
	
				int	index = 0;

				for (int i = 0; i < linkCanvasLocationParamCount; i++)
				{
					LinkCanvasLocationParam	linkBeforeCanvasLocationParam = input.ReadObject<LinkCanvasLocationParam>();
					LinkCanvasLocationParam	linkAfterCanvasLocationParam  = input.ReadObject<LinkCanvasLocationParam>();

					CanvasLinkData	forwardCanvasLinkData;
					// A forward entry is made unless the departure side is exit-only, and only
					// then are its two effect parameters present in the stream. Two pairs, one
					// two-way and one whose arrival side is exit-only, give three entries.
					if (!linkBeforeCanvasLocationParam.ExitOnly)
					{
						forwardCanvasLinkData = new CanvasLinkData();

						forwardCanvasLinkData.LinkBeforeCanvasLocationParam	= linkBeforeCanvasLocationParam;
						forwardCanvasLinkData.LinkAfterCanvasLocationParam	= linkAfterCanvasLocationParam;
						forwardCanvasLinkData.LinkBeforeCanvasEffectParam	= input.ReadObject<LinkBeforeCanvasEffectParam>();
						forwardCanvasLinkData.LinkAfterCanvasEffectParam	= input.ReadObject<LinkCanvasEffectParam>();

						canvasLinkDatas[index++]= forwardCanvasLinkData;
					}
					else
						forwardCanvasLinkData	= null;

					CanvasLinkData	backwardCanvasLinkData;
					if (!linkAfterCanvasLocationParam.ExitOnly)
					{
						backwardCanvasLinkData = new CanvasLinkData();

						// The backward entry swaps the two location params, so it leaves from the
						// original arrival point.
						backwardCanvasLinkData.LinkBeforeCanvasLocationParam= linkAfterCanvasLocationParam;
						backwardCanvasLinkData.LinkAfterCanvasLocationParam	= linkBeforeCanvasLocationParam;
						backwardCanvasLinkData.LinkBeforeCanvasEffectParam	= input.ReadObject<LinkBeforeCanvasEffectParam>();
						backwardCanvasLinkData.LinkAfterCanvasEffectParam	= input.ReadObject<LinkCanvasEffectParam>();

						canvasLinkDatas[index++]= backwardCanvasLinkData;
					}
					else
						backwardCanvasLinkData	= null;

					// Each direction is linked to its opposite; for a one-way link the brother is
					// null.
					if (forwardCanvasLinkData != null)
						forwardCanvasLinkData.BrotherCanvasLinkData		= backwardCanvasLinkData;
					if (backwardCanvasLinkData != null)
						backwardCanvasLinkData.BrotherCanvasLinkData	= forwardCanvasLinkData;
				}
			}

			return canvasLinkDatas;
		}

		/// <summary>
		/// プロジェクト内容の読み込みを行う
		/// </summary>
		/// <param name="input">Microsoft.Xna.Framework.Content.ContentReaderクラス</param>
		/// <param name="existingInstance">PlugInクラスへの参照</param>
		/// <returns>PlugInData変数</returns>
		protected override PlugInData Read(ContentReader input, PlugInData existingInstance)
		{
			PlugInContentManager	plugInContentManager = input.ContentManager as PlugInContentManager;
			ProjectData				projectData = plugInContentManager.ProjectData;
			ACTKoolData.Menu.MenuData		menuData = projectData.MenuData;

			PlugInData	plugInData = new PlugInData();

			// Registered before any nested read, so readers such as ItemLinkContentReader can use
			// it.
			plugInContentManager.PlugInData	= plugInData;

			plugInData.TypeName	= input.ReadString();
			plugInData.AnimeDataDic	= input.ReadObject<Dictionary<string, AnimeData>>();
			plugInData.AnimeGadgetDataDic	= input.ReadObject<Dictionary<string, AnimeGadgetData>>();

			// プレイヤーが扱うガジェット名と、それに対応したAnimeGadgetDataを追加
			plugInData.PlayerGadgetName	= input.ReadString();
			// The player gadget is resolved only after the gadget dictionary is read.
			plugInData.PlayerGadgetData	= plugInData.GetAnimeGadgetData(plugInData.PlayerGadgetName);

			// TileData群を読み込む
			plugInData.TileDataDic	= ReadTileDataDic(input);

			// Canvas関連を読み込む
			plugInData.CanvasDataDic	= input.ReadObject<Dictionary<string, CanvasData>>();
			// Canvas links come after the canvas dictionary, and the layer pass below matches them
			// against those canvases.
			plugInData.CanvasLinkDatas	= ReadCanvasLinkDatas(input);

			// パラメータを読み込む
			plugInData.TileWidth		= input.ReadUInt16();
			plugInData.TileHeight		= input.ReadUInt16();

			// アイテムと交差するガジェットの読み込み
			Dictionary<string, ItemLinkData>	tempLinkDic = input.ReadObject<Dictionary<string, ItemLinkData>>();
			// Item links are re-keyed from the item name to the ItemData object found in the
			// project's menu data.
			plugInData.ItemLinkDataDic	= new Dictionary<ACTKoolData.Menu.ItemData, ItemLinkData>(tempLinkDic.Count);
			foreach (var pair in tempLinkDic)
				plugInData.ItemLinkDataDic.Add(menuData.GetItemData(pair.Key), pair.Value);

			// さらに各参照をいろいろと変換する
			foreach (KeyValuePair<string, CanvasData> pair in plugInData.CanvasDataDic)
			{
				CanvasData	canvasData	= pair.Value;
				// Each canvas takes its name from its dictionary key.
				canvasData.Name	= pair.Key;

				// Each layer gets its own list, filled only with links that leave from this
				// canvas.
				List<CanvasLinkData>[]	canvasLinkDataLists = new List<CanvasLinkData>[canvasData.CanvasLayerDatas.Length];
				for (int i = 0; i < canvasLinkDataLists.Length; i++)
					canvasLinkDataLists[i]	= new List<CanvasLinkData>();

				foreach (var data in plugInData.CanvasLinkDatas)
					if (data.LinkBeforeCanvasLocationParam.CanvasData == canvasData)
					{
						// Layers are numbered from 1, so layer 1 maps to index 0; links naming a
						// layer outside the canvas are dropped.
						int	layerIndex = data.LinkBeforeCanvasLocationParam.Layer - 1;
						if (0 <= layerIndex && layerIndex < canvasLinkDataLists.Length)
							canvasLinkDataLists[layerIndex].Add(data);
					}

				// Every layer receives an array, which is empty when no link leaves from it.
				for (int i = 0; i < canvasLinkDataLists.Length; i++)
					canvasData.CanvasLayerDatas[i].CanvasLinkDatas	= canvasLinkDataLists[i].ToArray();

				foreach (CanvasBranchConditionData data in canvasData.CanvasBranchConditionDatas)
				{
					data.BranchCanvasData	= plugInData.GetCanvasData(data.BranchCanvasName);	// まずブランチ先を探すためにCanvasDataの統合を済ます

					// ここでLinkDataと統合
					// （それを元にリセットガジェットを作成するため、なるべく前で行いたい）
					data.BranchLinkData		= projectData.GetFlowchartLinkData(data.BranchPlugInTypeName, data.BranchCanvasName, data.BranchLinkName);
				}
			}

			// Animation data gets its name from its dictionary key.
			foreach (KeyValuePair<string, AnimeData> pair in plugInData.AnimeDataDic)
				pair.Value.InitializeName(pair.Key);

			// AnimeGadgetDataクラスの統合を行う
			foreach (var pair in plugInData.AnimeGadgetDataDic)
			{
				AnimeGadgetData	animeGadgetData = pair.Value;
				// Each gadget is initialized and named before its references are resolved.
				animeGadgetData.Initialize();
				animeGadgetData.InitializeName(pair.Key);

				// A gadget naming a parent is registered in the parent's child table under its
				// connect index; the table is created on first use with ProjectData.MaxConnect
				// capacity, and the first gadget for an index is the one kept.
				AnimeGadgetData	parentAnimeGadgetData = plugInData.GetAnimeGadgetData(animeGadgetData.CreateParam.ParentGadgetName);
				if (parentAnimeGadgetData != null)
				{
					if (parentAnimeGadgetData.ChildDic == null)
						parentAnimeGadgetData.ChildDic = new Dictionary<int, AnimeGadgetData>(ProjectData.MaxConnect);

					if (!parentAnimeGadgetData.ChildDic.ContainsKey(animeGadgetData.CreateParam.ConnectIndex))
						parentAnimeGadgetData.ChildDic.Add(animeGadgetData.CreateParam.ConnectIndex, animeGadgetData);
				}

				animeGadgetData.CreateParam.AfterImageAnimeData	= plugInData.GetAnimeData(animeGadgetData.CreateParam.AfterImageAnimeName);

				animeGadgetData.DestroyParam.ExplosionGadgetData	= plugInData.GetAnimeGadgetData(animeGadgetData.DestroyParam.ExplosionGadgetName);

				// CreateGadget is true only when the array is non-null; foreach casts every
				// element to CreateGadgetData, so the array must hold that subclass.
				if (animeGadgetData.DestroyParam.CreateGadget)
				{
					foreach (ACTKoolData.PlugIn.AnimeGadgetParam.CreateGadgetData data in animeGadgetData.DestroyParam.CreateGadgetDatas)
						data.GadgetData	= plugInData.GetAnimeGadgetData(data.CreateName);
				}

				if (animeGadgetData.DestroyParam.CreateItem)
				{
					// Items to create are resolved through the project's menu data, not the
					// plug-in tables, and the array must hold CreateItemData elements.
					foreach (ACTKoolData.PlugIn.AnimeGadgetParam.CreateItemData data in animeGadgetData.DestroyParam.CreateItemDatas)
						data.ItemData	= projectData.MenuData.GetItemData(data.CreateName);
				}

				// Shot targets are resolved only when the gadget uses shots.
				if (animeGadgetData.ShotParam.UseShot)
				{
					foreach (ACTKoolData.PlugIn.AnimeGadgetParam.ShotData data in animeGadgetData.ShotParam.ShotDatas)
						data.AnimeGadgetData	= plugInData.GetAnimeGadgetData(data.AnimeGadgetName);
				}
			}

			return plugInData;
		}
	}
}
