/*
 * Builds a TileParam from compiled content by reading values in a fixed order that must match the
 * writer's. Each name is resolved through the project material data or the plug-in data as soon as
 * it is read. Some values exist only conditionally: TriggerChangeTime only when TriggerTime is
 * true, ChangeOn only after a non-empty switch name, and ChangeMemoryValue only after a non-empty
 * memory name.
 */
namespace ACTKoolData.Reader.PlugIn
{
	public class TileParamContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.TileParam>
	{
		/// <summary>
		/// input.ContentManager must be a PlugInContentManager, because its material data and
		/// plug-in data resolve the names.
		/// </summary>
		protected override ACTKoolData.PlugIn.TileParam Read( Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.TileParam existingInstance )
		{
			//コンテントマネージャ取得
			PlugInContentManager plugInContentManager = input.ContentManager as PlugInContentManager;

			//プロジェクトデータを取得
			ACTKoolData.Material.MaterialData materialData = plugInContentManager.ProjectData.MaterialData;

			//プラグインデータを取得
			ACTKoolData.PlugIn.PlugInData plugInData = plugInContentManager.PlugInData;

			// A new instance is always built, and existingInstance is not used.
			ACTKoolData.PlugIn.TileParam tileParam = new ACTKoolData.PlugIn.TileParam();

			tileParam.WallStyle = input.ReadObject<ACTKoolData.PlugIn.WallStyle>();

			tileParam.AddHP = input.ReadSingle();

			tileParam.TriggerTouch = input.ReadBoolean();

			tileParam.TriggerSwitchName = input.ReadString();

			tileParam.TriggerSwitchItem = materialData.GetSwitchItem( tileParam.TriggerSwitchName );

			tileParam.TriggerTime = input.ReadBoolean();

			// If TriggerTime is false, the next value read is ChangeTilePos and TriggerChangeTime
			// keeps its default.
			if ( tileParam.TriggerTime ) tileParam.TriggerChangeTime = input.ReadSingle();

			tileParam.ChangeTilePos = input.ReadObject<Microsoft.Xna.Framework.Point>();

			tileParam.PlaySEName = input.ReadString();

			tileParam.PlaySEItem = materialData.GetSEItem( tileParam.PlaySEName );

			tileParam.CreateGadgetName = input.ReadString();

			tileParam.CreateGadgetData = plugInData.GetAnimeGadgetData( tileParam.CreateGadgetName );

			tileParam.ChangeSwitchName = input.ReadString();

			if ( tileParam.ChangeSwitchName != string.Empty )
			{
				tileParam.ChangeSwitchItem = materialData.GetSwitchItem( tileParam.ChangeSwitchName );

				tileParam.ChangeOn = input.ReadBoolean();
			}

			tileParam.ChangeMemoryName = input.ReadString();

			if ( tileParam.ChangeMemoryName != string.Empty )
			{
				tileParam.ChangeMemoryItem = materialData.GetMemoryItem( tileParam.ChangeMemoryName );

				tileParam.ChangeMemoryValue = input.ReadSingle();
			}

			tileParam.AddCoin = input.ReadSingle();

			tileParam.AddScore = input.ReadSingle();

			return tileParam;
		}
	}
}
