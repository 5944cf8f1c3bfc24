using System;
using System.Windows;
using System.Windows.Input;
using FavLinks_DAL;
using NS_FavLinks.application_run_sequence;

namespace NS_FavLinks
{
    /// <summary>
    /// The one window: a small logo, or at full size the slides, the settings or the Add New Slide
    /// panel.
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// "NORMAL" while only the logo shows, "MAXIMIZED" at full size.
        /// </summary>
        public string WINDOW_STATE = "NORMAL";
        /// <summary>
        /// Where the logo stood: Top in X and Left in Y.
        /// </summary>
        public Point o_appPosition = new Point(0, 0);
        public bool isAddNewActive = false;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                check_if_application_run.Setup(this, Application.Current);
                check_if_folders_exist.Setup();
                get_current_user_settings.Setup();
                install_system_wide_keyboard_hook.Setup();
                window_size_management.Setup();
                check_if_application_update_available.Setup();
                Model_Global.ApplyUserSettings();

                o_SlidesView.CURR_PAGE = 1;
                o_SlidesView.ShowContent();
                o_SlidesView.Initialize_SlideView();

                window_size_management.OpenWindowSmallScreen_AFTER_EFFECT();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("MainWindow:Window_Loaded", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Hides every view in MainContentHolder.
        /// </summary>
        public void Clean_All_WindowContent()
        {
            o_SlidesView.HideContent();
            o_SettingsView.HideContent();
            o_AddNewSlide.HideContent();
        }

        /// <summary>
        /// A click on the logo captures the screen and opens it in the Add New Slide panel.
        /// </summary>
        private void MainLogoHolder_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Common.Capture_Screen();
                Clean_All_WindowContent();
                o_AddNewSlide.Setup_AddLink();
                o_AddNewSlide.ShowContent();
                window_size_management.OpenWindowFullScreen();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("MainWindow:MainLogoHolder_MouseLeftButtonUp", ex.Message.ToString(), "");
            }
        }
    }
}
