/*
 * Copies the installer's EXCSUB parameter into the user settings: it loads the settings with
 * GetUserSettings, overwrites only o_SubmitExceptions, and writes the whole object back with
 * SaveUserSettings.
 */
using System;
using System.Configuration.Install;
using Microsoft.Win32;
using System.Data.SqlServerCe;

using FavLinks_DAL;

namespace Fav_Links_onSetupMaint.application_run_sequence
{
    public class Setup_ErrorsSubmitting
    {
        public Setup_ErrorsSubmitting()
        {
        }

        public static void Setup(Installer p_installer)
        {
            // Any exception from loading, changing or saving the settings is caught and dropped,
            // so Install still goes on to the next setup step.
            try
            {
                FavLinks_DAL.c_UserSettings v_users = new FavLinks_DAL.c_UserSettings();
                FavLinks_DAL.UserSettings_Manager v_userMgt = new FavLinks_DAL.UserSettings_Manager();

                // The object created just above is replaced here by the loaded settings.
                v_users = v_userMgt.GetUserSettings();

                string v_param = p_installer.Context.Parameters["EXCSUB"];
                // If EXCSUB is missing or empty, "0" is stored. For example, a run with no EXCSUB
                // argument saves o_SubmitExceptions as "0".
                if (string.IsNullOrEmpty(v_param))
                {
                    v_param = "0";
                }

                v_users.o_SubmitExceptions = v_param; 
                v_userMgt.SaveUserSettings(v_users);

            }
            catch (Exception setupError)
            { }

        }

    }
}
