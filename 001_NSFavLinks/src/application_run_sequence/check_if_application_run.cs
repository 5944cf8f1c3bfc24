/*
 * Stores the main window and the application in Model_Global for later steps. A failure is written
 * through ErrorWriter and is not thrown.
 */
using System;
using NS_FavLinks;
using FavLinks_DAL;

namespace NS_FavLinks.application_run_sequence
{
    public class check_if_application_run
    {
        public check_if_application_run()
        {
        }

        public static String Setup(MainWindow p_Window, System.Windows.Application p_Application)
        {
            // Never reassigned, so every call returns an empty string.
            String p_currRet = "";
            try
            {
                Model_Global.o_MainWindow = p_Window;
                Model_Global.o_Application = p_Application;
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Common:CheckForAlreadyRunApplication", ex.Message.ToString(), "");
            }
            return p_currRet;
        }
     }//End Class
}
