/*
 * Plain data holder for user preferences: the current profile number, several settings kept as
 * strings, a list of c_Browser entries and a c_RuntimeSettings object. The list and that object
 * are created with each instance, so neither is null on a new one.
 */
using System.Collections.Generic;
using System.Web;

namespace FavLinks_DAL
{
    public class c_UserSettings
    {
        public int o_CurrentProfile = 0;
        public string o_KeysCombination = "";
        public string o_CategoriesLayout = "";
        public string o_WindowPositionTopMost = "";
        public string o_User_GUID = "";
        public string o_SyncEnabled = "";
        public string o_Order = "";
        public string o_SubmitExceptions = "";

        public string o_AutoStartUp = "";
        public string o_EnableAnalytics = "";

        public List<c_Browser> o_browsers_arr = new List<c_Browser>();

        public c_RuntimeSettings o_runtimeSettings = new c_RuntimeSettings();
        public string o_PlayBrowserVersion = "";

        public c_UserSettings()
        {
            
        }
    }
}
