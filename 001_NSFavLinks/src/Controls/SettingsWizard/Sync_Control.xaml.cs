/*
 * Settings wizard page for turning sync on or off and entering its login. On load it adds a
 * clickable "Register" message and sets the login grid's visibility from the shared settings:
 * shown when sync is on but no encrypted login (o_User_GUID) is stored yet, hidden otherwise. Test
 * Connection encrypts the typed name and password and asks SyncManager to test them. On "SUCCESS"
 * it stores them in the loaded settings and hides the login grid one second later through a timer.
 * GetForSave writes the sync flag and login into the settings passed by reference, and may untick
 * the checkbox itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using NS_FavLinks;

namespace NS_FavLinks.Controls.SettingsWizard
{
    /// <summary>
    /// Interaction logic for Sync_Control.xaml
    /// </summary>
    public partial class Sync_Control : UserControl
    {
        public FavLinks_DAL.c_UserSettings o_currUserSetting = new FavLinks_DAL.c_UserSettings();
        /// <summary>
        /// Created empty here and replaced after every successful connection test; its Tick hides
        /// the login grid once and then disables the timer.
        /// </summary>
        private System.Windows.Forms.Timer _syncSettings_Timer = new System.Windows.Forms.Timer();

        #region Constructor
        public Sync_Control()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Settings are read at load time, so the flag and stored login reflect Model_Global as
            // it stood when the page was shown.
            o_currUserSetting = Model_Global.o_currUserSetting;

            // Register CONTENT
            try
            {
                // A failure while building the register message is only logged, so the sync
                // section below is still set up.
                CustomMessage_Control l_register = new CustomMessage_Control();
                l_register.Name = "checkUpdates";
                l_register.o_Message = "Register";
                l_register.o_ImageSrc = "imgs\\CheckUpdates.png";
                l_register.HorizontalAlignment = HorizontalAlignment.Left;
                l_register.Margin = new Thickness(0, 0, 0, 0);
                l_register.MessageClick += new CustomMessage_Control.CustomMessageControlHandler(o_register_MessageClick);
                RegisterContentHolder.Children.Add(l_register);
            }
            catch (Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("Settings:Sync_Control", ex.Message.ToString(), "");
            }


            // Sync Setting
            if (o_currUserSetting.o_SyncEnabled == "1")
            {
                isSyncEnabled.IsChecked = true;

                // First time setup shows the username and password login fields
                if (o_currUserSetting.o_User_GUID == "")
                {
                    SyncEnabled();
                }
                else
                {
                    SyncWorking();
                }
            }
            else
            {
                isSyncEnabled.IsChecked = false;
                SyncDisabled();
            }

        }
        #endregion


        #region ExternalMethods

        /// <summary>
        /// Empty: this page reads its state in UserControl_Loaded instead.
        /// </summary>
        public void SetupControl()
        {
        }

        /// <summary>
        /// Opens the registration web page in the default browser, logging any failure, and then
        /// always switches to the small window layout.
        /// </summary>
        private void o_register_MessageClick(object sender)
        {
            try
            {
                System.Diagnostics.Process.Start("http://product-site.example/");
            }
            catch (Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("Open Link", ex.Message.ToString(), "");
            }

            application_run_sequence.window_size_management.OpenWindowSmallScreen();

        }

        private void SyncEnabled()
        {
            LoginGrid.Visibility = Visibility.Visible; 
        }
        private void SyncDisabled()
        {
            LoginGrid.Visibility = Visibility.Hidden;
        }
        private void SyncWorking()
        {
            LoginGrid.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Besides filling p_settingsFotSave, this hides the login grid whenever sync is ticked and
        /// may untick the checkbox; the returned string is always empty.
        /// </summary>
        public string GetForSave(ref FavLinks_DAL.c_UserSettings p_settingsFotSave)
        {
            string l_return = "";
            if ((bool)isSyncEnabled.IsChecked)
            {
                // All should be set
                // Encrypt and plce into settings
                p_settingsFotSave.o_SyncEnabled = "1";

                // Before we enable lets check if email fiels are empty
                string l_str_email = this.txt_user_Name.Text;
                string l_str_pass = this.txt_user_Pass.Password;
                // Both fields must be filled for a new encrypted login to be stored. Otherwise
                // o_User_GUID is left as it was, and sync stays on only if it holds a login.
                if (l_str_email != "" && l_str_pass != "")
                {
                    string l_syncInfo_Encrypted = "";
                    l_syncInfo_Encrypted = FavLinks_DAL.EncryptionManager.EncryptString(l_str_email, l_str_pass);

                    // User Guid Encrypted
                    p_settingsFotSave.o_User_GUID = l_syncInfo_Encrypted;

                    // Move this one to th esyncing
                    LoginGrid.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Not everything is entered, so with no stored login leave it disabled
                    if (p_settingsFotSave.o_User_GUID == "")
                    {
                        p_settingsFotSave.o_SyncEnabled = "0";
                        isSyncEnabled.IsChecked = false;
                    }

                    // Move this one to th esyncing
                    LoginGrid.Visibility = Visibility.Hidden;
                }

            }
            else
            {
                // Set settings to disable
                p_settingsFotSave.o_SyncEnabled = "0";
                // Turning sync off also drops the stored login, so enabling it again needs the
                // name and password to be entered again.
                p_settingsFotSave.o_User_GUID = "";
            }

            return l_return;
        }

        #endregion

        #region Control Events
        /// <summary>
        /// Only toggles the login grid; nothing is written to the settings until GetForSave runs.
        /// </summary>
        private void isSyncEnabled_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)isSyncEnabled.IsChecked)
            {
                SyncEnabled();
            }
            else
            {
                SyncDisabled();
            }
        }

        /// <summary>
        /// Runs on press, before the release handler performs the network test, so the cleared
        /// message and the "Connecting" caption are set first.
        /// </summary>
        private void TestConnection_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MessTxt.Content = "";
            TestConnection.Content = "Connecting";

            // Left unhandled so that the press still reaches the button itself.
            e.Handled = false;
        }
        /// <summary>
        /// The test runs on the UI thread, so the window does not respond until SyncManager
        /// returns. Only a WebException is caught and logged; the finally block re-enables the
        /// button whatever happens.
        /// </summary>
        private void TestConnection_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                string l_str_email = this.txt_user_Name.Text;
                string l_str_pass = this.txt_user_Pass.Password;

                string l_syncInfo_Encrypted = "";
                l_syncInfo_Encrypted = FavLinks_DAL.EncryptionManager.EncryptString(l_str_email, l_str_pass);

                FavLinks_DAL.SyncManager syncmang = new FavLinks_DAL.SyncManager();
                string l_result = syncmang.TestConnection(l_syncInfo_Encrypted);

                MessTxt.Content = l_result;

                // Any other reply is only shown in MessTxt, and no settings change.
                if (l_result == "SUCCESS")
                {
                    // First lets save settings
                    o_currUserSetting.o_SyncEnabled = "1";
                    o_currUserSetting.o_User_GUID = l_syncInfo_Encrypted;

                    // Start timed process; a timer left from an earlier test is released first
                    _syncSettings_Timer.Dispose();
                    _syncSettings_Timer = new System.Windows.Forms.Timer();
                    // One second after success, the Tick handler hides the login grid and turns
                    // this timer off.
                    _syncSettings_Timer.Interval = 1000;
                    _syncSettings_Timer.Enabled = true;
                    _syncSettings_Timer.Tick += new System.EventHandler(this._syncSettings_Timer_Tick);
                }

                TestConnection.IsEnabled = true;
                TestConnection.Content = "Test Connection";
            }
            catch (System.Net.WebException webpageexception)
            {
                FavLinks_DAL.ErrorWriter.WriteError("TestConnection_Click", webpageexception.Message.ToString(), "");
            }
            finally
            {
                TestConnection.IsEnabled = true;

            }

        }
        #endregion



        #region TestConnectionMethods
        /// <summary>
        /// Disabling the timer on its first tick makes it a one-shot delay.
        /// </summary>
        private void _syncSettings_Timer_Tick(object sender, EventArgs e)
        {
            SyncWorking();
            _syncSettings_Timer.Enabled = false;

        }
        #endregion

    }
}
