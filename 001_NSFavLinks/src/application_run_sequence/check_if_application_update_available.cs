/*
 * Checks in the background whether a newer application version is available. Setup starts a worker
 * thread that sends the version string to a web page. When the reply is exactly "TRUE NEW
 * VERSION", the thread sets isNewVersionAvailable in the shared runtime settings. A UI timer polls
 * every two seconds; once the thread has finished, the timer stops and disposes itself and shows
 * the settings view's SystemUpdate element if the flag is set.
 */
using System;
using System.Net;
using System.Threading;

using FavLinks_DAL;
using NS_FavLinks;
namespace NS_FavLinks.application_run_sequence
{
    public class check_if_application_update_available
    {
        private static System.Windows.Forms.Timer _thread_Timer;
        private static Thread check_thread;

        public check_if_application_update_available()
        {
        }

        public static void Setup()
        {
            string l_app_version = "";
            int l_app_major_version = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major;
            // Major and minor are joined with no separator; for example, version 1.5 gives "15".
            l_app_version = l_app_major_version.ToString() + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor.ToString();

            // 1 get last app version
            check_thread =
                new Thread(new ParameterizedThreadStart(GetLastestAppVersion));

            check_thread.Start(l_app_version);

            _thread_Timer = new System.Windows.Forms.Timer();
            _thread_Timer.Interval = 2000;
            _thread_Timer.Enabled = true;
            _thread_Timer.Tick += new System.EventHandler(_thread_Timer_Tick);
        }

        public static void GetLastestAppVersion(object p_params)
        {
            try
            {
                // Runs on the worker thread; any failure, including a network error, is logged and
                // leaves the flag unchanged.
                string l_query = "http://product-site.example/Acct/Interface/VersionCheck.aspx?Version=" + System.Web.HttpUtility.UrlEncode(p_params.ToString());

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(l_query);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                System.IO.Stream responseStream = response.GetResponseStream();
                System.IO.StreamReader reader = new System.IO.StreamReader(responseStream);
                string output = reader.ReadToEnd();
                response.Close();

                // Any other reply, including one with extra whitespace, counts as no update.
                if (output == "TRUE NEW VERSION")
                {
                    // Turn on System Update Visibility
                    Model_Global.o_currUserSetting.o_runtimeSettings.isNewVersionAvailable = true;
                }
            }
            catch (Exception err)
            {
                FavLinks_DAL.ErrorWriter.WriteError("check_if_application_update_available:GetLastestAppVersion", err.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Runs on the UI thread, so it may touch the settings view; the worker thread itself never
        /// touches UI elements.
        /// </summary>
        private static void _thread_Timer_Tick(object sender, EventArgs e)
        {
            if (check_thread != null)
            {
                if (check_thread.IsAlive == false)
                {
                    _thread_Timer.Stop();
                    _thread_Timer.Enabled = false;
                    _thread_Timer.Dispose();
                    // Display New version available
                    if (Model_Global.o_currUserSetting.o_runtimeSettings.isNewVersionAvailable == true)
                    {
                        // Display only if windows side is displayed
                        Model_Global.o_MainWindow.o_SettingsView.SystemUpdate.Visibility = System.Windows.Visibility.Visible;
                    }
                }
            }
            else
            {
                // With no thread recorded there is nothing to wait for, so the timer is torn down
                // at once and the flag is read as it stands.
                _thread_Timer.Stop();
                _thread_Timer.Enabled = false;
                _thread_Timer.Dispose();
                // Display New version available
                if (Model_Global.o_currUserSetting.o_runtimeSettings.isNewVersionAvailable == true)
                {
                    // Display only if windows side is displayed
                    Model_Global.o_MainWindow.o_SettingsView.SystemUpdate.Visibility = System.Windows.Visibility.Visible;
                }
            }
        }

    }
}
