using System;
using FavLinks_DAL;
using NS_FavLinks.application_run_sequence;

namespace NS_FavLinks
{
    /// <summary>
    /// What the whole program shares: the current user settings, the main window and the
    /// application, and the size of the full window.
    /// </summary>
    public static class Model_Global
    {
        public static c_UserSettings o_currUserSetting = new c_UserSettings();
        public static MainWindow o_MainWindow;
        public static System.Windows.Application o_Application;

        public static double GetSettingsWindowWidth()
        {
            return Root_Settings.GetSettingsWindowWidth();
        }

        public static double GetSettingsWindowHeight()
        {
            return Root_Settings.GetSettingsWindowHeight();
        }

        /// <summary>
        /// Applies in place what can change without a restart: the window's Topmost and the
        /// hotkey.
        /// </summary>
        public static void ApplyUserSettings()
        {
            try
            {
                o_MainWindow.Topmost = (o_currUserSetting.o_WindowPositionTopMost == "1");
                install_system_wide_keyboard_hook.keysArr = o_currUserSetting.o_KeysCombination.Split('+');
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Model_Global:ApplyUserSettings", ex.Message.ToString(), "");
            }
        }
    }
}
