/*
 * Listens to key events through a KeyboardHook and toggles the main window between normal and
 * full-screen size when both keys of the user's two-key combination are held. Escape in the
 * maximized window returns from settings to the slides, or otherwise shrinks the window. State
 * lives in keysArr and two flags that key-down sets and key-up or a finished action clears. Setup
 * needs the user settings to be loaded first.
 */
using System;
using System.Windows.Forms;

namespace NS_FavLinks.application_run_sequence
{
    /// <summary>
    /// Global two-key shortcut toggles the window between small and full screen; Escape steps from
    /// settings back to the slides or returns to small size.
    /// </summary>
    public class install_system_wide_keyboard_hook
    {
        /// <summary>
        /// Replaced in Setup; handlers are attached only to that later instance.
        /// </summary>
        private static KeyboardHook o_hook = new KeyboardHook();
        /// <summary>
        /// Each part is compared with the upper-cased key name but is not upper-cased itself, so
        /// only an upper-case entry can match.
        /// </summary>
        public static String[] keysArr;
        private static bool isKey1_PRESSED = false;
        private static bool isKey2_PRESSED = false;

        public install_system_wide_keyboard_hook()
        {
        }

        public static void Setup()
        {
            // For example, "A+B" gives ["A","B"], while a value without '+' gives one part, and
            // the toggle then never fires.
            keysArr = Model_Global.o_currUserSetting.o_KeysCombination.Split('+');

            o_hook = new KeyboardHook();
            o_hook.KeyDown += new KeyboardHook.HookEventHandler(OnHookKeyDown);
            o_hook.KeyUp += new KeyboardHook.HookEventHandler(_hook_KeyUp);
        }

        /// <summary>
        /// Exceptions are swallowed, for example when keysArr is still null because Setup has not
        /// run.
        /// </summary>
        private static void OnHookKeyDown(object sender, HookEventArgs e)
        {
            try
            {
                // The toggle branch below runs only when exactly two parts exist.
                if ((keysArr.Length > 0) && (e.Key.ToString().ToUpper() == keysArr[0] )) { isKey1_PRESSED = true; }
                if ((keysArr.Length > 1) && (e.Key.ToString().ToUpper() == keysArr[1] )){ isKey2_PRESSED = true; }

                //----------
                if ((keysArr.Length == 2) &&  isKey1_PRESSED && isKey2_PRESSED) {
                    //------------------
                    if (Model_Global.o_MainWindow.WINDOW_STATE == "NORMAL")
                    {
                        // "NORMAL" goes to full screen; any other state value goes to small size.
                        window_size_management.OpenWindowFullScreen();
                    }
                    else
                    {
                        window_size_management.OpenWindowSmallScreen();
                    }
                    //------------------
                    isKey1_PRESSED = false;
                    // Cleared so that the next toggle needs both keys to be reported down again.
                    isKey2_PRESSED = false;
                }

                if (e.Key == Keys.Escape)
                {
                    if (Model_Global.o_MainWindow.WINDOW_STATE == "MAXIMIZED")
                    {
                        // Marks whether the settings view used this Escape, so the window is not
                        // also shrunk.
                        bool p_ReturnHandled = false;
                        //-------------------------------------------
                        //-- Close Setting Window
                        //-------------------------------------------
                        if (Model_Global.o_MainWindow.o_SettingsView.CatWindowState == "VISIBLE")
                        {
                            // The slides are shown before settings are hidden, so one of the two
                            // views stays visible.
                            Model_Global.o_MainWindow.o_SlidesView.ShowContent();
                            Model_Global.o_MainWindow.o_SettingsView.HideContent();
                            p_ReturnHandled = true;
                        }
                        //-------------------------------------------

                        //---------
                        if(!p_ReturnHandled) { window_size_management.OpenWindowSmallScreen(); }
                    }

                    //------------------
                    isKey1_PRESSED = false;
                    // Escape clears both flags in every window state.
                    isKey2_PRESSED = false;
                }
                //----------
            }
            catch (Exception){ }
        }

        private static void _hook_KeyUp(object sender, HookEventArgs e)
        {
            try
            {
                // Releasing either key cancels its half of the combination.
                if ((keysArr.Length > 0) && (e.Key.ToString().ToUpper() == keysArr[0] )) { isKey1_PRESSED = false; }
                if ((keysArr.Length > 1) && (e.Key.ToString().ToUpper() == keysArr[1] )) { isKey2_PRESSED = false; }
            }
            catch (Exception) { }
        }
    }//End Class
}
