/*
 * Rebuilds an ActionProgramData from compiled content by reading fields in a fixed order. Each
 * name it reads is resolved into the matching material or menu object from the project data. Most
 * feature groups begin with a boolean flag, and when that flag is false the group's payload is
 * absent from the stream. The read order must therefore match the writer exactly, or every later
 * field shifts. Lookups use the ProjectData held by the PlugInContentManager, so that data must
 * already be loaded when this reader runs.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using ACTKoolData.PlugIn;

namespace ACTKoolData.Reader.PlugIn
{
	/// <summary>
	/// ActionProgramData型のContentTypeReaderです。
	/// </summary>
	public class ActionProgramContentReader : ContentTypeReader<ActionProgramData>
	{
		/// <summary>
		/// ContentReaderを使用してActionProgramDataを読み込み、再構成します。
		/// </summary>
		/// <param name="input">
		/// ContentReader。ActionProgramDataオブジェクトの逆シリアル化に使用します。
		/// </param>
		/// <param name="existingInstance">
		/// 場合によっては、再利用されるオブジェクトです。
		/// 通常のコンテンツ読み込みでは、常にnullが渡されます。
		/// </param>
		protected override ActionProgramData Read(ContentReader input,
			ActionProgramData existingInstance)
		{
			// The as-cast yields null for any other manager type, and the dereference then throws,
			// so this reader works only through a PlugInContentManager.
			ProjectData projectData = (input.ContentManager as PlugInContentManager).ProjectData;
			// ActionProgramDataをインスタンス化し、
			// データを読み込みます
			ActionProgramData actionProgramData = new ActionProgramData();
			
			// 条件
			actionProgramData.ActionProgramBranchConditionDatas = input.ReadObject<ActionProgramBranchConditionData[]>();
			
			// アニメーション
			actionProgramData.AnimeActionName = input.ReadString();
			actionProgramData.AnimeStatusName = input.ReadString();

			// 移動
			actionProgramData.MoveDir = input.ReadObject<DirType>();
			// Five booleans come next, followed by two floats for move and jump speed, with no
			// flag guarding them.
			actionProgramData.Jump = input.ReadBoolean();
			actionProgramData.ToPlayer = input.ReadBoolean();
			actionProgramData.Freeway = input.ReadBoolean();
			actionProgramData.TouchLockOn = input.ReadBoolean();
			actionProgramData.FixedDir = input.ReadBoolean();
			actionProgramData.MoveSpeed = input.ReadSingle();
			actionProgramData.JumpSpeed = input.ReadSingle();
			
			// メモリの変更
			actionProgramData.ChangeMemory = input.ReadBoolean();
			// The memory name, its resolved item and the change type follow in the stream only
			// when this flag is true.
			if(actionProgramData.ChangeMemory)
			{
				actionProgramData.ChangeMemoryName = input.ReadString();
				actionProgramData.ChangeMemoryItem = projectData.MaterialData.GetMemoryItem(actionProgramData.ChangeMemoryName);
				actionProgramData.ChangeType = input.ReadObject<MemoryChangeType>();
				// Set and Add carry one float, while Copy carries the name of a source memory
				// instead. Any other change type reads nothing more, so the next value read is the
				// ShowMessage flag.
				switch(actionProgramData.ChangeType)
				{
					case MemoryChangeType.Set :
					case MemoryChangeType.Add :
						actionProgramData.ChangeMemoryValue = input.ReadSingle();
					break;
					case MemoryChangeType.Copy :
						actionProgramData.CopyMemoryName = input.ReadString();
						actionProgramData.CopyMemoryItem = projectData.MaterialData.GetMemoryItem(actionProgramData.CopyMemoryName);
					break;
				}
			}
			
			// メッセージ表示
			actionProgramData.ShowMessage = input.ReadBoolean();
			if(actionProgramData.ShowMessage)
			{
				actionProgramData.MessageWindowName = input.ReadString();
				// Names are resolved as soon as they are read, so the window part and text item
				// must already exist in the loaded menu and material data.
				actionProgramData.MessageWindowParts = projectData.MenuData.GetPartsData(actionProgramData.MessageWindowName);
				actionProgramData.MessageTextName = input.ReadString();
				actionProgramData.MessageTextItem = projectData.MaterialData.GetTextItem(actionProgramData.MessageTextName);
				actionProgramData.MessageOffset = input.ReadVector2();
				actionProgramData.MessageSize = input.ReadVector2();
			}
			
			// 破壊
			actionProgramData.Destroy = input.ReadBoolean();

			// 攻撃
			actionProgramData.Attack = input.ReadBoolean();
			// AttackIndex is stored as a single byte, so its value lies between 0 and 255.
			if(actionProgramData.Attack)
				actionProgramData.AttackIndex = input.ReadByte();

			// アイテムの取得
			actionProgramData.TransferItem = input.ReadBoolean();
			if(actionProgramData.TransferItem)
			{
				actionProgramData.TransferItemName = input.ReadString();
				actionProgramData.TransferItemData = projectData.MenuData.GetItemData(actionProgramData.TransferItemName);
			}

			// スイッチの変更
			actionProgramData.ChangeSwitch = input.ReadBoolean();
			if(actionProgramData.ChangeSwitch)
			{
				// Here the on/off value comes before the switch name, unlike the other groups,
				// where the name comes first.
				actionProgramData.ChangeSwitchOn = input.ReadBoolean();
				actionProgramData.ChangeSwitchName = input.ReadString();
				actionProgramData.ChangeSwitchItem = projectData.MaterialData.GetSwitchItem(actionProgramData.ChangeSwitchName);
			}
			
			// SEの再生
			actionProgramData.PlaySE = input.ReadBoolean();
			if(actionProgramData.PlaySE)
			{
				actionProgramData.PlaySEName = input.ReadString();
				actionProgramData.PlaySEItem = projectData.MaterialData.GetSEItem(actionProgramData.PlaySEName);
			}

			// BGMの変更
			actionProgramData.ChangeBGM = input.ReadBoolean();
			if(actionProgramData.ChangeBGM)
			{
				actionProgramData.ChangeBGMName = input.ReadString();
				actionProgramData.ChangeBGMItem = projectData.MaterialData.GetBGMItem(actionProgramData.ChangeBGMName);
			}
			
			// ActionProgramDataを返します
			return actionProgramData;
		}
	}
}
