/*
 * Loads the current user's settings through one shared UserSettings_Manager and stores the same
 * object in Model_Global and in the data access layer's Root_Settings.
 */
using FavLinks_DAL;

namespace NS_FavLinks.application_run_sequence
{
    public class get_current_user_settings
    {
        private static UserSettings_Manager o_settgingsManager = new UserSettings_Manager();
        public get_current_user_settings()
        {
        }

        /// <summary>
        /// Must run before install_system_wide_keyboard_hook.Setup, which reads the key combination
        /// from Model_Global.o_currUserSetting.
        /// </summary>
        public static void Setup()
        {
            // Current User Settings
            Model_Global.o_currUserSetting = o_settgingsManager.GetUserSettings();
            //Initialize DataAccess Layer settings object
            Root_Settings.o_currUserSetting = Model_Global.o_currUserSetting;
        }

     }//End Class
}
