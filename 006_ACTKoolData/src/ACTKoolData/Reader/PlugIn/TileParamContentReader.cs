namespace ACTKoolData.Reader.PlugIn
{
	public class TileParamContentReader : Microsoft.Xna.Framework.Content.ContentTypeReader<ACTKoolData.PlugIn.TileParam>
	{
		protected override ACTKoolData.PlugIn.TileParam Read( Microsoft.Xna.Framework.Content.ContentReader input, ACTKoolData.PlugIn.TileParam existingInstance )
		{
			//コンテントマネージャ取得
			PlugInContentManager pcm = input.ContentManager as PlugInContentManager;

			//プロジェクトデータを取得
			ACTKoolData.Material.MaterialData md = pcm.ProjectData.MaterialData;

			//プラグインデータを取得
			ACTKoolData.PlugIn.PlugInData pid = pcm.PlugInData;

			ACTKoolData.PlugIn.TileParam tileParam = new ACTKoolData.PlugIn.TileParam();

			tileParam.WallStyle = input.ReadObject<ACTKoolData.PlugIn.WallStyle>();

			tileParam.AddHP = input.ReadSingle();

			tileParam.TriggerTouch = input.ReadBoolean();

			tileParam.TriggerSwitchName = input.ReadString();

			tileParam.TriggerSwitchItem = md.GetSwitchItem( tileParam.TriggerSwitchName );

			tileParam.TriggerTime = input.ReadBoolean();

			if ( tileParam.TriggerTime ) tileParam.TriggerChangeTime = input.ReadSingle();

			tileParam.ChangeTilePos = input.ReadObject<Microsoft.Xna.Framework.Point>();

			tileParam.PlaySEName = input.ReadString();

			tileParam.PlaySEItem = md.GetSEItem( tileParam.PlaySEName );

			tileParam.CreateGadgetName = input.ReadString();

			tileParam.CreateGadgetData = pid.GetAnimeGadgetData( tileParam.CreateGadgetName );

			tileParam.ChangeSwitchName = input.ReadString();

			if ( tileParam.ChangeSwitchName != string.Empty )
			{
				tileParam.ChangeSwitchItem = md.GetSwitchItem( tileParam.ChangeSwitchName );

				tileParam.ChangeOn = input.ReadBoolean();
			}

			tileParam.ChangeMemoryName = input.ReadString();

			if ( tileParam.ChangeMemoryName != string.Empty )
			{
				tileParam.ChangeMemoryItem = md.GetMemoryItem( tileParam.ChangeMemoryName );

				tileParam.ChangeMemoryValue = input.ReadSingle();
			}

			tileParam.AddCoin = input.ReadSingle();

			tileParam.AddScore = input.ReadSingle();

			return tileParam;
		}
	}
}
