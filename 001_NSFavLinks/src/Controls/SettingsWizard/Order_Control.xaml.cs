/*
 * Maps the wizard's link-order setting to four radio buttons and back. SetupControl runs on load,
 * clears every button and then checks the one whose name matches o_Order in Model_Global's
 * settings. GetForSave reads the buttons and writes the matching name into the settings passed by
 * reference.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace NS_FavLinks.Controls.SettingsWizard
{
    /// <summary>
    /// Interaction logic for Order_Control.xaml
    /// </summary>
    public partial class Order_Control : UserControl
    {
        /// <summary>
        /// Holds a fresh default object until SetupControl replaces it.
        /// </summary>
        public FavLinks_DAL.c_UserSettings o_currUserSetting = new FavLinks_DAL.c_UserSettings();

        public Order_Control()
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
            o_currUserSetting = Model_Global.o_currUserSetting;

            rb_NewToOld.IsChecked = false;
            rb_OldToNew.IsChecked = false;
            rb_TopVisited.IsChecked = false;
            rb_CustomOrder.IsChecked = false;

            // An unknown or empty o_Order matches no case, so all four buttons stay unchecked.
            switch (o_currUserSetting.o_Order)
            {
                case ("NewToOld"):
                    rb_NewToOld.IsChecked = true;
                    break;
                case ("OldToNew"):
                    rb_OldToNew.IsChecked = true;
                    break;
                case ("TopVisited"):
                    rb_TopVisited.IsChecked = true;
                    break;
                case ("CustomOrder"):
                    rb_CustomOrder.IsChecked = true;
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Buttons are tested in a fixed order, and a later checked one overwrites an earlier one;
        /// with none checked, o_Order becomes an empty string. The return value is always empty.
        /// </summary>
        public string GetForSave(ref FavLinks_DAL.c_UserSettings p_settingsFotSave)
        {
            string l_result = "";

            string l_SettingsValue_Str = "";

            if ((bool)rb_NewToOld.IsChecked)
            {
                l_SettingsValue_Str = "NewToOld";
            }
            if ((bool)rb_OldToNew.IsChecked)
            {
                l_SettingsValue_Str = "OldToNew";
            }
            if ((bool)rb_TopVisited.IsChecked)
            {
                l_SettingsValue_Str = "TopVisited";
            }
            if ((bool)rb_CustomOrder.IsChecked)
            {
                l_SettingsValue_Str = "CustomOrder";
            }

            p_settingsFotSave.o_Order = l_SettingsValue_Str;

            return l_result;
        }
    }
}
