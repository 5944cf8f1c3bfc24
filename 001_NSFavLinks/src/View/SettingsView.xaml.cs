/*
 * Hosts the settings screen: five panes named Step0, Step1, Step3, Step4 and Step5, one shown at a
 * time, picked by image buttons, plus Save and Cancel buttons. On load it sizes the background to
 * the settings window, places the Hot Keys pane and calls SetupControl on every pane. Save asks
 * the panes for their values, writes them through UserSettings_Manager, reads them back and
 * applies them. If the top-most flag changed, it starts a new process of the application and shuts
 * the current one down. Each image button shrinks by 4 pixels while pressed and is restored on
 * mouse up or mouse leave, tracked by one flag per button.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FavLinks_DAL;
using System.Windows.Input;
using System.Diagnostics;

namespace NS_FavLinks.View
{
    /// <summary>
    /// Interaction logic for SettingsView.xaml
    /// </summary>

    public partial class SettingsView : UserControl
    {
        /// <summary>
        /// Holds "VISIBLE" or "HIDDEN" to mirror this view's visibility. Only ShowContent and
        /// HideContent change it.
        /// </summary>
        public string CatWindowState = "HIDDEN";
        /// <summary>
        /// Names the pane last picked. The MouseUp handlers set it, and it starts as "HotKeys" to
        /// match the pane placed in UserControl_Loaded.
        /// </summary>
        public string CURR_CONTROL = "HotKeys";

        public SettingsView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            // Set Wizard To HotKeys
            double m_Left_HotKeys = (Model_Global.GetSettingsWindowWidth() - Step1.Width) / 3;
            double m_Top_HotKeys = (Model_Global.GetSettingsWindowHeight() - Step1.Height) / 3;
            // The pane sits one third of the free space from the left and top, not centred. For
            // example, a 900-wide window and a 600-wide pane give (900 − 600) / 3 = 100. A pane
            // bigger than the window gives a negative margin.
            Step1.Margin = new Thickness(m_Left_HotKeys, m_Top_HotKeys, 0, 0);


            // The background is stretched to the settings window size reported by Model_Global.
            mainBack.Width = Model_Global.GetSettingsWindowWidth();
            mainBack.Height = Model_Global.GetSettingsWindowHeight();

            // All five panes are set up here, Step4 included, although GetAllSettingsForSaving
            // never asks Step4 for values.
            Step0.SetupControl();
            Step1.SetupControl();
            Step3.SetupControl();
            Step4.SetupControl();
            Step5.SetupControl();
        }
      
        /// <summary>
        /// Other window content is cleared first, so only this view is left visible.
        /// </summary>
        public void ShowContent()
        {
            // For Optimization set all Windows Invisible Befora showing This One
            Model_Global.o_MainWindow.Clean_All_WindowContent();

            this.Visibility = Visibility.Visible;
            CatWindowState = "VISIBLE";
        }

        /// <summary>
        /// Hidden keeps the view's layout space, unlike Collapsed; only visibility and the state
        /// string change.
        /// </summary>
        public void HideContent()
        {
            this.Visibility = Visibility.Hidden;
            CatWindowState = "HIDDEN";
        }

        /// <summary>
        /// Reads nothing from the panes and writes nothing. The panes keep what the user changed
        /// until their SetupControl runs again.
        /// </summary>
        private void CancelBTN_Click(object sender, RoutedEventArgs e)
        {
            Model_Global.o_MainWindow.o_SlidesView.ShowContent();
            this.HideContent();
        }

        private void SaveBTN_Click(object sender, EventArgs e)
        {
            try
            {
                // Taken before the panes write into the settings, so the comparison below still
                // sees the value in force before this save.
                String currPosTopMost = Model_Global.o_currUserSetting.o_WindowPositionTopMost;
                bool isOk = true;

                isOk = GetAllSettingsForSaving();

               
                // False means a pane reported an error or the settings could not be saved. The
                // screen stays open.
                if (isOk == true)
                {

                    // A change to the top-most flag is applied by restarting. The executable is
                    // started again from this assembly's own path, then shutdown is requested.
                    if (currPosTopMost != Model_Global.o_currUserSetting.o_WindowPositionTopMost)
                    {
                        // Restart The Application
                        Process.Start(Application.ResourceAssembly.Location);
                        Application.Current.Shutdown();
                    }

                    // Application.Shutdown returns to this method, so these lines still run in the
                    // instance that is closing.
                    Model_Global.ApplyUserSettings();
                    Model_Global.o_MainWindow.o_SlidesView.ShowContent();
                    this.HideContent();
                }

            }
            catch (Exception ex)
            {
                // Anything thrown by the save, the restart or the apply step is logged. The
                // settings screen stays open.
                ErrorWriter.WriteError("SettingsView:SaveBTN_Click()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Asks the panes in a fixed order: General, Hot Keys, Window Position, Sync. The About
        /// pane is not asked. The first non-empty message stops the save and nothing is written. On
        /// success the settings are written and read back, and the copy read back becomes the
        /// current settings in both Model_Global and Root_Settings. A failed write returns false.
        /// </summary>
        private bool GetAllSettingsForSaving()
        {
            String err = "";

            try
            {
                UserSettings_Manager o_UserSettings_Manager = new UserSettings_Manager();
                c_UserSettings new_UserSetting = new c_UserSettings();
                
                // Panes write onto the current settings, so fields that no pane sets keep their
                // present values.
                new_UserSetting = Model_Global.o_currUserSetting;

                // Each pane gets the object by ref, so a pane could also swap it for another
                // instance before the next pane runs.
                err = Step0.GetForSave(ref new_UserSetting);
                if (err != "")
                {
                    return false;
                }

                err = Step1.GetForSave(ref new_UserSetting);
                // The empty string means success. Panes earlier in the order may already have
                // written their values into the object before a later pane stops the save.
                if (err != "") // Take HotKeys
                {
                    return false;
                }

                err = Step3.GetForSave(ref new_UserSetting);
                if (err != "") // Windows Position
                {
                    return false;
                }

                err = Step5.GetForSave(ref new_UserSetting);
                if (err != "")
                {
                    return false;
                }

                



                //SAVE CHANGED SETTINGS IN DataBase and local variable
                if (o_UserSettings_Manager.SaveUserSettings(new_UserSetting) == false)
                {
                    // The manager reported that writing failed. The read-back below is skipped and
                    // the settings holders keep their previous value.
                    return false;
                }
                Model_Global.o_currUserSetting = o_UserSettings_Manager.GetUserSettings();
                // Both holders are set from the value just read back, so they agree with what was
                // written.
                Root_Settings.o_currUserSetting = Model_Global.o_currUserSetting;
            }
            catch (Exception ex)
            {
                // Any exception from a pane or from the manager counts as a failed save.
                ErrorWriter.WriteError("SettingsView:GetAllSettingsForSaving()", ex.Message.ToString(), "");
                return false;
            }

            return true;
        }

        #region *** Model Board And Buttons

        /// <summary>
        /// Each flag is true from a button's MouseDown until its MouseUp or MouseLeave. This makes
        /// the 4-pixel shrink undone once per press.
        /// </summary>
        private bool isStep0_ON = false;
        private bool isStep1_ON = false;
        private bool isStep3_ON = false;
        private bool isStep4_ON = false;
        private bool isStep5_ON = false;

        /// <summary>
        /// Every MouseUp handler calls this before showing its own pane, so after a click only that
        /// pane is visible.
        /// </summary>
        private void TurnOffAllItems()
        {
            Step0.Visibility = Visibility.Hidden;
            Step1.Visibility = Visibility.Hidden;
            Step3.Visibility = Visibility.Hidden;
            Step4.Visibility = Visibility.Hidden;
            Step5.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Shows the General pane and places it by the same one-third rule as on load. A release
        /// that was not preceded by a press on this button leaves its size alone.
        /// </summary>
        private void Step0_img_btn_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CURR_CONTROL = "General";
                TurnOffAllItems();
                Step0.Visibility = Visibility.Visible;

                // Recomputed on each click, so the pane follows the current settings window size.
                double m_Left = (Model_Global.GetSettingsWindowWidth() - Step0.Width) / 3;
                double m_Top = (Model_Global.GetSettingsWindowHeight() - Step0.Height) / 3;
                Step0.Margin = new Thickness(m_Left, m_Top, 0, 0);

                // Restores the size only if the press began on this button.
                if (isStep0_ON == true)
                {
                    Step0_img_btn.Width = Step0_img_btn.Width + 4;
                    Step0_img_btn.Height = Step0_img_btn.Height + 4;
                    Step0_img_btn.Margin = new System.Windows.Thickness(Step0_img_btn.Margin.Left - 2, Step0_img_btn.Margin.Top - 2,
                                                                                                     Step0_img_btn.Margin.Right, Step0_img_btn.Margin.Bottom);
                    isStep0_ON = false;
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SettingsView:Step0_img_btn_MouseUp()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Width and height drop by 4 and the left and top margins grow by 2, so the image shrinks
        /// around its centre. For example, 64 wide at left 10 becomes 60 wide at left 12, and the
        /// centre stays at 42.
        /// </summary>
        private void Step0_img_btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Step0_img_btn.Width = Step0_img_btn.Width - 4;
            Step0_img_btn.Height = Step0_img_btn.Height - 4;
            Step0_img_btn.Margin = new System.Windows.Thickness(Step0_img_btn.Margin.Left + 2, Step0_img_btn.Margin.Top + 2,
                                                                                              Step0_img_btn.Margin.Right, Step0_img_btn.Margin.Bottom);

            isStep0_ON = true;
        }

        /// <summary>
        /// If the pointer leaves while pressed, the button is restored here, since a release
        /// outside it would not reach its MouseUp.
        /// </summary>
        private void Step0_img_btn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isStep0_ON == true)
            {
                Step0_img_btn.Width = Step0_img_btn.Width + 4;
                Step0_img_btn.Height = Step0_img_btn.Height + 4;
                Step0_img_btn.Margin = new System.Windows.Thickness(Step0_img_btn.Margin.Left - 2, Step0_img_btn.Margin.Top - 2,
                                                                                                 Step0_img_btn.Margin.Right, Step0_img_btn.Margin.Bottom);
                isStep0_ON = false;
            }
        }




        /// <summary>
        /// Shows the Hot Keys pane, with the same placement and press-restore steps as the General
        /// button.
        /// </summary>
        private void Step1_img_btn_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CURR_CONTROL = "HotKeys";
                TurnOffAllItems();
                Step1.Visibility = Visibility.Visible;

                double m_Left = (Model_Global.GetSettingsWindowWidth() - Step1.Width) / 3;
                double m_Top = (Model_Global.GetSettingsWindowHeight() - Step1.Height) / 3;
                Step1.Margin = new Thickness(m_Left, m_Top, 0, 0);

                if (isStep1_ON == true)
                {
                    Step1_img_btn.Width = Step1_img_btn.Width + 4;
                    Step1_img_btn.Height = Step1_img_btn.Height + 4;
                    Step1_img_btn.Margin = new System.Windows.Thickness(Step1_img_btn.Margin.Left - 2, Step1_img_btn.Margin.Top - 2,
                                                                                                     Step1_img_btn.Margin.Right, Step1_img_btn.Margin.Bottom);
                    isStep1_ON = false;
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SettingsView:Step1_img_btn_MouseUp()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Same 4-pixel press shrink as the General button, for the Hot Keys button.
        /// </summary>
        private void Step1_img_btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Step1_img_btn.Width = Step1_img_btn.Width - 4;
            Step1_img_btn.Height = Step1_img_btn.Height - 4;
            Step1_img_btn.Margin = new System.Windows.Thickness(Step1_img_btn.Margin.Left + 2, Step1_img_btn.Margin.Top + 2,
                                                                                              Step1_img_btn.Margin.Right, Step1_img_btn.Margin.Bottom);

            isStep1_ON = true;
        }

        /// <summary>
        /// Restores the Hot Keys button when the pointer leaves it while pressed.
        /// </summary>
        private void Step1_img_btn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isStep1_ON == true)
            {
                Step1_img_btn.Width = Step1_img_btn.Width + 4;
                Step1_img_btn.Height = Step1_img_btn.Height + 4;
                Step1_img_btn.Margin = new System.Windows.Thickness(Step1_img_btn.Margin.Left - 2, Step1_img_btn.Margin.Top - 2,
                                                                                                 Step1_img_btn.Margin.Right, Step1_img_btn.Margin.Bottom);
                isStep1_ON = false;
            }
        }


        /// <summary>
        /// Shows the Window Position pane, with the same placement and press-restore steps.
        /// </summary>
        private void Step3_img_btn_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CURR_CONTROL = "WindowPosition";
                TurnOffAllItems();
                Step3.Visibility = Visibility.Visible;

                double m_Left = (Model_Global.GetSettingsWindowWidth() - Step3.Width) / 3;
                double m_Top = (Model_Global.GetSettingsWindowHeight() - Step3.Height) / 3;
                Step3.Margin = new Thickness(m_Left, m_Top, 0, 0);

                if (isStep3_ON == true)
                {
                    Step3_img_btn.Width = Step3_img_btn.Width + 4;
                    Step3_img_btn.Height = Step3_img_btn.Height + 4;
                    Step3_img_btn.Margin = new System.Windows.Thickness(Step3_img_btn.Margin.Left - 2, Step3_img_btn.Margin.Top - 2,
                                                                                                     Step3_img_btn.Margin.Right, Step3_img_btn.Margin.Bottom);
                    isStep3_ON = false;
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SettingsView:Step3_img_btn_MouseUp()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Press shrink for the Window Position button; Step3_img_btn_MouseUp or
        /// Step3_img_btn_MouseLeave undoes it.
        /// </summary>
        private void Step3_img_btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Step3_img_btn.Width = Step3_img_btn.Width - 4;
            Step3_img_btn.Height = Step3_img_btn.Height - 4;
            Step3_img_btn.Margin = new System.Windows.Thickness(Step3_img_btn.Margin.Left + 2, Step3_img_btn.Margin.Top + 2,
                                                                                              Step3_img_btn.Margin.Right, Step3_img_btn.Margin.Bottom);

            isStep3_ON = true;
        }

        /// <summary>
        /// Restores the Window Position button if the pointer leaves while pressed.
        /// </summary>
        private void Step3_img_btn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isStep3_ON == true)
            {
                Step3_img_btn.Width = Step3_img_btn.Width + 4;
                Step3_img_btn.Height = Step3_img_btn.Height + 4;
                Step3_img_btn.Margin = new System.Windows.Thickness(Step3_img_btn.Margin.Left - 2, Step3_img_btn.Margin.Top - 2,
                                                                                                 Step3_img_btn.Margin.Right, Step3_img_btn.Margin.Bottom);
                isStep3_ON = false;
            }
        }


        /// <summary>
        /// Shows Step4 and sets CURR_CONTROL to "FavLinks"; values on this pane are not collected
        /// by Save.
        /// </summary>
        private void Step4_img_btn_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CURR_CONTROL = "FavLinks";
                TurnOffAllItems();
                Step4.Visibility = Visibility.Visible;

                double m_Left = (Model_Global.GetSettingsWindowWidth() - Step4.Width) / 3;
                double m_Top = (Model_Global.GetSettingsWindowHeight() - Step4.Height) / 3;
                Step4.Margin = new Thickness(m_Left, m_Top, 0, 0);

                if (isStep4_ON == true)
                {
                    Step4_img_btn.Width = Step4_img_btn.Width + 4;
                    Step4_img_btn.Height = Step4_img_btn.Height + 4;
                    Step4_img_btn.Margin = new System.Windows.Thickness(Step4_img_btn.Margin.Left - 2, Step4_img_btn.Margin.Top - 2,
                                                                                                     Step4_img_btn.Margin.Right, Step4_img_btn.Margin.Bottom);
                    isStep4_ON = false;
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SettingsView:Step4_img_btn_MouseUp()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Press shrink for the Step4 button, tracked by isStep4_ON.
        /// </summary>
        private void Step4_img_btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Step4_img_btn.Width = Step4_img_btn.Width - 4;
            Step4_img_btn.Height = Step4_img_btn.Height - 4;
            Step4_img_btn.Margin = new System.Windows.Thickness(Step4_img_btn.Margin.Left + 2, Step4_img_btn.Margin.Top + 2,
                                                                                              Step4_img_btn.Margin.Right, Step4_img_btn.Margin.Bottom);

            isStep4_ON = true;
        }

        /// <summary>
        /// Restores the Step4 button if the pointer leaves while pressed.
        /// </summary>
        private void Step4_img_btn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isStep4_ON == true)
            {
                Step4_img_btn.Width = Step4_img_btn.Width + 4;
                Step4_img_btn.Height = Step4_img_btn.Height + 4;
                Step4_img_btn.Margin = new System.Windows.Thickness(Step4_img_btn.Margin.Left - 2, Step4_img_btn.Margin.Top - 2,
                                                                                                 Step4_img_btn.Margin.Right, Step4_img_btn.Margin.Bottom);
                isStep4_ON = false;
            }
        }

        /// <summary>
        /// Shows the Sync pane, with the same placement and press-restore steps as the other
        /// buttons.
        /// </summary>
        private void Step5_img_btn_MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                CURR_CONTROL = "Sync";
                TurnOffAllItems();
                Step5.Visibility = Visibility.Visible;

                double m_Left = (Model_Global.GetSettingsWindowWidth() - Step5.Width) / 3;
                double m_Top = (Model_Global.GetSettingsWindowHeight() - Step5.Height) / 3;
                Step5.Margin = new Thickness(m_Left, m_Top, 0, 0);

                if (isStep5_ON == true)
                {
                    Step5_img_btn.Width = Step5_img_btn.Width + 4;
                    Step5_img_btn.Height = Step5_img_btn.Height + 4;
                    Step5_img_btn.Margin = new System.Windows.Thickness(Step5_img_btn.Margin.Left - 2, Step5_img_btn.Margin.Top - 2,
                                                                                                     Step5_img_btn.Margin.Right, Step5_img_btn.Margin.Bottom);
                    isStep5_ON = false;
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SettingsView:Step5_img_btn_MouseUp()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Press shrink for the Sync button, tracked by isStep5_ON.
        /// </summary>
        private void Step5_img_btn_MouseDown(object sender, MouseButtonEventArgs e)
        {
            Step5_img_btn.Width = Step5_img_btn.Width - 4;
            Step5_img_btn.Height = Step5_img_btn.Height - 4;
            Step5_img_btn.Margin = new System.Windows.Thickness(Step5_img_btn.Margin.Left + 2, Step5_img_btn.Margin.Top + 2,
                                                                                              Step5_img_btn.Margin.Right, Step5_img_btn.Margin.Bottom);

            isStep5_ON = true;
        }

        /// <summary>
        /// Restores the Sync button if the pointer leaves while pressed.
        /// </summary>
        private void Step5_img_btn_MouseLeave(object sender, MouseEventArgs e)
        {
            if (isStep5_ON == true)
            {
                Step5_img_btn.Width = Step5_img_btn.Width + 4;
                Step5_img_btn.Height = Step5_img_btn.Height + 4;
                Step5_img_btn.Margin = new System.Windows.Thickness(Step5_img_btn.Margin.Left - 2, Step5_img_btn.Margin.Top - 2,
                                                                                                 Step5_img_btn.Margin.Right, Step5_img_btn.Margin.Bottom);
                isStep5_ON = false;
            }
        }

        #endregion

        /// <summary>
        /// Calls OpenWindowSmallScreen once, before opening the download page through the system
        /// shell; no second call follows. A failure to start the page is logged.
        /// </summary>
        private void SystemUpdate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
                System.Diagnostics.Process.Start("http://www.product-site.example/BookmarkManager/Download");
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SystemUpdate_NewVersionCheck", ex.Message.ToString(), "");
            }
        }

    }
}
