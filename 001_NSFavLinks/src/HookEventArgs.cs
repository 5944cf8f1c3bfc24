/*
 * Carries one keyboard-hook event: the key code cast to the Windows Forms Keys enum, plus the Alt,
 * Control and Shift flags.
 */
using System;
using System.Windows.Forms;
using System.Windows; // system windows variables

namespace NS_FavLinks
{
    public class HookEventArgs : EventArgs
    {
        public Keys Key;
        public Boolean Alt;
        public Boolean Control;
        public Boolean Shift;

        public HookEventArgs(uint keyCode)
        {
            this.Key = (Keys)keyCode;
            // The modifier flags come from Control.ModifierKeys at the moment the args are built,
            // not from the key code passed in.
            this.Alt = ((System.Windows.Forms.Control.ModifierKeys & Keys.Alt) != 0);
            this.Control = ((System.Windows.Forms.Control.ModifierKeys & Keys.Control) != 0);
            this.Shift = ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0);
        }
    }
}
