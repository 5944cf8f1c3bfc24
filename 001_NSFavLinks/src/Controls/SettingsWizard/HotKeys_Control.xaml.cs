/*
 * Settings-wizard page where the user picks a two-letter hotkey combination, stored as text such
 * as "A+B". SetupControl splits the saved o_KeysCombination into the two boxes, and the
 * TextChanged handlers uppercase the input and pass focus back and forth between the boxes.
 * GetForSave validates through CheckUserRequest before writing the joined combination into the
 * settings object passed in.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Effects;
using System.Windows.Threading; // DispatcherTimer


using FavLinks_DAL;

namespace NS_FavLinks.Controls.SettingsWizard
{
    /// <summary>
    /// Interaction logic for HotKeys_Control.xaml
    /// </summary>
    public partial class HotKeys_Control : UserControl
    {
        #region --------------- GLOBAL VARIABLES -----------------
        public c_UserSettings _currUserSetting = new c_UserSettings();
        #endregion


        #region --------------- CONSTRUCTORS -----------------
        public HotKeys_Control()
        {
            InitializeComponent();
        }
        #endregion


        #region --------------- VIEW MANAGEMENT -----------------
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            SetupControl();
        }
        /// <summary>
        /// Both text assignments raise TextChanged, which moves focus and rewrites the message.
        /// That is why focus and the prompt are set last, leaving key1 selected with the prompt
        /// shown. With "A+B", key1 gets A and key2 gets B; with no '+', only key1 is set and key2
        /// keeps whatever it held.
        /// </summary>
        public void SetupControl()
        {
            _currUserSetting = Model_Global.o_currUserSetting;
            string[] spareKeys = _currUserSetting.o_KeysCombination.Split('+');
            if (spareKeys.Length > 0)
            {
                key1.Text = spareKeys[0].ToString();
            }
            if (spareKeys.Length > 1)
            {
                key2.Text = spareKeys[1].ToString();
            }
            key1.SelectAll();
            key1.Focus();
            Keys_MsgBox.Content = "Please enter new key combination....";
        }
        public void ShowContent()
        {
            key1.SelectAll();
            key1.Focus();
        }
        public void HideContent()
        {   
        }
        private void key1_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Assigning the uppercased text raises TextChanged once more only when the case
            // changed, and that nested pass yields the same text, so it ends there.
            key1.Text = key1.Text.ToUpper();
            Keys_MsgBox.Content = "Key " + key1.Text + " already exist in this set. Please choose another key.";
            // Moving focus to key2 after each edit of key1 lets the user type the two keys one
            // after the other.
            key2.SelectAll();
            key2.Focus();
        }
        private void key2_TextChanged(object sender, TextChangedEventArgs e)
        {
            key2.Text = key2.Text.ToUpper();
            key1.SelectAll();
            key1.Focus();
        }
        /// <summary>
        /// Returns an empty string on success and "Error" when validation fails, and
        /// o_KeysCombination is written only on success. Example: key1 "Q" and key2 "W" give "Q+W",
        /// the same '+' format that SetupControl splits.
        /// </summary>
        public string GetForSave(ref c_UserSettings p_settingsFotSave)
        {
            string result = "";
            bool check_UserRequest = true;
            check_UserRequest = CheckUserRequest();
            if (check_UserRequest == true)
            {
                string keyCombination = "";

                if (key1.Text != "")
                {
                    if (keyCombination.Length == 0)
                    {
                        keyCombination += key1.Text;
                    }
                    else
                    {
                        keyCombination += "+" + key1.Text;
                    }
                }
                if (key2.Text != "")
                {
                    if (keyCombination.Length == 0)
                    {
                        keyCombination += key2.Text;
                    }
                    else
                    {
                        keyCombination += "+" + key2.Text;
                    }
                }
                p_settingsFotSave.o_KeysCombination = keyCombination;
            }
            else
            {
                result = "Error";
            }
            return result;
        }

        /// <summary>
        /// Runs its checks in order: both boxes must be non-empty, the first character of each must
        /// be an uppercase A to Z (codes 65 to 90), and the two texts must differ. The first check
        /// that fails sets the message, returns focus to key1 and stops.
        /// </summary>
        private bool CheckUserRequest()
        {
            bool response = true;
            if (key1.Text == "" ||
                key2.Text == "")
            {
                Keys_MsgBox.Content = "Key fields have to be filled out.";
                key1.SelectAll();
                key1.Focus();
                response = false;
                return response;
            }
            int char1 = 0;
            if (key1.Text.Length > 0)
            {
                // Only the first character is tested, so longer text passes this check as long as
                // it starts with a capital letter.
                char1 = key1.Text[0];
            }
            int char2 = 0;
            if (key2.Text.Length > 0)
            {
                char2 = key2.Text[0];
            }
            if (char1 < 65 || char1 > 90 || char1 == 32 ||
                char2 < 65 || char2 > 90)
            {
                Keys_MsgBox.Content = "Both keys have to be letter from A to Z";
                key1.SelectAll();
                key1.Focus();
                response = false;
                return response;
            }
            if (key1.Text == key2.Text)
            {
                Keys_MsgBox.Content = "Key " + key1.Text + " already exist in this set. Please choose another key.";
                key1.SelectAll();
                key1.Focus();
                response = false;
            }
            return response;
        }
        private void key1_GotFocus(object sender, RoutedEventArgs e)
        {
            key1.SelectAll();
            key1.Focus();
        }
        private void key2_GotFocus(object sender, RoutedEventArgs e)
        {
            key2.SelectAll();
            key2.Focus();
        }
        #endregion


    }
}
