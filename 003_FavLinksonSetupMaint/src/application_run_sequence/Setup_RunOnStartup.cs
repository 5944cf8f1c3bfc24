/*
 * Copies the installer's AUTOSTARTUP parameter into the user settings, using the same load, change
 * and save steps on UserSettings_Manager as the EXCSUB step.
 */
using System.Configuration.Install;
using Microsoft.Win32;
using System.Data.SqlServerCe;

using FavLinks_DAL;

namespace Fav_Links_onSetupMaint.application_run_sequence
{
    public class Setup_RunOnStartup
    {
        public Setup_RunOnStartup()
        {
        }

        /// <summary>
        /// Nothing here is wrapped in a try, so an exception from the settings manager leaves this
        /// method and reaches Install.
        /// </summary>
        public static void Setup(Installer p_installer)
        {
            FavLinks_DAL.c_UserSettings v_users = new FavLinks_DAL.c_UserSettings();
            FavLinks_DAL.UserSettings_Manager v_userMgt = new FavLinks_DAL.UserSettings_Manager();

            v_users = v_userMgt.GetUserSettings();

            string v_param = p_installer.Context.Parameters["AUTOSTARTUP"];
            // If AUTOSTARTUP is missing or empty, o_AutoStartUp is saved as "0".
            if (string.IsNullOrEmpty(v_param))
            {
                v_param = "0";
            }

            v_users.o_AutoStartUp = v_param; 
            v_userMgt.SaveUserSettings(v_users);
        }

    }
}
