/*
 * Builds three clickable message tiles in code when the control loads and lines them up side by
 * side in AboutContentHolder. Each tile's click handler opens a web page through the system shell,
 * which normally shows it in the default browser. Each handler calls OpenWindowSmallScreen before
 * launching the page and again afterwards. Any exception is written to ErrorWriter and not shown
 * to the user. SetupControl does nothing, so the tiles depend only on the Loaded event.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using FavLinks_DAL;
using System.Diagnostics;

namespace NS_FavLinks.Controls.SettingsWizard
{
    /// <summary>
    /// Interaction logic for FavLinks_Control.xaml
    /// </summary>
    public partial class FavLinks_Control : UserControl
    {
        public FavLinks_Control()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The tiles are created here rather than in XAML. Each one gets a name, a caption,
                // an image path relative to the working folder, and a click handler.
                CustomMessage_Control o_checkUpdates = new CustomMessage_Control();
                o_checkUpdates.Name = "checkUpdates";
                o_checkUpdates.o_Message = "Check for updates";
                o_checkUpdates.o_ImageSrc = "imgs\\CheckUpdates.png";
                o_checkUpdates.HorizontalAlignment = HorizontalAlignment.Left;
                // With left alignment, only the left margin sets a tile's horizontal place. It
                // steps by 230 per tile: index 0 gives 0, index 1 gives 230 and index 2 gives 2 ×
                // 230 = 460.
                o_checkUpdates.Margin = new Thickness(  (230 * 0)  , 0, 0, 0);
                o_checkUpdates.MessageClick += new Controls.CustomMessage_Control.CustomMessageControlHandler(o_checkUpdates_MessageClick);
                AboutContentHolder.Children.Add(o_checkUpdates);

                CustomMessage_Control o_leaveFeedback = new CustomMessage_Control();
                o_leaveFeedback.Name = "leaveFeedback";
                o_leaveFeedback.o_Message = "Leave Feedback";
                o_leaveFeedback.o_ImageSrc = "imgs\\LeaveFeedback.png";
                o_leaveFeedback.HorizontalAlignment = HorizontalAlignment.Left;
                o_leaveFeedback.Margin = new Thickness(230, 0, 0, 0);
                o_leaveFeedback.MessageClick += new Controls.CustomMessage_Control.CustomMessageControlHandler(o_leaveFeedback_MessageClick);
                AboutContentHolder.Children.Add(o_leaveFeedback);

                CustomMessage_Control o_LikeFavLinks = new CustomMessage_Control();
                o_LikeFavLinks.Name = "LikeFavLinks";
                o_LikeFavLinks.o_Message = "Like Screen-Shot";
                // This tile shows the same image file as the check-for-updates tile.
                o_LikeFavLinks.o_ImageSrc = "imgs\\CheckUpdates.png";
                o_LikeFavLinks.HorizontalAlignment = HorizontalAlignment.Left;
                o_LikeFavLinks.Margin = new Thickness(230 * 2, 0, 0, 0);
                o_LikeFavLinks.MessageClick += new Controls.CustomMessage_Control.CustomMessageControlHandler(o_LikeFavLinks_MessageClick);
                AboutContentHolder.Children.Add(o_LikeFavLinks);
            }
            catch (Exception ex)
            {
                // A failure part way through is logged and swallowed. Tiles already added before
                // it stay in the holder.
                ErrorWriter.WriteError("Settings:FavLinks_Control", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// The body is empty, so calling this has no effect; the tiles are built in
        /// UserControl_Loaded.
        /// </summary>
        public void SetupControl()
        {
        }

        /// <summary>
        /// Runs when the check-for-updates tile raises MessageClick. The address carries a version
        /// query string.
        /// </summary>
        private void o_checkUpdates_MessageClick(object sender)
        {
            try
            {
                NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
                
                System.Diagnostics.Process.Start("http://www.product-site.example/Screenshot/Version_Check?CV=v1.1");
            }
            catch (Exception ex) { ErrorWriter.WriteError("Open Link", ex.Message.ToString(), ""); }


            
            // This runs after the try/catch, so it also runs when starting the page threw.
            NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
        }

        /// <summary>
        /// Same steps as the update handler: resize call, open the feedback page, log on failure,
        /// resize call again.
        /// </summary>
        private void o_leaveFeedback_MessageClick(object sender)
        {
            try
            {
                NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
                System.Diagnostics.Process.Start("http://www.product-site.example/Screenshot/Feedback");
            }
            catch (Exception ex) { ErrorWriter.WriteError("Open Link", ex.Message.ToString(), ""); }



            NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
        }

        /// <summary>
        /// Same steps as the other two handlers, for the third tile's page.
        /// </summary>
        private void o_LikeFavLinks_MessageClick(object sender)
        {
            try
            {
                NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
                System.Diagnostics.Process.Start("http://www.product-site.example/Screenshot/Contacts/Like_Screen_Shot");
            }
            catch (Exception ex) { ErrorWriter.WriteError("Open Link", ex.Message.ToString(), ""); }


            NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
        }
    }
}
