/*
 * Shows and collects the window "top most" setting as a checkbox. SetupControl reads
 * Model_Global.o_currUserSetting and ticks the box only when o_WindowPositionTopMost is exactly
 * "1". GetForSave writes "1" or "0" into the caller's settings object. It always returns an empty
 * string, so this pane never stops a save.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FavLinks_DAL;

namespace NS_FavLinks.Controls.SettingsWizard
{
    /// <summary>
    /// Interaction logic for WindowPosition_Control.xaml
    /// </summary>
    public partial class WindowPosition_Control : UserControl
    {
        public c_UserSettings o_currUserSetting = new c_UserSettings();

        public WindowPosition_Control()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.SetupControl();
        }

        public void SetupControl()
        {
            o_currUserSetting = Model_Global.o_currUserSetting;

            // Any other stored value, null included, leaves the box unticked.
            if (o_currUserSetting.o_WindowPositionTopMost == "1")
            {
                isTopMost.IsChecked = true;
            }
            else
            {
                isTopMost.IsChecked = false;
            }
        }

        public String GetForSave(ref c_UserSettings p_settingsFotSave)
        {
            String err = "";
            String isTopMost_Str = "";

            // IsChecked is a nullable bool, so an unset (null) state counts as unticked and saves
            // "0".
            if ((isTopMost.IsChecked == true) && (isTopMost.IsChecked != null))
            {
                isTopMost_Str = "1";

            }
            else
            {
                isTopMost_Str = "0";
            }

            p_settingsFotSave.o_WindowPositionTopMost = isTopMost_Str;

            return err;
        }



    }
}
