/*
 * Declares delegate types for pluggable hooks: drawing and updating a plug-in canvas wallpaper,
 * resolving a controller button, and rumbling a pad.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using ACTKoolData;
using ACPlayer.Object;

namespace ACPlayer
{
    public delegate void CustomDrawWallpaper(SpriteBatch sb, PlugInCanvasObject plugInCanvasObject);
    public delegate void CustomUpdateWallpaper(PlugInCanvasObject plugInCanvasObject, TimeSpan elapsedGameTime);
    /// <summary>
    /// Handlers return a bool and also write a button type and a cancelBaseProc flag back through
    /// the ref parameters.
    /// </summary>
    public delegate bool CustomGetControllerButtonType(ControllerType controllerType, ButtonStatusType statusType, ref ButtonType buttonType, ref bool cancelBaseProc);
    public delegate void CustomRumblePad(TimeSpan rumbleRestTime, float rumblePower);
}
