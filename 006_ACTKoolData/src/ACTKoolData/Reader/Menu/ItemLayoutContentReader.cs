/*
 * Reads an item layout from compiled content: the base LayoutContentReader fills the common layout
 * fields, then this reader links the item by ObjectName through the project's MenuData and reads
 * item-specific fields in a fixed order. Most optional values are guarded by a preceding flag or a
 * non-empty name, so the writer must emit them in exactly this sequence or every later read
 * shifts.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

using ACTKoolData.Animation;
using ACTKoolData.Menu;

namespace ACTKoolData.Reader.Menu
{
    /// <summary>
    /// メニュー画面のアイテム情報をパースするためのクラス。
    /// </summary>
    public class ItemLayoutContentReader : LayoutContentReader<ItemLayoutData>
    {
        /// <summary>
        /// existingInstance is ignored; a fresh ItemLayoutData is built on each read.
        /// </summary>
        protected override ItemLayoutData Read(ContentReader input, ItemLayoutData existingInstance)
        {
            /// [1]
            /// Layout３のリーダにより LayoutData に変わる元の情報を読み取る。
            MenuData menuData = (input.ContentManager as ProjectContentManager).ProjectData.MenuData;

            // The ContentManager must be a ProjectContentManager whose ProjectData is already
            // loaded, because MenuData is taken from it before any bytes are read.
            ItemLayoutData itemLayoutData = base.Read(input, new ItemLayoutData());

            // The lookup uses the ObjectName that base.Read just filled, so it has to come after
            // that call.
            itemLayoutData.ItemData = menuData.GetItemData(itemLayoutData.ObjectName);

            itemLayoutData.ConnectIndex = input.ReadByte();

            itemLayoutData.ForCursorSelect = input.ReadBoolean();

            // The cursor layout name is in the stream only when ForCursorSelect is true.
            if (true == itemLayoutData.ForCursorSelect)
                itemLayoutData.SelectCursorLayoutName = input.ReadString();

            itemLayoutData.InfoTextFontName = input.ReadString();
            // An empty font name means no font is loaded and the font item is left unset; the
            // status font below follows the same rule.
            if (itemLayoutData.InfoTextFontName != String.Empty)
                itemLayoutData.InfoTextFontItem = Util.LoadFont(input.ContentManager, itemLayoutData.InfoTextFontName);

            itemLayoutData.ShowInfoText = input.ReadBoolean();
            if (true == itemLayoutData.ShowInfoText)
                itemLayoutData.InfoTextOffset = input.ReadVector2();


            itemLayoutData.StatusParamFontName = input.ReadString();
            if (itemLayoutData.StatusParamFontName != string.Empty)
                itemLayoutData.StatusParamFontItem = Util.LoadFont(input.ContentManager, itemLayoutData.StatusParamFontName);

            itemLayoutData.ShowImage = input.ReadBoolean();
            if (true == itemLayoutData.ShowImage)
                itemLayoutData.ImageOffset = input.ReadVector2();

            itemLayoutData.ShowPrice = input.ReadBoolean();
            if (true == itemLayoutData.ShowPrice)
                itemLayoutData.PriceOffset = input.ReadVector2();

            itemLayoutData.ShowCount = input.ReadBoolean();
            if (true == itemLayoutData.ShowCount)
                itemLayoutData.CountOffset = input.ReadVector2();

            itemLayoutData.ShowMaxCount = input.ReadBoolean();
            if (true == itemLayoutData.ShowMaxCount)
                itemLayoutData.MaxCountOffset = input.ReadVector2();


            // A count-prefixed list follows, each entry a StatusParamType and a Vector2 offset
            // stored under the enum cast to byte, so a repeated type makes Dictionary.Add throw.
            int count = input.ReadInt32();

            itemLayoutData.StatusParamOffsetDic = new Dictionary<byte, Vector2>(count);

            for (int i = 0; i < count; i++)
            {
                StatusParamType statusParamType = input.ReadObject<StatusParamType>();

                /// 辞書に追加。
                itemLayoutData.StatusParamOffsetDic.Add((byte)statusParamType, input.ReadVector2());
            }

            return itemLayoutData;
        }
    }
}
