/*
 * Shows and saves the wizard's auto-start option. When the control loads, SetupControl takes the
 * current settings from Model_Global and ticks the AutoStartUp box only when o_AutoStartUp is "1".
 * GetForSave writes "1" or "0" back into the settings object passed by reference. It then applies
 * the choice straight away to the current user's Windows Run registry key, adding or removing the
 * entry for the executable.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using System.Windows.Shapes;

namespace NS_FavLinks.Controls.SettingsWizard
{
    /// <summary>
    /// Interaction logic for GeneralSettings_Control.xaml
    /// </summary>
    public partial class GeneralSettings_Control : UserControl
    {
        /// <summary>
        /// Holds a fresh default settings object until SetupControl replaces it with Model_Global's
        /// settings.
        /// </summary>
        public FavLinks_DAL.c_UserSettings o_currUserSetting = new FavLinks_DAL.c_UserSettings();

        public GeneralSettings_Control()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Turn on events AFTER public var initalized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetupControl();
        }
        
        public void SetupControl()
        {
            // Any value other than "1", including an empty one, leaves the box unticked.
            o_currUserSetting = Model_Global.o_currUserSetting;

            if (o_currUserSetting.o_AutoStartUp == "1")
            {
                AutoStartUp.IsChecked = true;
            }
            else
            {
                AutoStartUp.IsChecked = false;
            }
        }

        /// <summary>
        /// Saving also changes the registry as a side effect, not only the settings object; the
        /// returned string is always empty.
        /// </summary>
        public string GetForSave(ref FavLinks_DAL.c_UserSettings p_settingsFotSave)
        {
            string l_return = "";

            string l_AutoStartUp = "";

            if ((bool)AutoStartUp.IsChecked)
            {
                l_AutoStartUp = "1";
            }
            else
            {
                l_AutoStartUp = "0";

            }
            p_settingsFotSave.o_AutoStartUp = l_AutoStartUp;

            ApplyStartUp_Settings(l_AutoStartUp);
            return l_return;
        }
        
        private void ApplyStartUp_Settings(string p_AutoStartUp_str)
        {
            try
            {
                if (p_AutoStartUp_str == "1")
                {
                    // The path is wrapped in double quotes so that a folder name with spaces still
                    // starts as one command; it points at an executable in the same folder as this
                    // assembly.
                    string l_str_DirrectoyLocation = "\"" + System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\screen-shot-me.exe" + "\"";
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    key.SetValue("screen-shot-me", l_str_DirrectoyLocation);
                    key.Close();
                }
                else
                {
                    // A missing value is no error here; others, such as a key that cannot be
                    // opened, are swallowed. The setting is still stored as "0".
                    Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    key.DeleteValue("screen-shot-me", false);
                    key.Close();
                }
            }
            catch (Exception)
            {
            }

        }

    }
}
