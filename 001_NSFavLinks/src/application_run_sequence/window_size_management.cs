/*
 * Switches the main window between a full-size view and a 25×25 logo, with a fade in between.
 * OpenWindowFullScreen and OpenWindowSmallScreen set flags and start the fade-out timer. When
 * opacity reaches 0, its tick applies the chosen layout through the matching _AFTER_EFFECT method
 * and starts the fade-in timer, which clears is_EFFECT_IN_PROGRESS once the window is fully
 * opaque. All state is static and shared. Setup must run first, because it creates the timers that
 * carry the Tick handlers.
 */
using System;
using FavLinks_DAL;
using System.Windows;
using System.Windows.Forms; // o_effect_Timer

namespace NS_FavLinks.application_run_sequence
{
    public class window_size_management
    {
        // Attributes
        static Timer o_effect_Timer_OpenWindowFullScreen_BACK = new System.Windows.Forms.Timer();
        /// <summary>
        /// The timers created here have no Tick handler; Setup replaces both with wired instances.
        /// </summary>
        static Timer o_effect_Timer_OpenWindowFullScreen_FORW = new System.Windows.Forms.Timer(); 

        // Switch values
        static bool is_EFFECT_IN_PROGRESS = false;
        /// <summary>
        /// is_EFFECT_IN_PROGRESS blocks a second transition while one is running. Each transition
        /// sets exactly one of the two ACTIVE flags, which tells the fade-out tick which layout to
        /// apply.
        /// </summary>
        static bool is_OpenWindowFullScreen_ACTIVE = false;
        static bool is_OpenWindowSmallScreen_ACTIVE = false;

        // Constructor
        public window_size_management()
        {
        }

        #region ---------------- WINDOW SIZE LOGIC -------------
        public static void Setup()
        {
            // -------------------- Setup the Screens -----------------------
            Model_Global.o_MainWindow.o_SlidesView.Width = Model_Global.GetSettingsWindowWidth();
            Model_Global.o_MainWindow.o_SlidesView.Height = Model_Global.GetSettingsWindowHeight();

            // The paging area gets the width left over after the three buttons and a 90-unit
            // margin. Example: width 800 with three 30-wide buttons gives 800 − 180 = 620.
            Model_Global.o_MainWindow.o_SlidesView.PagingHolder.Width = (int)Model_Global.GetSettingsWindowWidth()
                - (Model_Global.o_MainWindow.o_SlidesView.ExitBtn.Width +
                    Model_Global.o_MainWindow.o_SlidesView.HideBtn.Width +
                    Model_Global.o_MainWindow.o_SlidesView.SettingsBtn.Width + 90);


            // Setup the effect timer
            o_effect_Timer_OpenWindowFullScreen_BACK = new System.Windows.Forms.Timer();
            // An 18 ms interval with 0.2 opacity steps makes each fade take about five or six
            // ticks.
            o_effect_Timer_OpenWindowFullScreen_BACK.Interval = 18;
            o_effect_Timer_OpenWindowFullScreen_BACK.Enabled = false;
            o_effect_Timer_OpenWindowFullScreen_BACK.Tick += new EventHandler(o_effect_Timer_OpenWindowFullScreen_BACK_Tick);

            o_effect_Timer_OpenWindowFullScreen_FORW = new System.Windows.Forms.Timer();
            o_effect_Timer_OpenWindowFullScreen_FORW.Interval = 18;
            o_effect_Timer_OpenWindowFullScreen_FORW.Enabled = false;
            o_effect_Timer_OpenWindowFullScreen_FORW.Tick += new EventHandler(o_effect_Timer_OpenWindowFullScreen_FORW_Tick);
        }

        /// <summary>
        /// Ignored while a transition is running; otherwise it marks full screen as the target and
        /// starts the fade-out.
        /// </summary>
        public static void OpenWindowFullScreen()
        {
            if (is_EFFECT_IN_PROGRESS == false)
            {
                // Adjust switch values
                is_EFFECT_IN_PROGRESS = true;
                is_OpenWindowFullScreen_ACTIVE = true;
                is_OpenWindowSmallScreen_ACTIVE = false; 

                o_effect_Timer_OpenWindowFullScreen_BACK.Enabled = true;
                o_effect_Timer_OpenWindowFullScreen_BACK.Start();
            }
        }
        /// <summary>
        /// Runs while opacity is 0 when reached through the fade. Before resizing, it stores the
        /// current Top and Left as X and Y of o_appPosition, so the small layout later reads Top
        /// from X and Left from Y.
        /// </summary>
        public static void OpenWindowFullScreen_AFTER_EFFECT()
        {
            // Remove App Sign
            Model_Global.o_MainWindow.MainLogoHolder.Visibility = Visibility.Hidden;

            // Initial conditions
            Model_Global.o_MainWindow.o_appPosition = new System.Windows.Point(Model_Global.o_MainWindow.Top, Model_Global.o_MainWindow.Left);

            // Retrun size
            Model_Global.o_MainWindow.Show();
            Model_Global.o_MainWindow.Activate();
            Model_Global.o_MainWindow.Focus();
            Model_Global.o_MainWindow.WINDOW_STATE = "MAXIMIZED";
            // With the setting "0", the window keeps its position but is pushed back inside the
            // work area; with any other value it is pinned to the top-left corner.
            if (Model_Global.o_currUserSetting.o_WindowPositionTopMost == "0")
            {
                double setupTop = 0;
                // Example: with a work-area height of 1040, a window height of 600 and Top 700,
                // the sum 1300 exceeds 1040, so Top becomes 440 and the bottom edge meets the work
                // area's bottom.
                if ((Model_Global.o_MainWindow.Top + Model_Global.GetSettingsWindowHeight()) > SystemParameters.WorkArea.Height)
                {
                    Rect desktopWorkingArea = SystemParameters.WorkArea;
                    setupTop = desktopWorkingArea.Height - Model_Global.GetSettingsWindowHeight();
                }
                else
                {
                    setupTop = Model_Global.o_MainWindow.Top;
                }

                double setupLeft = 0;
                if ((Model_Global.o_MainWindow.Left + Model_Global.GetSettingsWindowWidth()) > SystemParameters.WorkArea.Width)
                {
                    setupLeft = (double)SystemParameters.WorkArea.Width - Model_Global.GetSettingsWindowWidth();
                }
                else
                {
                    setupLeft = Model_Global.o_MainWindow.Left;
                }

                Model_Global.o_MainWindow.Top = setupTop;
                Model_Global.o_MainWindow.Left = setupLeft;
                Model_Global.o_MainWindow.Width = Model_Global.GetSettingsWindowWidth();
                Model_Global.o_MainWindow.Height = Model_Global.GetSettingsWindowHeight();
            }
            else
            {
                Model_Global.o_MainWindow.Top = 0;
                Model_Global.o_MainWindow.Left = 0;
                Model_Global.o_MainWindow.Width = Model_Global.GetSettingsWindowWidth();
                Model_Global.o_MainWindow.Height = Model_Global.GetSettingsWindowHeight();
            }

            Model_Global.o_MainWindow.MainContentHolder.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Applies the full layout at once with no fade, leaving is_EFFECT_IN_PROGRESS and Opacity
        /// as they are.
        /// </summary>
        public static void OpenWindowFullScreen_NoEffect()
        {
            // Adjust switch values
            is_OpenWindowFullScreen_ACTIVE = true;
            is_OpenWindowSmallScreen_ACTIVE = false;
            
            OpenWindowFullScreen_AFTER_EFFECT();
        }
        /// <summary>
        /// Uses the same fade-out timer as the full-screen path; only the flags differ.
        /// </summary>
        public static void OpenWindowSmallScreen()
        {
            if (is_EFFECT_IN_PROGRESS == false)
            {
                // Adjust switch values
                is_EFFECT_IN_PROGRESS = true;
                is_OpenWindowFullScreen_ACTIVE = false;
                is_OpenWindowSmallScreen_ACTIVE = true;

                o_effect_Timer_OpenWindowFullScreen_BACK.Enabled = true;
                o_effect_Timer_OpenWindowFullScreen_BACK.Start();
            }
        }
        /// <summary>
        /// Restores the position saved by the full-screen layout. A saved value of 0 or less falls
        /// back to 5 units inside the work area, so a window saved exactly at the edge reopens
        /// slightly offset.
        /// </summary>
        public static void OpenWindowSmallScreen_AFTER_EFFECT()
        {
            Model_Global.o_MainWindow.MainContentHolder.Visibility = Visibility.Hidden;

            // Retrun size
            if (Model_Global.o_MainWindow.o_appPosition.X > 0)
            {
                Model_Global.o_MainWindow.Top = Model_Global.o_MainWindow.o_appPosition.X;
            }
            else
            {
                Model_Global.o_MainWindow.Top = SystemParameters.WorkArea.Top + 5;
            }

             if (Model_Global.o_MainWindow.o_appPosition.Y > 0)
            {
                Model_Global.o_MainWindow.Left = Model_Global.o_MainWindow.o_appPosition.Y;
            }
            else
            {
                Model_Global.o_MainWindow.Left = SystemParameters.WorkArea.Left + 5;
            }


            Model_Global.o_MainWindow.WINDOW_STATE = "NORMAL";
            // Shrinks the window to 25×25 so that only the logo shows.
            Model_Global.o_MainWindow.Width = 25;
            Model_Global.o_MainWindow.Height = 25;

            Model_Global.o_MainWindow.MainLogoHolder.Visibility = Visibility.Visible;
        }

        // Effect-timer management
        private static void o_effect_Timer_OpenWindowFullScreen_BACK_Tick(object sender, EventArgs e)
        {
            // The layout change runs while opacity is 0, so the resize and move are not seen. The
            // <= test and the clamp absorb any floating-point overshoot.
            Model_Global.o_MainWindow.Opacity = Model_Global.o_MainWindow.Opacity - 0.2;
            if (Model_Global.o_MainWindow.Opacity <= 0)
            {
                Model_Global.o_MainWindow.Opacity = 0;
                o_effect_Timer_OpenWindowFullScreen_BACK.Enabled = false;
                o_effect_Timer_OpenWindowFullScreen_BACK.Stop();

                if (is_OpenWindowFullScreen_ACTIVE)
                {
                    OpenWindowFullScreen_AFTER_EFFECT();
                }
                if (is_OpenWindowSmallScreen_ACTIVE)
                {
                    OpenWindowSmallScreen_AFTER_EFFECT();
                }
                
                // The fade-in starts only after the layout change, so the window reappears already
                // at its new size.
                o_effect_Timer_OpenWindowFullScreen_FORW.Enabled = true;
                o_effect_Timer_OpenWindowFullScreen_FORW.Start();
            }
        }
        private static void o_effect_Timer_OpenWindowFullScreen_FORW_Tick(object sender, EventArgs e)
        {
            Model_Global.o_MainWindow.Opacity = Model_Global.o_MainWindow.Opacity + 0.2;
            // Clearing the progress flag at full opacity, not at the end of the fade-out, keeps
            // new requests blocked until the window is fully visible again.
            if (Model_Global.o_MainWindow.Opacity >= 1)
            {
                Model_Global.o_MainWindow.Opacity = 1;
                o_effect_Timer_OpenWindowFullScreen_FORW.Enabled = false;
                o_effect_Timer_OpenWindowFullScreen_FORW.Stop();

                // Turn off effect switch
                is_EFFECT_IN_PROGRESS = false;
            }
        }
        #endregion


    }
}
