/*
 * Deserializes a menu cursor layout in a fixed field order and resolves its named references
 * through the project data of the loading content manager. The base layout fields come first. They
 * are followed by the memory name, the enter and leave cursor-change settings, the initial action,
 * the flags and the group list. Next come four directional link buttons, each followed by its move
 * parameter, then the OK and cancel buttons, and last the OK and cancel results. The helpers read
 * their sub-records at the current stream position, so the call order in Read must match the
 * stored order exactly.
 */
using System.Collections.Generic;
using ACTKoolData.Material;
using ACTKoolData.Menu;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;

namespace ACTKoolData.Reader.Menu
{
	/// <summary>
	///  カーソルレイアウトのコンテントリーダー
	/// </summary>
	public class CursorLayoutContentReader : LayoutContentReader<CursorLayoutData>
	{
		/// <summary>
		/// カーソル切り替え情報の読み込み
		/// </summary>
		/// <param name="input">コンテントリーダー</param>
		/// <returns>カーソル切り替え情報</returns>
		private static ChangeCursorData ReadChangeCursorData(ContentReader input)
		{
			ChangeCursorData changeCursorData = new ChangeCursorData();
			changeCursorData.ChangeType = input.ReadObject<ChangeSpeedType>();
			changeCursorData.Time = input.ReadSingle();
			changeCursorData.Page = input.ReadObject<Point>();
			return changeCursorData;
		}

		/// <summary>
		/// カーソル結果情報の読み込み
		/// </summary>
		/// <param name="input">コンテントリーダー</param>
		/// <returns>カーソル結果情報</returns>
		private static CursorResultData ReadCursorResultData(ContentReader input)
		{
			CursorResultData cursorResultData = new CursorResultData();
			cursorResultData.ResultType = input.ReadObject<CursorResultType>();
			// A layout name follows only for the SelectCursor result. Other result types store
			// nothing more, so reading the name unconditionally would shift every later field.
			if (cursorResultData.ResultType == CursorResultType.SelectCursor)
				cursorResultData.SelectCursorLayoutName = input.ReadString();
			return cursorResultData;
		}

		protected override CursorLayoutData Read(ContentReader input, CursorLayoutData existingInstance)
		{
			// The content manager must be a ProjectContentManager, whose project data supplies the
			// cursor and memory lookups below.
			ProjectData projectData = (input.ContentManager as ProjectContentManager).ProjectData;
			CursorLayoutData instance = base.Read(input, new CursorLayoutData());
			// Uses the object name just filled in by base.Read, so this lookup has to come after
			// the base read.
			instance.CursorData = projectData.MenuData.GetCursorData(instance.ObjectName);
			instance.MemoryName = input.ReadString();
			instance.MemoryItem = projectData.MaterialData.GetMemoryItem(instance.MemoryName);
			instance.EnterChangeCursorData = ReadChangeCursorData(input);
			instance.LeaveChangeCursorData = ReadChangeCursorData(input);
			instance.InitActionType = input.ReadObject<InitActionType>();
			instance.InitLinkButtonType = input.ReadObject<ButtonType>();
			instance.ShowLinkCursorGroupAll = input.ReadBoolean();
			instance.LoopToSecond = input.ReadBoolean();
			instance.ShowSelectSubCursorGroupOnly = input.ReadBoolean();
			instance.ForShop = input.ReadBoolean();
			instance.GroupLayoutDataNameList = input.ReadObject<List<string>>();
			instance.UpLinkButtonType = input.ReadObject<ButtonType>();
			instance.UpMoveParam = input.ReadInt32();
			instance.DownLinkButtonType = input.ReadObject<ButtonType>();
			instance.DownMoveParam = input.ReadInt32();
			instance.LeftLinkButtonType = input.ReadObject<ButtonType>();
			instance.LeftMoveParam = input.ReadInt32();
			instance.RightLinkButtonType = input.ReadObject<ButtonType>();
			instance.RightMoveParam = input.ReadInt32();
			instance.OKLinkButtonType = input.ReadObject<ButtonType>();
			instance.CancelLinkButtonType = input.ReadObject<ButtonType>();
			instance.OKCursorResultData = ReadCursorResultData(input);
			instance.CancelCursorResultData = ReadCursorResultData(input);
			return instance;
		}
	}
}
