/*
 * Declares what a menu layout element exposes: a parent cursor object, a status type, a read-only
 * cursor position and a status refresh.
 */
using System;
using Microsoft.Xna.Framework;

namespace ACPlayer.Object
{
    public interface IMenuLayoutObject
    {
        CursorLayoutObject ParentCursorObject { get; set; }

        ACTKoolData.Menu.StatusType StatusType { get; set; }

        Vector2 CursorConnectPosition { get; }

        void UpdateStatusData(bool init);
    }
}
