/*
 * Draws a menu item slot: the item's image, info text and numeric fields such as price, held
 * count, maximum count and status parameters. A slot marked ForCursorSelect shows whatever item
 * its linked cursor currently selects, using that item's frame and draw settings.
 * InitializeSelectCursor links the cursor, Update creates the player's link gadget for the
 * cursor's selection, and Draw renders the result. Initialize stores the engine that Draw needs
 * for status percentages.
 */
using System;
using System.Collections.Generic;
using ACTKoolData;
using ACTKoolData.Animation;
using ACTKoolData.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace ACPlayer.Object
{
	public class ItemLayoutObject : MenuLayoutObject<ItemLayoutData>
	{
		private CursorLayoutObject selectCursorLayoutObject;
		private ACPlayerEngine acPlayerEngine;

		public override AnimeInfoData AnimeInfoData
		{
			get
			{
				if (SrcData == null || SrcData.ItemData == null) return null;
				return SrcData.ItemData.AnimeInfoData;
			}
		}

		public override Vector2 CursorConnectPosition
		{
			get
			{
				return GetConnectPosition(SrcData.ConnectIndex);
			}
		}

		protected override MenuMaterial MenuMaterial
		{
			get
			{
				// Returns the item data as the menu material, or null when the slot has no source
				// data.
				if (null == SrcData) return null;
				return SrcData.ItemData;
			}
		}

		public ItemLayoutObject(ItemLayoutData srcData) : base(srcData)
		{
		}

		public override void Initialize(ACPlayerEngine acPlayerEngine)
		{
			base.Initialize(acPlayerEngine);
			// Kept because Draw receives no engine but needs the player gadget for percentage
			// status values.
			this.acPlayerEngine = acPlayerEngine;
		}

		public void InitializeSelectCursor(Dictionary<CursorLayoutData, CursorLayoutObject> totalCursorLayoutObjectDic)
		{
			if (SrcData.SelectCursorLayoutData == null) return;
			// If the cursor is not in the dictionary, the link is left unchanged.
			if (totalCursorLayoutObjectDic.ContainsKey(SrcData.SelectCursorLayoutData))
				selectCursorLayoutObject = totalCursorLayoutObjectDic[SrcData.SelectCursorLayoutData];
		}

		public override void Update(ACPlayerEngine acPlayerEngine, TimeSpan elapsedGameTime)
		{
			base.Update(acPlayerEngine, elapsedGameTime);
			if (selectCursorLayoutObject != null) {
				ItemData itemData = selectCursorLayoutObject.SelectItemData;
				if (itemData == null) return;
				// The link gadget is marked visible when the item has no visibility switch or its
				// switch is on.
				acPlayerEngine.PlayerGadgetLayoutObject.CreateItemLinkGadget(acPlayerEngine, itemData, (itemData.InfoData.VisibleSwitchItem == null || itemData.InfoData.VisibleSwitchItem.On));
			}
		}

		public override void UpdateCollision(ACPlayerEngine acPlayerEngine)
		{
		}

		public override void Draw(SpriteBatch sb, DrawParam drawParam)
		{
			if (SrcData == null || !Show) return;

			DrawParam objectDrawParam = ProjectData.ObjectDrawParam;
			// The incoming parameters are copied into the project's object draw parameters and
			// then shifted by this slot's location.
			if (drawParam != null) drawParam.CopyTo(objectDrawParam);
			objectDrawParam.Offset += Location;

			DrawParam itemDrawParam;
			ItemData itemData;
			FrameData animeFrameData;
			// In cursor-select mode nothing is drawn until the cursor is linked and has a selected
			// item.
			if (SrcData.ForCursorSelect) {
				if (selectCursorLayoutObject == null) return;
				ItemLayoutObject selectItemLayoutObject = selectCursorLayoutObject.SelectItemLayoutObject;
				if (null == selectItemLayoutObject) return;
				itemDrawParam = selectItemLayoutObject.StatusData.GetDrawParam(selectItemLayoutObject.FrameIndex, selectItemLayoutObject.FrameTime);
				itemData = selectItemLayoutObject.SrcData.ItemData;
				animeFrameData = selectItemLayoutObject.FrameData;
			} else {
				itemDrawParam = StatusData.GetDrawParam(FrameIndex, FrameTime);
				itemData = SrcData.ItemData;
				animeFrameData = FrameData;
			}

			if (itemData == null) return;
			if (!itemData.InfoData.IsVisible) return;

			itemData.Draw(sb, animeFrameData, itemDrawParam, objectDrawParam, 1f);

			if (SrcData.ShowInfoText && SrcData.InfoTextFontItem != null && itemData.InfoData.InfoTextItem != null)
				SrcData.InfoTextFontItem.DirectDraw(sb, itemData.InfoData.InfoTextItem, SrcData.InfoTextOffset + objectDrawParam.Offset, itemDrawParam);

			if (SrcData.StatusParamFontItem != null) {
				if (SrcData.ShowImage) {
					// The image offset is added only for this draw and removed afterwards, so the
					// numbers below keep the unshifted origin.
					objectDrawParam.Offset += SrcData.ImageOffset;
					itemData.Draw(sb, animeFrameData, itemDrawParam, objectDrawParam, 0f);
					objectDrawParam.Offset -= SrcData.ImageOffset;
				}

				if (SrcData.ShowPrice) DrawNumber(sb, itemData.InfoData.Price, SrcData.PriceOffset, objectDrawParam, itemDrawParam);
				if (SrcData.ShowCount) {
					int count;
					// Items without a memory item show a count of 0.
					if (itemData.InfoData.SetMemoryItem == null) count = 0;
					else count = (int)itemData.InfoData.SetMemoryItem.Value;
					DrawNumber(sb, count, SrcData.CountOffset, objectDrawParam, itemDrawParam);
				}
				if (SrcData.ShowMaxCount) DrawNumber(sb, itemData.InfoData.MaxCount, SrcData.MaxCountOffset, objectDrawParam, itemDrawParam);

				// Only status types keyed in StatusParamOffsetDic are drawn, each at its own
				// offset.
				if (0 < SrcData.StatusParamOffsetDic.Count) {
					foreach (ItemParamData itemParamData in itemData.InfoData.ItemParamDataList) {
						if (SrcData.StatusParamOffsetDic.ContainsKey((byte)itemParamData.StatusParamType)) {
							int statusValue;
							// NumberUnit values are drawn as they are. Other values are a
							// percentage of the player's current status: Param 50 with a status of
							// 120 gives 60. Without a player gadget the value is 0.
							if (itemParamData.NumberUnit) statusValue = (int)itemParamData.Param;
							else {
								if (acPlayerEngine.PlayerGadgetLayoutObject == null) statusValue = 0;
								else statusValue = (int)(itemParamData.Param * acPlayerEngine.PlayerGadgetLayoutObject.GetStatusParam(itemParamData.StatusParamType) / 100f);
							}
							DrawNumber(sb, statusValue, SrcData.StatusParamOffsetDic[(byte)itemParamData.StatusParamType], objectDrawParam, itemDrawParam);
						}
					}
				}
			}
		}

		private void DrawNumber(SpriteBatch sb, int number, Vector2 offset, DrawParam frameDrawParam, DrawParam itemDrawParam)
		{
			// The number's position combines the field offset with the item's animated offset, and
			// the frame draw parameters supply the slot's base offset.
			Util.DrawNumber(sb, number, SrcData.StatusParamFontItem, offset + itemDrawParam.Offset, frameDrawParam);
		}
	}
}
