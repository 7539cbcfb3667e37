/*
 * Builds a ProjectData from an XNA content stream by reading fields in a fixed order that must
 * mirror how they were written. Read first stores the new ProjectData on the
 * ProjectContentManager, so the static helpers can reach data loaded earlier through
 * input.ContentManager while they parse later sections. The sequence runs header strings and flag,
 * then material dictionaries (text, BGM, SE, speaker, memory, switch), then menu data (parts,
 * cursors, items, canvases), then flowchart link data. Dictionary entries learn their own key as a
 * name, and system-typed entries are also indexed into fixed arrays by their enum value. Canvas
 * layouts resolve parts, text, memory and font references by name as they are read, so the
 * referenced data must already be loaded.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.Material;
using ACTKoolData.Menu;

namespace ACTKoolData.Reader
{
    /// <summary>
    /// ACTKoolProjectファイル用のコンテンツリーダーです。
    /// </summary>
    public class ProjectContentReader : ContentTypeReader<ProjectData>
    {
        /// <summary>
        /// MaterialData用のLinkMemoryType配列を取得します。
        /// </summary>
        private static MemoryType[] LinkMemoryTypes = new MemoryType[]
        {
		    MemoryType.PlayerSpeed, 
            MemoryType.PlayerMaxSpeed, 
            MemoryType.PlayerHitPoint, 
            MemoryType.PlayerMaxHitPoint, 
            MemoryType.PlayerAttack, 
            MemoryType.PlayerMaxAttack,
            MemoryType.PlayerDamage, 
            MemoryType.PlayerMaxDamage, 
            MemoryType.PlayerMagicPoint, 
            MemoryType.PlayerMaxMagicPoint,
            MemoryType.PlayerCoin,
            MemoryType.PlayerMaxCoin, 
            MemoryType.PlayerCnt, 
            MemoryType.PlayerMaxCnt
        };

        /// <summary>
        /// テキスト管理アイテム辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="materialData">結果を設定する引数です。MaterialDataです。</param>
        private static void ReadTextItemDic(ContentReader input, MaterialData materialData)
        {
            // The deserialized items do not carry their own key, so each key is copied into the
            // item's Name to let an item report which entry it is.
            materialData.TextItemDic = input.ReadObject<Dictionary<String, TextItem>>();
            foreach (KeyValuePair<String, TextItem> pair in materialData.TextItemDic)
            {
                pair.Value.Name = pair.Key;
            }
        }

        /// <summary>
        /// BGM管理アイテム辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="materialData">結果を設定する引数です。MaterialDataです。</param>
        private static void ReadBGMItemDic(ContentReader input, MaterialData materialData)
        {
            // For BGM entries the dictionary key becomes the cue name.
            materialData.BGMItemDic = input.ReadObject<Dictionary<String, BGMItem>>();
            foreach (KeyValuePair<String, BGMItem> pair in materialData.BGMItemDic)
            {
                pair.Value.CueName = pair.Key;
            }
        }

        /// <summary>
        /// SE管理アイテム辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="materialData">結果を設定する引数です。MaterialDataです。</param>
        private static void ReadSEItemDic(ContentReader input, MaterialData materialData)
        {
            // Each SE item takes its key as its cue name, like the BGM items.
            materialData.SEItemDic = input.ReadObject<Dictionary<String, SEItem>>();
            foreach (KeyValuePair<String, SEItem> pair in materialData.SEItemDic)
            {
                SEItem seItem = pair.Value;
                seItem.CueName = pair.Key;
                // Only non-User items are also stored in SystemSEItems, at the slot given by the
                // enum's byte value; if two items share a type, whichever is enumerated last keeps
                // the slot.
                if (seItem.SEType != SEType.User)
                {
                    materialData.SystemSEItems[(Byte)seItem.SEType] = seItem;
                }
            }
        }

        /// <summary>
        /// スピーカー管理アイテム辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="materialData">結果を設定する引数です。MaterialDataです。</param>
        private static void ReadSpeakerItemDic(ContentReader input, MaterialData materialData)
        {
            // The stream holds only a ReverbType per speaker key, so each value is wrapped in a
            // new SpeakerItem; the capacity is sized from the source dictionary to avoid regrowth.
            Dictionary<String, ReverbType> speakerItemDic = input.ReadObject<Dictionary<String, ReverbType>>();
            materialData.SpeakerItemDic = new Dictionary<String, SpeakerItem>(speakerItemDic.Count);
            foreach (KeyValuePair<String, ReverbType> pair in speakerItemDic)
            {
                materialData.SpeakerItemDic.Add(pair.Key, new SpeakerItem(pair.Value));
            }
        }

        /// <summary>
        /// メモリ管理アイテム辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="materialData">結果を設定する引数です。MaterialDataです。</param>
        private static void ReadMemoryItemDic(ContentReader input, MaterialData materialData)
        {
            // Memory items follow the SE pattern: system types go into SystemMemoryItems by enum
            // byte value, and every item, User or not, gets its key through InitializeName.
            materialData.MemoryItemDic = input.ReadObject<Dictionary<String, MemoryItem>>();
            foreach (KeyValuePair<String, MemoryItem> pair in materialData.MemoryItemDic)
            {
                MemoryItem memoryItem = pair.Value;
                if (memoryItem.MemoryType != MemoryType.User)
                {
                    materialData.SystemMemoryItems[(Byte)memoryItem.MemoryType] = memoryItem;
                }
                memoryItem.InitializeName(pair.Key);
            }
            // LinkMemoryTypes is walked two entries per iteration, so it must hold an even count;
            // with its 14 entries there are 7 pairs. For example, the first pass reads index 0
            // (PlayerSpeed) and index 1 (PlayerMaxSpeed) and leaves i at 2. This loop needs the
            // system array filled above, so it must stay after the dictionary loop.
            Int32 i = 0;
            while (i < ProjectContentReader.LinkMemoryTypes.Length)
            {
                MemoryItem memoryItem = materialData.SystemMemoryItems[(Byte)ProjectContentReader.LinkMemoryTypes[i++]];
                MemoryItem linkMemoryItem = materialData.SystemMemoryItems[(Byte)ProjectContentReader.LinkMemoryTypes[i++]];
                // A pair is linked only when both system items exist in this project; the link
                // goes both ways and the second item of each pair is flagged as the maximum side.
                if ((memoryItem != null) && (linkMemoryItem != null))
                {
                    memoryItem.LinkMemoryItem = linkMemoryItem;
                    linkMemoryItem.LinkMemoryItem = memoryItem;
                    linkMemoryItem.MaxType = true;
                }
            }
        }

        /// <summary>
        /// スイッチ管理アイテム辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="materialData">結果を設定する引数です。MaterialDataです。</param>
        private static void ReadSwitchItemDic(ContentReader input, MaterialData materialData)
        {
            materialData.SwitchItemDic = input.ReadObject<Dictionary<String, SwitchItem>>();
            foreach (KeyValuePair<String, SwitchItem> pair in materialData.SwitchItemDic)
            {
                SwitchItem switchItem = pair.Value;
                if (switchItem.SwitchType != SwitchType.User)
                {
                    materialData.SystemSwitchItems[(Byte)switchItem.SwitchType] = switchItem;
                }
                switchItem.InitializeName(pair.Key);
            }
        }

        /// <summary>
        /// 素材データを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>素材データが返ります。</returns>
        private static MaterialData ReadMaterialData(ContentReader input)
        {
            // The call order is the stream order and must not change; memory items are read here
            // before any menu layout, because number and meter layouts look them up through
            // MaterialData.
            MaterialData materialData = new MaterialData();
            ProjectContentReader.ReadTextItemDic(input, materialData);
            ProjectContentReader.ReadBGMItemDic(input, materialData);
            ProjectContentReader.ReadSEItemDic(input, materialData);
            ProjectContentReader.ReadSpeakerItemDic(input, materialData);
            ProjectContentReader.ReadMemoryItemDic(input, materialData);
            ProjectContentReader.ReadSwitchItemDic(input, materialData);
            return materialData;
        }

        /// <summary>
        /// テキスト表示範囲を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="layoutData">パーツレイアウトデータです。</param>
        /// <returns>結果を返します。</returns>
        private static Rectangle ReadTextRect(ContentReader input, PartsLayoutData layoutData)
        {
            // The stored point is an offset inside the part; when a PartsData is attached, its
            // InfoData left and top margins are added, and the width and height subtract the right
            // and bottom margins from Size.
            Point point = input.ReadObject<Point>();
            if (layoutData.PartsData != null)
            {
                point.X += layoutData.PartsData.InfoData.Left;
                point.Y += layoutData.PartsData.InfoData.Top;
            }
            // Example: Size (200,100), point (10,5), InfoData Left 4, Top 3, Right 6, Bottom 2
            // gives point (14,8), width 200-14-6=180 and height 100-8-2=90. Size is a Vector2, so
            // the casts truncate fractional results.
            return new Rectangle(point.X, point.Y, (Int32)(layoutData.Size.X - point.X - (layoutData.PartsData != null ? layoutData.PartsData.InfoData.Right : 0)), (Int32)(layoutData.Size.Y - point.Y - (layoutData.PartsData != null ? layoutData.PartsData.InfoData.Bottom : 0)));
        }

        /// <summary>
        /// ウィンドウレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>ウィンドウレイアウトデータを返します。</returns>
        private static WindowLayoutData ReadWindowLayoutData(ContentReader input)
        {
            // This cast relies on Read having stored ProjectData on the ProjectContentManager and
            // on MaterialData being already loaded, since the text item is looked up by name
            // below.
            ProjectData projectData = (input.ContentManager as ProjectContentManager).ProjectData;
            WindowLayoutData layoutData = new WindowLayoutData();
            // The shared parts header is read first; it sets PartsData and Size, which
            // ReadTextRect later needs.
            ProjectContentReader.ReadPartsLayoutData(input, layoutData);
            layoutData.TextName = input.ReadString();
            layoutData.TextItem = Util.GetData<TextItem>(projectData.MaterialData.TextItemDic, layoutData.TextName);
            layoutData.FontName = input.ReadString();
            // A font is loaded only when a font name was stored; otherwise FontItem is left as
            // constructed.
            if (layoutData.FontName != String.Empty) layoutData.FontItem = Util.LoadFont(input.ContentManager, layoutData.FontName);
            layoutData.PositionType = input.ReadObject<PositionType>();
            // ReadTextRect must run after the parts header, because it reads PartsData and Size
            // from this same layout.
            layoutData.TextRect = ProjectContentReader.ReadTextRect(input, layoutData);
            return layoutData;
        }

        /// <summary>
        /// ボタンレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>ボタンレイアウトデータを返します。</returns>
        private static ButtonLayoutData ReadButtonLayoutData(ContentReader input)
        {
            // Button layouts read the same fields in the same order as window layouts and then one
            // extra trailing ButtonType.
            ProjectData projectData = (input.ContentManager as ProjectContentManager).ProjectData;
            ButtonLayoutData layoutData = new ButtonLayoutData();
            ProjectContentReader.ReadPartsLayoutData(input, layoutData);
            layoutData.TextName = input.ReadString();
            layoutData.TextItem = Util.GetData<TextItem>(projectData.MaterialData.TextItemDic, layoutData.TextName);
            layoutData.FontName = input.ReadString();
            if (layoutData.FontName != String.Empty) layoutData.FontItem = Util.LoadFont(input.ContentManager, layoutData.FontName);
            layoutData.PositionType = input.ReadObject<PositionType>();
            layoutData.TextRect = ProjectContentReader.ReadTextRect(input, layoutData);
            // The linked button type is the last field of a button record; reading it earlier
            // would shift every following value.
            layoutData.LinkButtonType = input.ReadObject<ButtonType>();
            return layoutData;
        }

        /// <summary>
        /// 数字レイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>数字レイアウトデータを返します。</returns>
        private static NumberLayoutData ReadNumberLayoutData(ContentReader input)
        {
            // Number layouts reference a memory item instead of a text item, resolved through
            // MaterialData.GetMemoryItem by name.
            ProjectData projectData = (input.ContentManager as ProjectContentManager).ProjectData;
            NumberLayoutData layoutData = new NumberLayoutData();
            ProjectContentReader.ReadPartsLayoutData(input, layoutData);
            layoutData.MemoryName = input.ReadString();
            layoutData.MemoryItem = projectData.MaterialData.GetMemoryItem(layoutData.MemoryName);
            layoutData.FontName = input.ReadString();
            if (layoutData.FontName != String.Empty) layoutData.FontItem = Util.LoadFont(input.ContentManager, layoutData.FontName);
            layoutData.PositionType = input.ReadObject<PositionType>();
            layoutData.TextRect = ProjectContentReader.ReadTextRect(input, layoutData);
            layoutData.ZeroSet = input.ReadBoolean();
            layoutData.CommaFormat = input.ReadBoolean();
            layoutData.SelectPlace = input.ReadBoolean();
            // Place is present in the stream only when SelectPlace is true; reading it
            // unconditionally would misalign all later data.
            if (layoutData.SelectPlace) layoutData.Place = input.ReadInt32();
            return layoutData;
        }

        /// <summary>
        /// イメージレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>イメージレイアウトデータを返します。</returns>
        private static ImageLayoutData ReadImageLayoutData(ContentReader input)
        {
            // Image layouts have no position type or text rectangle; ForMap is their final field.
            ProjectData projectData = (input.ContentManager as ProjectContentManager).ProjectData;
            ImageLayoutData layoutData = new ImageLayoutData();
            ProjectContentReader.ReadPartsLayoutData(input, layoutData);
            layoutData.TextName = input.ReadString();
            layoutData.TextItem = Util.GetData<TextItem>(projectData.MaterialData.TextItemDic, layoutData.TextName);
            layoutData.FontName = input.ReadString();
            if (layoutData.FontName != String.Empty) layoutData.FontItem = Util.LoadFont(input.ContentManager, layoutData.FontName);
            // ForMap is read after the optional font load, which consumes no stream data, so the
            // stream order is text name, font name, flag.
            layoutData.ForMap = input.ReadBoolean();
            return layoutData;
        }

        /// <summary>
        /// メーターレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="vert">垂直の時はTrueです。</param>
        /// <returns>メーターレイアウトデータを返します。</returns>
        private static MeterLayoutData ReadMeterLayoutData(ContentReader input, Boolean vert)
        {
            // The vert flag only picks the concrete subclass; both orientations read the same
            // fields.
            ProjectData projectData = (input.ContentManager as ProjectContentManager).ProjectData;
            MeterLayoutData layoutData;
            if (vert) layoutData = new VertMeterLayoutData();
            else layoutData = new HorzMeterLayoutData();
            ProjectContentReader.ReadPartsLayoutData(input, layoutData);
            // Each meter names two memory items, one for the current value and one for the
            // maximum, both resolved by name.
            layoutData.MemoryName = input.ReadString();
            layoutData.MemoryItem = projectData.MaterialData.GetMemoryItem(layoutData.MemoryName);
            layoutData.MaxMemoryName = input.ReadString();
            layoutData.MaxMemoryItem = projectData.MaterialData.GetMemoryItem(layoutData.MaxMemoryName);
            return layoutData;
        }

        /// <summary>
        /// パーツレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="layoutData">パーツレイアウトデータです。</param>
        private static void ReadPartsLayoutData(ContentReader input, PartsLayoutData layoutData)
        {
            // MenuData must already hold PartsDataDic here; ReadMenuData reads that dictionary
            // before any canvas, so parts can be resolved during canvas loading.
            MenuData menuData = (input.ContentManager as ProjectContentManager).ProjectData.MenuData;
            Util.ReadLayoutData(input, layoutData);
            // PartsData is looked up by ObjectName, which is used right after Util.ReadLayoutData
            // has consumed the shared layout fields.
            layoutData.PartsData = Util.GetData<PartsData>(menuData.PartsDataDic, layoutData.ObjectName);
            layoutData.Size = input.ReadVector2();
            layoutData.ConnectIndex = input.ReadByte();
            layoutData.UseSubCursor = input.ReadBoolean();
            // The sub cursor name and its leave flag exist in the stream only when UseSubCursor is
            // true.
            if (layoutData.UseSubCursor)
            {
                layoutData.SubCursorLayoutName = input.ReadString();
                layoutData.LeaveSubCursor = input.ReadBoolean();
            }
        }

        /// <summary>
        /// パーツレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>パーツレイアウトデータを返します。</returns>
        private static PartsLayoutData ReadPartsLayoutData(ContentReader input)
        {
            // A PartsType tag precedes every parts record and selects which concrete reader parses
            // the rest.
            PartsType partsType = input.ReadObject<PartsType>();
            switch (partsType)
            {
                case PartsType.Window:
                    return ProjectContentReader.ReadWindowLayoutData(input);
                case PartsType.Button:
                    return ProjectContentReader.ReadButtonLayoutData(input);
                case PartsType.Number:
                    return ProjectContentReader.ReadNumberLayoutData(input);
                case PartsType.Image:
                    return ProjectContentReader.ReadImageLayoutData(input);
                case PartsType.HMeter:
                case PartsType.VMeter:
                    // Horizontal and vertical meters share one reader, which gets the orientation
                    // as a flag.
                    return ProjectContentReader.ReadMeterLayoutData(input, partsType == PartsType.VMeter);
                default:
                    // An unknown tag throws, which aborts the whole content load, since the record
                    // length cannot be known.
                    throw new Exception("PartsType Error.");
            }
        }

        /// <summary>
        /// キャンバスレイアウトデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="menuCanvasData">メニューキャンバスデータです。</param>
        /// <returns>キャンバスレイアウトデータを返します。</returns>
        private static CanvasLayoutData ReadCanvasLayoutData(ContentReader input, MenuCanvasData menuCanvasData)
        {
            // Parts layouts are stored as a count followed by code and record pairs; Add throws if
            // a code repeats within one canvas layout.
            CanvasLayoutData layoutData = new CanvasLayoutData();
            Int32 dataCount = input.ReadInt32();
            layoutData.PartsLayoutDataDic = new Dictionary<String, PartsLayoutData>(dataCount);
            for (Int32 i = 0; i < dataCount; i++)
            {
                String partsCode = input.ReadString();
                layoutData.PartsLayoutDataDic.Add(partsCode, ProjectContentReader.ReadPartsLayoutData(input));
            }
            // Item and cursor layout dictionaries are deserialized whole, after the parts records.
            layoutData.ItemLayoutDataDic = input.ReadObject<Dictionary<String, ItemLayoutData>>();
            Dictionary<String, CursorLayoutData> cursorLayoutDataDic = input.ReadObject<Dictionary<String, CursorLayoutData>>();
            Dictionary<String, CursorLayoutData>.Enumerator cursorLayoutDataDicEnum = cursorLayoutDataDic.GetEnumerator();
            layoutData.CursorLayoutDatas = new CursorLayoutData[cursorLayoutDataDic.Count];
            Int32 cursorLayoutDataCount = 0;
            while (cursorLayoutDataDicEnum.MoveNext())
            {
                CursorLayoutData cursorLayoutData = cursorLayoutDataDicEnum.Current.Value;
                Int32 groupLayoutDataCount = 0;
                // Each cursor's group names are turned into layout references, with the array
                // sized to the name list.
                cursorLayoutData.GroupLayoutDatas = new LayoutData[cursorLayoutData.GroupLayoutDataNameList.Count];
                foreach (String name in cursorLayoutData.GroupLayoutDataNameList)
                {
                    // A parts layout of a given name is preferred; the item layout dictionary is
                    // consulted only when no parts layout is found.
                    LayoutData groupLayoutData = layoutData.GetPartsLayoutData(name);
                    if (groupLayoutData == null)
                    {
                        groupLayoutData = layoutData.GetItemLayoutData(name);
                    }
                    cursorLayoutData.GroupLayoutDatas[groupLayoutDataCount++] = groupLayoutData;
                }
                layoutData.CursorLayoutDatas[cursorLayoutDataCount++] = cursorLayoutData;
                // Every cursor is also registered in the owning canvas's CursorLayoutDataDic,
                // which is shared by all grid cells of that canvas, so a cursor key repeated in
                // another cell makes Add throw.
                menuCanvasData.CursorLayoutDataDic.Add(cursorLayoutDataDicEnum.Current.Key, cursorLayoutData);
            }
            return layoutData;
        }

        /// <summary>
        /// メニューキャンバスデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        private static MenuCanvasData ReadMenuCanvasData(ContentReader input)
        {
            MenuCanvasData canvasData = new MenuCanvasData();
            // Column and line counts define the grid; the next integer is only a capacity hint for
            // the cursor dictionary.
            canvasData.CanvasColumnCount = input.ReadInt32();
            canvasData.CanvasLineCount = input.ReadInt32();
            canvasData.CursorLayoutDataDic = new Dictionary<String, CursorLayoutData>(input.ReadInt32());
            Int32 canvasLayoutCount = input.ReadInt32();
            // The grid is indexed [line, column] and filled row by row until the stored count is
            // reached. Example: 3 columns, 2 lines and a count of 4 fill (0,0), (0,1), (0,2) and
            // (1,0), leaving (1,1) and (1,2) null.
            canvasData.CanvasLayoutDatas = new CanvasLayoutData[canvasData.CanvasLineCount, canvasData.CanvasColumnCount];
            Int32 canvasLayoutDataCount = 0;
            for (Int32 y = 0; canvasLayoutDataCount < canvasLayoutCount && y < canvasData.CanvasLineCount; y++)
            {
                for (Int32 x = 0; canvasLayoutDataCount < canvasLayoutCount && x < canvasData.CanvasColumnCount; x++)
                {
                    canvasData.CanvasLayoutDatas[y, x] = ProjectContentReader.ReadCanvasLayoutData(input, canvasData);
                    canvasLayoutDataCount++;
                }
            }
            // The second pass runs after all stored layouts are read, so Initialize is called only
            // once every cell holds a layout.
            for (Int32 y = 0; y < canvasData.CanvasLineCount; y++)
            {
                for (Int32 x = 0; x < canvasData.CanvasColumnCount; x++)
                {
                    if (canvasData.CanvasLayoutDatas[y, x] == null)
                    {
                        // 保存された数より後ろのマスは空のレイアウトにします。
                        CanvasLayoutData emptyLayoutData = new CanvasLayoutData();
                        // Empty cells get empty dictionaries and a zero-length cursor array rather
                        // than nulls, so code iterating a cell needs no null checks.
                        emptyLayoutData.PartsLayoutDataDic = new Dictionary<String, PartsLayoutData>();
                        emptyLayoutData.ItemLayoutDataDic = new Dictionary<String, ItemLayoutData>();
                        emptyLayoutData.CursorLayoutDatas = new CursorLayoutData[0];
                        canvasData.CanvasLayoutDatas[y, x] = emptyLayoutData;
                    }
                    // Every cell, whether read or created empty, is initialized with the canvas
                    // that owns it.
                    canvasData.CanvasLayoutDatas[y, x].Initialize(canvasData);
                }
            }
            return canvasData;
        }

        /// <summary>
        /// メニューキャンバスデータ辞書を読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <returns>メニューキャンバスデータ辞書が返ります。</returns>
        private static Dictionary<String, MenuCanvasData> ReadMenuCanvasDataDic(ContentReader input)
        {
            // Canvases are stored as a count followed by code and canvas pairs; a repeated code
            // makes Add throw.
            Int32 dataCount = input.ReadInt32();
            Dictionary<String, MenuCanvasData> menuCanvasDataDic = new Dictionary<String, MenuCanvasData>(dataCount);
            for (Int32 i = 0; i < dataCount; i++)
            {
                String canvasCode = input.ReadString();
                menuCanvasDataDic.Add(canvasCode, ProjectContentReader.ReadMenuCanvasData(input));
            }
            return menuCanvasDataDic;
        }

        /// <summary>
        /// メニューデータを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        private static void ReadMenuData(ContentReader input)
        {
            // MenuData is attached to ProjectData before any of its parts are read, because canvas
            // layouts reach PartsDataDic through the content manager while loading.
            MenuData menuData = new MenuData();
            (input.ContentManager as ProjectContentManager).ProjectData.MenuData = menuData;
            // Parts, cursor and item dictionaries are read before the canvases, which depend on
            // the parts dictionary.
            menuData.PartsDataDic = input.ReadObject<Dictionary<String, PartsData>>();
            menuData.CursorDataDic = input.ReadObject<Dictionary<String, CursorData>>();
            menuData.ItemDataDic = input.ReadObject<Dictionary<String, ItemData>>();
            menuData.MenuCanvasDataDic = ProjectContentReader.ReadMenuCanvasDataDic(input);
            // Names are assigned from the keys only after the canvases are read; layout loading
            // looks parts up by key, not by name.
            foreach (KeyValuePair<String, PartsData> pair in menuData.PartsDataDic)
            {
                pair.Value.InitializeName(pair.Key);
            }
            foreach (KeyValuePair<String, CursorData> pair in menuData.CursorDataDic)
            {
                pair.Value.InitializeName(pair.Key);
            }
            foreach (KeyValuePair<String, ItemData> pair in menuData.ItemDataDic)
            {
                pair.Value.InitializeName(pair.Key);
            }
        }

        /// <summary>
        /// リーダーを実行し、データを読み込みます。
        /// </summary>
        /// <param name="input">ContentReaderです。</param>
        /// <param name="existingInstance">通常はnullで呼ばれます。</param>
        /// <returns>ACT-Koolプロジェクトデータを返します。</returns>
        protected override ProjectData Read(ContentReader input, ProjectData existingInstance)
        {
            // A new ProjectData is always built, and existingInstance is not used.
            ProjectData projectData = new ProjectData();
            (input.ContentManager as ProjectContentManager).ProjectData = projectData;
            // The start plug-in type, canvas and link names are stored as plain strings and are
            // not resolved here.
            projectData.StartPlugInTypeName = input.ReadString();
            projectData.StartCanvasName = input.ReadString();
            projectData.StartLinkName = input.ReadString();
            projectData.UseVibration = input.ReadBoolean();
            // Material data is read before menu data because menu layouts resolve text and memory
            // items from it.
            projectData.MaterialData = ProjectContentReader.ReadMaterialData(input);
            ProjectContentReader.ReadMenuData(input);
            // The flowchart link data is a three-level nested dictionary and is the last record of
            // the stream.
            projectData.PlugInFlowchartLinkDataDic = input.ReadObject<Dictionary<String, Dictionary<String, Dictionary<String, FlowchartLinkData>>>>();
            return projectData;
        }
    }
}
