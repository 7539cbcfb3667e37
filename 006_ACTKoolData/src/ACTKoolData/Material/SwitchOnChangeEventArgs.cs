/*
 * Carries an on/off value fixed at construction and read-only outside the class, plus a publicly
 * settable Cancel flag.
 */
using System;

namespace ACTKoolData.Material
{
    public class SwitchOnChangeEventArgs : EventArgs
    {
        private bool on;
        private bool cancel;

        public bool On { get { return on; } private set { on = value; } }
        public bool Cancel { get { return cancel; } set { cancel = value; } }

        public SwitchOnChangeEventArgs(bool on) { On = on; }
    }
}
