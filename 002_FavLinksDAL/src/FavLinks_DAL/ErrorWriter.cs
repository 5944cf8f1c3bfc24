/*
 * Records an error message in two places: when the current user's exception-submission setting is
 * "1", it sends a URL-encoded copy through SyncManager.SubmitException, and then it writes a
 * pipe-joined line of method, message and parameters to the Windows Application event log under
 * the "FavLinks" source.
 */
using System.Web;
using System.Diagnostics;

namespace FavLinks_DAL
{
    public class ErrorWriter
    {
        public ErrorWriter()
        {
        }

        public static void WriteError(string p_metod, string p_exception, string p_params = "")
        {
            // Any failure here, such as lacking the rights to create the event source, is
            // swallowed, so a logging problem does not reach the caller.
            try
            {
                string info = p_metod + " | " + p_exception + " | " + p_params;

                //submit exception to online location
                if (Root_Settings.o_currUserSetting.o_SubmitExceptions == "1")
                {
                    SyncManager sm = new SyncManager();
                    //version of the software + method name + exception msg + new parameters list
                    string exception = "v1.1" + "::" + p_metod + " | " + p_exception + " | " + p_params;
                    sm.SubmitException(System.Web.HttpUtility.UrlEncode(exception));
                }

                // create log in windows events log
                if (!EventLog.SourceExists("FavLinks"))
                {
                    EventLog.CreateEventSource("FavLinks", "Application");
                }
                EventLog evtLog = new EventLog();
                evtLog.Source = "FavLinks";
                evtLog.WriteEntry(info);
                evtLog.Dispose();
            }
            catch 
            {
            }
        }
    }
}
