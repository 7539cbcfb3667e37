/*
 * Keeps a static flag for whether the purchase screen is showing, and sets audio volume.
 * CheckSomeSwitches copies the EWTONPURCHASESCREEN switch from the engine's material data into
 * IsOnPurchaseScreen, which the joypad helper's buy check reads each frame. AdjustVolume sets the
 * Music and Default categories to one fixed level.
 */
using System;

using ACTKoolData;
using ACTKoolData.Material;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace ACPlayer
{
	public static class EWTACPlayerHelpers
	{
    /// <summary>
    /// Stays false until the switch is found; if the switch later goes missing, the last value is
    /// kept.
    /// </summary>
    public static bool IsOnPurchaseScreen;

    static EWTACPlayerHelpers()
    {
      EWTACPlayerHelpers.IsOnPurchaseScreen = false;
    }

    public static void AdjustVolume(AudioEngine aEngine)
    {
      if (aEngine == null)
      {
        return;
      }
      float vol = 0.45f;
      // Both categories are fetched before either is set, so a failed lookup leaves both volumes
      // unchanged; any exception is swallowed.
      try
      {
        AudioCategory cat_music = aEngine.GetCategory("Music");
        AudioCategory cat_default = aEngine.GetCategory("Default");
        cat_music.SetVolume(vol);
        cat_default.SetVolume(vol);
      }
      catch (Exception)
      {
      }
    }

    public static void CheckSomeSwitches(ACPlayerEngine acPlayerEngine)
    {
      if (acPlayerEngine == null)
      {
        return;
      }
      ProjectData projectData = acPlayerEngine.ProjectData;
      if (projectData == null)
      {
        return;
      }
      MaterialData materialData = projectData.MaterialData;
      if (materialData == null)
      {
        return;
      }
      SwitchItem switchItem_PurchaseScreen = projectData.MaterialData.GetSwitchItem("EWTONPURCHASESCREEN");
      if (switchItem_PurchaseScreen != null)
      {
        EWTACPlayerHelpers.IsOnPurchaseScreen = switchItem_PurchaseScreen.On;
        bool isOnPurchaseScreen = switchItem_PurchaseScreen.On;
      }
    }
	}
}
