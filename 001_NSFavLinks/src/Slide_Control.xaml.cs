/*
 * Shows one saved slide as a draggable thumbnail on the slides page and can enlarge it into a show
 * view or an edit panel with keywords, share link and sync and delete buttons. Load_UserControl
 * places the control at the slide's stored X and Y and starts a short timer; its tick loads the
 * image from the Screen-Shot\slides folder under the user's Personal folder and sizes the
 * thumbnail. The mouse handlers drag the control by changing its Margin; a left click without a
 * drag toggles show mode and a right click opens edit mode. On release, a new position or a page
 * change from dropping at a window edge is written through Slide_Management, and the slides view
 * is rebuilt. Sync and delete run on a background thread that a timer polls until it ends, and
 * most layout and page state is shared through the slides view on Model_Global's main window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Threading;
using ScreenShot_DAL;
using FavLinks_DAL;
using System.IO;
namespace NS_FavLinks
{
    public partial class Slide_Control : UserControl
    {
        /// <summary>
        /// Set on left button down and cleared on button up or mouse leave; MouseMove only drags
        /// while it is true.
        /// </summary>
        private bool isLeftMouseDown = false;
        /// <summary>
        /// Set by any mouse move while the button is held, so the release that ends a drag does not
        /// also toggle show mode.
        /// </summary>
        private bool isMoving = false;
        /// <summary>
        /// Set by a right click and cleared only by the Back button; while true, left clicks
        /// neither toggle show mode nor save the position.
        /// </summary>
        private bool isEditModeOn = false;
        /// <summary>
        /// True while the image is enlarged in show or edit mode; the code that shrinks it back to
        /// thumbnail size only rescales when this is set.
        /// </summary>
        private bool isImageZoomed = false;
        /// <summary>
        /// Polls sync_thread every 120 ms after a sync starts, and restores the Sync button when
        /// the thread ends.
        /// </summary>
        private System.Windows.Forms.Timer _thread_Timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Delays the image load until after Load_UserControl returns.
        /// </summary>
        private System.Windows.Forms.Timer _load_Timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Z-index given to this control on its last press; SetOriginalZindex applies it again.
        /// </summary>
        public int thisZindex = 0;
        /// <summary>
        /// Bitmap width and height as reported by BitmapImage; they stay 0 until the dispatcher
        /// callback in LoadImage runs, and show and edit mode size the image from them.
        /// </summary>
        public double o_initialWidth = 0.0;
        public double o_initialHeight = 0.0;
        /// <summary>
        /// The most recently started sync or delete thread; the poll timer checks whether it is
        /// still alive.
        /// </summary>
        private System.Threading.Thread sync_thread;
        /// <summary>
        /// True while show mode is on; a left click turns it off again.
        /// </summary>
        private bool SHOW_ON = false;
        /// <summary>
        /// Set when a keyword label is marked with " - DELETE?" and cleared when the pointer leaves
        /// any keyword label; keyword_Click only deletes while it is true.
        /// </summary>
        private bool isEdit = false;
        /// <summary>
        /// Pointer position and control margin captured on button down; MouseMove adds the
        /// pointer's movement since then to the captured margin.
        /// </summary>
        private double Control_X;
        private double Control_Y;
        private double Control_Top;
        private double Control_Left;
        /// <summary>
        /// Reads and writes the stored slide records for this control.
        /// </summary>
        public FavLinks_DAL.Slide_Management o_slide_manager = new Slide_Management();
        /// <summary>
        /// The displayed slide record; it must be set before Load_UserControl, and RefreshSlide and
        /// TurnEditMode replace it with a fresh copy from storage.
        /// </summary>
        public c_Slide o_curr_slide = new c_Slide();
        #region Utility Functions
        public Slide_Control()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fills the text boxes and position right away but leaves the image load to the timer
        /// tick, which is also where the control is made visible.
        /// </summary>
        public void Load_UserControl()
        {
            this.Margin = new Thickness(o_curr_slide.o_X, o_curr_slide.o_Y, 0, 0);
            string the_path = "";
            string folder_path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            the_path = folder_path + "\\Screen-Shot\\slides\\";
            this.ShareURL.Text = this.o_curr_slide.o_href;
            this.PathTxt.Text = the_path + this.o_curr_slide.o_img;

            // Next(10, 100) excludes its upper bound, so the delay is 10 to 99 ms.
            Random R1 = new Random();
            int randomNum = R1.Next(10, 100);
            _load_Timer = new System.Windows.Forms.Timer();
            _load_Timer.Interval = randomNum;
            _load_Timer.Enabled = true;
            //Add the tick event handler...
            _load_Timer.Tick += new EventHandler(_load_Timer_Tick);
            _load_Timer.Start();
        }
        public void RefreshSlide()
        {
            // Any change made to o_curr_slide in memory and not yet written is lost here, because
            // the whole record is replaced by the stored one with the same id.
            this.o_curr_slide = this.o_slide_manager.GetSlideByID(this.o_curr_slide.o_id);
            this.ShareURL.Text = o_curr_slide.o_href;
        }
        private void _load_Timer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes the tick load the image once only.
            _load_Timer.Enabled = false;
            _load_Timer.Stop();

            string folder_path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            string the_path = folder_path + "\\Screen-Shot\\slides\\" + this.o_curr_slide.o_img;
            LoadImage(the_path);
            this.Opacity = 1;
            this.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// CacheOption OnLoad reads the whole file at EndInit, so the bitmap does not keep the file
        /// open, and Freeze lets the frozen bitmap be handed to the dispatcher callback. The
        /// callback runs later at DataBind priority, so o_initialWidth and o_initialHeight are set
        /// after this method returns. A load error is logged and an empty Point returned.
        /// </summary>
        private Point LoadImage(string fname)
        {
            ThreadStart LongRunTask = null;

            System.Windows.Media.Imaging.BitmapImage bmi = new BitmapImage();
            try
            {
                bmi.BeginInit();
                bmi.UriSource = new Uri(fname, UriKind.Absolute);
                bmi.CacheOption = BitmapCacheOption.OnLoad;
                bmi.EndInit();
                bmi.Freeze();
                Dispatcher UIThread = this.o_RefImage.Dispatcher;
                UIThread.BeginInvoke(DispatcherPriority.DataBind, LongRunTask = () =>
                {
                    this.o_initialWidth = bmi.Width;
                    this.o_initialHeight = bmi.Height;
                    // Thumbnail width is a fifth of the window width less 80, e.g. a 1080 window
                    // gives 200. Height is the bitmap height scaled by the ratio of the new width
                    // to the bitmap width, so the thumbnail keeps the slide's proportions.
                    double change_val_ = (Model_Global.GetSettingsWindowWidth() - 80) / 5;
                    double factor = bmi.Width;
                    this.o_RefImage.Width = change_val_;
                    this.o_RefImage.Height = (change_val_ / factor) * bmi.Height;
                    this.o_RefImage.Source = bmi;
                    return;
                });
            }
            catch (Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("Slide_Control:LoadImage()", ex.Message.ToString(), fname);
                return new Point();
            }

            // With OnLoad caching the bitmap is decoded at EndInit, so its size is already known
            // here even though the thumbnail is sized later by the callback.
            return new Point(bmi.Width, bmi.Height);
        }
        public void SetOriginalZindex()
        {
            // Restores the z-index recorded on this control's last press.
            System.Windows.Controls.Panel.SetZIndex(this, thisZindex);
        }
        /// <summary>
        /// Starts a drag: records the margin and the pointer position relative to the slides
        /// holder, truncated to whole units, and raises this slide above all others.
        /// </summary>
        private void UserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                isLeftMouseDown = true;
                Control_Top = this.Margin.Top;
                Control_Left = this.Margin.Left;
                Control_X = ((int)e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).X);
                Control_Y = ((int)e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).Y);
                // The other slides are reset to their own z-index first; MAX_Z_INDEX then goes up
                // by one, e.g. from 5 to 6, and this slide takes the new top value.
                Model_Global.o_MainWindow.o_SlidesView.SetSlidesZindexOriginal();
                Model_Global.o_MainWindow.o_SlidesView.MAX_Z_INDEX += 1;
                this.thisZindex = Model_Global.o_MainWindow.o_SlidesView.MAX_Z_INDEX;
                System.Windows.Controls.Panel.SetZIndex(this, thisZindex);

                // Marking the event handled keeps the press from reaching the containers below.
                e.Handled = true;
            }
            catch (System.Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("Slide_Control:MoveCategories_MouseDown()", ex.Message.ToString(), "");
            }
        }
        /// <summary>
        /// The new margin is the captured margin plus the pointer's movement: pressed at X 300 with
        /// left margin 120, a pointer at X 350 gives a left margin of 170.
        /// </summary>
        private void UserControl_MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                if (isLeftMouseDown == true)
                {
                    isMoving = true;
                    double Control_NewXPos = e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).X - Control_X;
                    double Control_NewYPos = e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).Y - Control_Y;
                    this.Margin = new System.Windows.Thickness(Control_Left + Control_NewXPos, Control_Top + Control_NewYPos, 0, 0);
                }
                e.Handled = true;
            }
            catch (System.Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("Slide_Control:MoveCategories_MouseMove()", ex.Message.ToString(), "");
            }
        }
        /// <summary>
        /// A click with no drag and outside edit mode toggles show mode, and the order and page
        /// check runs on every release.
        /// </summary>
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (!isMoving && !isEditModeOn)
                {
                    if (!SHOW_ON)
                    {
                        TurnShowMode_On(e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).X);
                    }
                    else
                    {
                        TurnShowMode_Off();
                    }
                }
                // This must run before isLeftMouseDown is cleared, because the page-edge check
                // inside only acts while it is still true.
                Check_If_User_Changed_Order(e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).X, e.GetPosition(Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1).Y);
                this.isLeftMouseDown = false;
                this.isMoving = false;
                e.Handled = true;
            }
            catch (Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("Slide_Control:UserControl_MouseLeftButtonUp()", ex.Message.ToString(), "");
            }
        }
        /// <summary>
        /// Writes a moved position back to storage and moves the slide to the previous or next page
        /// when it is dropped at a window edge, then rebuilds the view for the page change.
        /// </summary>
        private void Check_If_User_Changed_Order(double p_userCoodr_X, double p_userCoord_Y)
        {
            bool isDataChange = false;
            bool isPageChange = false;
            // Re-read from storage so the write below keeps the share link and sync date that a
            // sync stored after the page was built.
            RefreshSlide();

            // The toggle in the release handler runs first, so a click that just turned show mode
            // on skips this and the enlarged, centered margin is never saved as the slide's
            // position.
            if (!isEditModeOn && !SHOW_ON)
            {
                this.o_curr_slide.o_X = this.Margin.Left;
                this.o_curr_slide.o_Y = this.Margin.Top;
                isDataChange = true;
            }
            double CURR_X = 0;
            // Pointer X relative to the holder, shifted by the holder's own left margin.
            CURR_X = Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1.Margin.Left + p_userCoodr_X;
            if (this.isLeftMouseDown)
            {
                // Dropping less than 15 units from the left edge moves the slide back one page,
                // but never below page 1.
                if (CURR_X < 15 && this.o_curr_slide.o_page > 1)
                {
                    this.o_curr_slide.o_page--;
                    // A page change also overwrites the stored sync date with this fixed value.
                    this.o_curr_slide.o_dateSynced = new DateTime(1903, 1, 1);
                    isDataChange = true;
                    isPageChange = true;
                }
                // Dropping within 15 units of the right edge moves it forward one page, e.g. at X
                // 1065 or more in a 1080-wide window.
                if (CURR_X >= Model_Global.GetSettingsWindowWidth() - 15)
                {
                    this.o_curr_slide.o_page++;
                    this.o_curr_slide.o_dateSynced = new DateTime(1903, 1, 1);
                    isDataChange = true;
                    isPageChange = true;
                }
            }

            // The record is written only when the position or page changed, so a click in show
            // mode stores nothing.
            if (isDataChange)
            {
                this.o_slide_manager.UpdateSlide(this.o_curr_slide);
            }
            if (isPageChange)
            {
                // The view switches to the slide's new page, so the dragged slide stays in view
                // after the rebuild.
                Model_Global.o_MainWindow.o_SlidesView.CURR_PAGE = this.o_curr_slide.o_page;
                Model_Global.o_MainWindow.o_SlidesView.Initialize_SlideView();
            }
        }
        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
        }
        /// <summary>
        /// Ending the drag here keeps a release outside the control from leaving the control stuck
        /// in drag mode.
        /// </summary>
        private void UserControl_MouseLeave(object sender, MouseEventArgs e)
        {
            try
            {
                isMoving = false;
                isLeftMouseDown = false;
            }
            catch (System.Exception ex)
            {
                FavLinks_DAL.ErrorWriter.WriteError("CategoriesView:MoveCategories_MouseUp()", ex.Message.ToString(), "");
            }
        }
        /// <summary>
        /// A right click opens edit mode once; further right clicks do nothing until Back clears
        /// the flag.
        /// </summary>
        private void UserControl_MouseRightButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!isEditModeOn)
            {
                isEditModeOn = true;
                TurnEditMode();
            }
        }
        /// <summary>
        /// Hides every slide in the holder, enlarges this one inside a backing panel centered in
        /// the window, and shows its keywords, share link and buttons.
        /// </summary>
        private void TurnEditMode()
        {
            this.SHOW_ON = false;
            // Every child of the holder is iterated as a Slide_Control, this one included; it is
            // made visible again below.
            foreach (Slide_Control item in Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1.Children)
            {
                item.Visibility = System.Windows.Visibility.Collapsed;
            }
            this.o_curr_slide = this.o_slide_manager.GetSlideByID(this.o_curr_slide.o_id);
            this.ShareURL.Text = o_curr_slide.o_href;

            double width_ = this.o_initialWidth;
            double height_ = this.o_initialHeight;
            double maxWidth = Model_Global.GetSettingsWindowWidth();
            double maxHeight = Model_Global.GetSettingsWindowHeight();
            // When the image plus 200 is wider than the window, it shrinks by 150 in width with
            // its height scaled to match, e.g. 1200 by 800 in a 1080-wide window becomes 1050 by
            // 700; otherwise the same test is done on height.
            if (this.o_initialWidth + 200 > maxWidth)
            {
                width_ = this.o_initialWidth - 150;
                height_ = (width_ / this.o_initialWidth) * this.o_initialHeight;
            }
            else if (this.o_initialHeight + 200 > maxHeight)
            {
                height_ = this.o_initialHeight - 150;
                width_ = (height_ / this.o_initialHeight) * this.o_initialWidth;
            }

            this.o_RefImage.Width = width_;
            this.o_RefImage.Height = height_;

            this.SlideBack.Visibility = System.Windows.Visibility.Visible;
            // The backing panel is one and a half times the image size, and the content holder is
            // offset by a quarter of it so the image sits in the panel's middle, raised 20 units.
            this.SlideBack.Width = this.o_RefImage.Width + (this.o_RefImage.Width / 2);
            this.SlideBack.Height = this.o_RefImage.Height + (this.o_RefImage.Height / 2);

            this.AllContHolder.Margin = new System.Windows.Thickness(this.o_RefImage.Width / 4, (this.o_RefImage.Height / 4) - 20, 0, 0);

            LoadKeywords();

            // Centers the backing panel in the window, moved 100 units left and 35 units up.
            double left = (Model_Global.GetSettingsWindowWidth() / 2) - (this.SlideBack.Width / 2) - 100;
            double top = (Model_Global.GetSettingsWindowHeight() / 2) - (this.SlideBack.Height / 2) - 35;

            this.Margin = new System.Windows.Thickness(left, top, 0, 0);
            this.isImageZoomed = true;
            this.Visibility = System.Windows.Visibility.Visible;

            PositionButtons();

            // When the sync setting is "0", the sync button, share link box and open button are
            // disabled.
            if (Model_Global.o_currUserSetting.o_SyncEnabled == "0")
            {
                this.SyncBtn.Content = "Sync (off)";
                this.SyncBtn.IsEnabled = false;
                this.ShareURL.IsEnabled = false;
                this.OpenURLBtn.IsEnabled = false;
            }
            else
            {
                this.SyncBtn.Content = "Sync";
                this.SyncBtn.IsEnabled = true;
                this.ShareURL.IsEnabled = true;
                this.OpenURLBtn.IsEnabled = true;
            }
        }
        /// <summary>
        /// Rebuilds the keyword area: one label per keyword linked to this slide, then a "+" button
        /// at the end. Clearing first keeps repeat calls from adding duplicates.
        /// </summary>
        private void LoadKeywords()
        {
            Keyword_Management o_keyw_mgt = new Keyword_Management();
            List<c_LinkKeyword> o_keyw_list = new List<c_LinkKeyword>();
            o_keyw_list = o_keyw_mgt.getLinkKeywords(o_curr_slide.o_id);

            KeywordEllipse.Visibility = System.Windows.Visibility.Visible;
            KeywordsGrid.Children.Clear();
            Label o_lbl;
            foreach (c_LinkKeyword item in o_keyw_list)
            {
                o_lbl = new Label();

                // The keyword id is kept in the label name, e.g. "Key_42", because the click and
                // delete handlers read it back from there.
                o_lbl.Name = "Key_" + item.keyword_id.ToString();
                o_lbl.VerticalAlignment = System.Windows.VerticalAlignment.Top;
                o_lbl.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
                o_lbl.Margin = new Thickness(3, 3, 0, 0);
                o_lbl.Foreground = Brush_Manager.BRUSH_Gray_EDEDED();
                o_lbl.Background = Brush_Manager.BRUSH_Gray_292929();

                o_lbl.Content = item.keyword_name;
                o_lbl.Cursor = Cursors.Hand;
                o_lbl.MouseUp += new MouseButtonEventHandler(keyword_Click);
                o_lbl.MouseEnter += new MouseEventHandler(keyword_MouseEnter);
                o_lbl.MouseLeave += new MouseEventHandler(keyword_MouseLeave);

                this.KeywordsGrid.Children.Add(o_lbl);
            }

            Button btn = new Button();
            btn.Width = 26;
            btn.Height = 26;
            btn.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            btn.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            btn.Margin = new Thickness(3, 3, 0, 0);
            btn.Content = "+";
            btn.Cursor = Cursors.Hand;
            btn.Foreground = Brush_Manager.BRUSH_Gray_EDEDED();
            btn.SetResourceReference(System.Windows.FrameworkElement.StyleProperty, "InformButton");
            btn.Click += new RoutedEventHandler(addNewKeyword_Click);

            
            KeywordsGrid.Children.Add(btn);
        }
        /// <summary>
        /// Lays out the edit panel around the current image size: the link and path boxes are 70
        /// units narrower than the image with their buttons 65 units from its right edge, and the
        /// bottom controls sit below the image.
        /// </summary>
        private void PositionButtons()
        {
            ShareURL.Width = this.o_RefImage.Width - 70;

            this.TopCont.Visibility = System.Windows.Visibility.Visible;

            this.ShareURL.Width = this.o_RefImage.Width - 70;
            this.OpenURLBtn.Margin = new Thickness(this.o_RefImage.Width - 65, 0, 0, 0);
            this.PathTxt.Width = this.o_RefImage.Width - 70;
            this.PathTxtBtn.Margin = new Thickness(this.o_RefImage.Width - 65, 24, 0, 0);

            this.BottomLeftCont.Margin = new Thickness(43, this.o_RefImage.Height + 68, 0, 0);
            this.BottomLeftCont.Visibility = System.Windows.Visibility.Visible;
            // Delete sits 5 units to the right of the Sync button; the sync methods move it while
            // a sync runs.
            DeleteBtn.Margin = new Thickness(this.SyncBtn.Margin.Left + this.SyncBtn.Width + 5, 0, 0, 0);

            if (this.o_RefImage.Width > 170)
            {
                this.BottomRightCont.Margin = new Thickness(this.o_RefImage.Margin.Left + this.o_RefImage.Width - this.BackBtn.Width + 35, this.o_RefImage.Height + 55, 0, 0);
                this.BottomRightCont.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.BottomRightCont.Margin = new Thickness(this.o_RefImage.Margin.Left + this.o_RefImage.Width - this.BackBtn.Width + 35, this.o_RefImage.Height + 55, 0, 0);
                this.BottomRightCont.Visibility = System.Windows.Visibility.Visible;
            }

            // The keyword panel starts 15 units to the right of the image.
            this.KeywordsCont.Margin = new Thickness(this.o_RefImage.Width + 15, 25, 0, 0);
            this.KeywordsCont.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Enlarges the image centered in the window without the edit panel; the other slides stay
        /// visible.
        /// </summary>
        private void TurnShowMode_On(double p_userCoodr_X = -1)
        {
            // With the default -1 the edge test is skipped; a click within 10 units of either
            // window edge is left to the page-change check and does not open show mode.
            if (p_userCoodr_X != -1)
            {
                if (p_userCoodr_X < 10 || p_userCoodr_X >= Model_Global.GetSettingsWindowWidth() - 10)
                {
                    return;
                }
            }

            double width_ = this.o_initialWidth;
            double height_ = this.o_initialHeight;
            double maxWidth = Model_Global.GetSettingsWindowWidth();
            double maxHeight = Model_Global.GetSettingsWindowHeight();
            // Same sizing as edit mode but with a 120 margin and a 120 shrink: 1000 by 600 in a
            // 1080-wide window becomes 880 by 528.
            if (this.o_initialWidth + 120 > maxWidth)
            {
                width_ = this.o_initialWidth - 120;
                height_ = (width_ / this.o_initialWidth) * this.o_initialHeight;
            }
            else if (this.o_initialHeight + 120 > maxHeight)
            {
                height_ = this.o_initialHeight - 120;
                width_ = (height_ / this.o_initialHeight) * this.o_initialWidth;
            }
            this.o_RefImage.Width = width_;
            this.o_RefImage.Height = height_;

            this.SlideBack.Visibility = System.Windows.Visibility.Collapsed;
            this.SlideBack.Width = 10;
            this.SlideBack.Height = 10;

            this.AllContHolder.Margin = new System.Windows.Thickness(0, 0, 0, 0);

            double left = (Model_Global.GetSettingsWindowWidth() / 2) - (this.o_RefImage.Width / 2) - 0;
            // Centered horizontally and 55 units above the vertical center.
            double top = (Model_Global.GetSettingsWindowHeight() / 2) - (this.o_RefImage.Height / 2) - 55;

            this.Margin = new System.Windows.Thickness(left, top, 0, 0);
            this.isImageZoomed = true;
            this.Visibility = System.Windows.Visibility.Visible;
            this.SHOW_ON = true;
        }
        /// <summary>
        /// Shrinks the image back to thumbnail width with the same formula as LoadImage, scaling
        /// the height by the same ratio, returns the control to its stored X and Y, and makes every
        /// slide visible.
        /// </summary>
        private void TurnShowMode_Off()
        {
            if (this.isImageZoomed)
            {
                double change_val_ = (Model_Global.GetSettingsWindowWidth() - 80) / 5;
                double factor = this.o_RefImage.Width;
                this.o_RefImage.Width = change_val_;
                this.o_RefImage.Height = (change_val_ / factor) * this.o_RefImage.Height;
                this.isImageZoomed = false;
            }
            this.Margin = new System.Windows.Thickness(this.o_curr_slide.o_X, this.o_curr_slide.o_Y, 0, 0);

            foreach (Slide_Control item in Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1.Children)
            {
                item.Visibility = System.Windows.Visibility.Visible;
            }
            this.isImageZoomed = false;
            this.SHOW_ON = false;
        }
        /// <summary>
        /// Leaves edit mode the same way show mode ends, then also hides the edit panels and the
        /// keyword delete marker.
        /// </summary>
        private void BackBtn_Click(object sender, RoutedEventArgs e)
        {
            isEditModeOn = false;
            this.SlideBack.Visibility = System.Windows.Visibility.Collapsed;
            this.SlideBack.Width = 10;
            this.SlideBack.Height = 10;

            this.AllContHolder.Margin = new System.Windows.Thickness(0, 0, 0, 0);

            if (this.isImageZoomed)
            {
                double change_val_ = (Model_Global.GetSettingsWindowWidth() - 80) / 5;
                double factor = this.o_RefImage.Width;
                this.o_RefImage.Width = change_val_;
                this.o_RefImage.Height = (change_val_ / factor) * this.o_RefImage.Height;
                this.isImageZoomed = false;
            }
            this.Margin = new System.Windows.Thickness(this.o_curr_slide.o_X, this.o_curr_slide.o_Y, 0, 0);

            foreach (Slide_Control item in Model_Global.o_MainWindow.o_SlidesView.o_SlidesHoder1.Children)
            {
                item.Visibility = System.Windows.Visibility.Visible;
            }
            this.TopCont.Visibility = System.Windows.Visibility.Collapsed;
            this.BottomLeftCont.Visibility = System.Windows.Visibility.Collapsed;
            this.BottomRightCont.Visibility = System.Windows.Visibility.Collapsed;
            this.KeywordsCont.Visibility = System.Windows.Visibility.Collapsed;

            this.LinkDeleter.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Removes the slide record and its image file and rebuilds the view; the sync delete runs
        /// on its own thread and the local removal does not wait for it.
        /// </summary>
        private void DeleteBtnBtn_Click(object sender, RoutedEventArgs e)
        {
            #region Sync Menu
            if (Model_Global.o_currUserSetting.o_SyncEnabled == "1" && Model_Global.o_currUserSetting.o_User_GUID != "")
            {
                SyncManager o_sync = new SyncManager();
                // The delete thread gets the user GUID and the image file name.
                object[] obj = new object[] { Model_Global.o_currUserSetting.o_User_GUID, this.o_curr_slide.o_img };
                sync_thread = new Thread(o_sync.SyncSlideDelete);
                sync_thread.Start(obj);
            }
            #endregion

            this.o_slide_manager.RemoveSlide(this.o_curr_slide.o_id);

            string folder_path = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            System.IO.FileInfo o_fi = new FileInfo(folder_path + "\\Screen-Shot\\slides\\" + this.o_curr_slide.o_img);
            // FileInfo.Delete does nothing when the file is not there.
            o_fi.Delete();

            Model_Global.o_MainWindow.o_SlidesView.Initialize_SlideView();
        }
        protected void OpenBtnBtn_Click(object sender, RoutedEventArgs e)
        {
            // Opens whatever text is in the share link box, including edits the user typed.
            Browser_Manager.Open_Link(this.ShareURL.Text, 0, "", "");
        }
        protected void SyncBtnBtn_Click(object sender, RoutedEventArgs e)
        {
            SyncSlide();
        }
        /// <summary>
        /// Starts an upload of this slide on a background thread, widens the Sync button and moves
        /// Delete 50 units right, then starts the poll timer.
        /// </summary>
        public void SyncSlide()
        {
            #region Sync Menu
            if (Model_Global.o_currUserSetting.o_SyncEnabled == "1" && Model_Global.o_currUserSetting.o_User_GUID != "")
            {
                SyncManager o_sync = new SyncManager();
                // The thread receives the user GUID, the slide record and the slides view's
                // current page in one object array.
                object[] parms = new object[] { Model_Global.o_currUserSetting.o_User_GUID, this.o_curr_slide, Model_Global.o_MainWindow.o_SlidesView.o_CURR_SlidePage };
                sync_thread = new Thread(o_sync.SyncSlide);
                sync_thread.Start(parms);
            }
            #endregion

            this.SyncBtn.Width = 120;
            this.DeleteBtn.Margin = new Thickness(this.DeleteBtn.Margin.Left + 50, this.DeleteBtn.Margin.Top, this.DeleteBtn.Margin.Right, this.DeleteBtn.Margin.Bottom);

            // A timer left from an earlier sync is released before the new one starts.
            _thread_Timer.Dispose();
            _thread_Timer = new System.Windows.Forms.Timer();
            _thread_Timer.Interval = 120;
            // If no thread was started, the first tick finds sync_thread null or an earlier
            // finished thread and restores the button straight away.
            _thread_Timer.Enabled = true;

            //Add the tick event handler...
            _thread_Timer.Tick += new EventHandler(_thread_Timer_Tick);
        }
        /// <summary>
        /// Same flow as SyncSlide but runs the manager's update method on the thread.
        /// </summary>
        public void SyncSlideUpdate()
        {
            #region Sync Menu
            if (Model_Global.o_currUserSetting.o_SyncEnabled == "1" && Model_Global.o_currUserSetting.o_User_GUID != "")
            {
                SyncManager o_sync = new SyncManager();
                object[] parms = new object[] { Model_Global.o_currUserSetting.o_User_GUID, this.o_curr_slide, Model_Global.o_MainWindow.o_SlidesView.o_CURR_SlidePage };
                sync_thread = new Thread(o_sync.SyncSlideUpdate);
                sync_thread.Start(parms);
            }
            #endregion

            this.SyncBtn.Width = 120;
            this.DeleteBtn.Margin = new Thickness(this.DeleteBtn.Margin.Left + 50, this.DeleteBtn.Margin.Top, this.DeleteBtn.Margin.Right, this.DeleteBtn.Margin.Bottom);

            _thread_Timer.Dispose();
            _thread_Timer = new System.Windows.Forms.Timer();
            _thread_Timer.Interval = 120;
            _thread_Timer.Enabled = true;

            //Add the tick event handler...
            _thread_Timer.Tick += new EventHandler(_thread_Timer_Tick);
        }
        /// <summary>
        /// While the thread runs the button reads "Sync in progress"; once it ends, the timer is
        /// released, the button goes back to width 75 and Delete to 5 units right of it, and the
        /// slide is read again to pick up what the sync stored.
        /// </summary>
        protected void _thread_Timer_Tick(object sender, EventArgs e)
        {
            if (sync_thread != null)
            {
                if (!sync_thread.IsAlive)
                {
                    _thread_Timer.Stop();
                    _thread_Timer.Enabled = false;
                    _thread_Timer.Dispose();

                    SyncBtn.Content = "Sync";
                    this.SyncBtn.Width = 75;
                    // Delete's position is recomputed from the Sync button, so it lands in the
                    // same place however many times the sync methods shifted it by 50.
                    this.DeleteBtn.Margin = new Thickness(this.SyncBtn.Width + this.SyncBtn.Margin.Left + 5, this.DeleteBtn.Margin.Top, this.DeleteBtn.Margin.Right, this.DeleteBtn.Margin.Bottom);

                    RefreshSlide();
                }
                else
                {
                    this.SyncBtn.Content = "Sync in progress";
                }
            }
            else
            {
                _thread_Timer.Stop();
                _thread_Timer.Enabled = false;
                _thread_Timer.Dispose();

                SyncBtn.Content = "Sync";
                this.SyncBtn.Width = 75;
                this.DeleteBtn.Margin = new Thickness(this.SyncBtn.Width + this.SyncBtn.Margin.Left + 5, this.DeleteBtn.Margin.Top, this.DeleteBtn.Margin.Right, this.DeleteBtn.Margin.Bottom);

                RefreshSlide();
            }
        }
        private void ShareURL_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the left button on the link box copies its text to the clipboard.
            Clipboard.SetText(this.ShareURL.Text);
        }
        private void PathTxt_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            Clipboard.SetText(this.PathTxt.Text);
        }
        /// <summary>
        /// Opens Explorer with the slide's image file selected, and does nothing if the path in the
        /// box no longer points to a file.
        /// </summary>
        protected void PathTxtBtn_Click(object sender, RoutedEventArgs e)
        {
            string file_path = this.PathTxt.Text;
            if (!System.IO.File.Exists(file_path))
            {
                return;
            }
            string explorer_args = "/select, \"" + file_path + "\"";
            System.Diagnostics.Process.Start("explorer.exe", explorer_args);
            NS_FavLinks.application_run_sequence.window_size_management.OpenWindowSmallScreen();
        }
        /// <summary>
        /// Reads the keyword id from the label name after its four-character prefix, e.g. "Key_42"
        /// gives 42, and 0 if the parse fails. A marked label is deleted; any other click filters
        /// the slides view by that keyword from page 1.
        /// </summary>
        protected void keyword_Click(object sender, EventArgs e)
        {
            Label o_lbl = new Label();
            o_lbl = (Label)sender;
            string key_id_str = o_lbl.Name.Substring(4, o_lbl.Name.Length - 4);
            int key_id = 0;
            Int32.TryParse(key_id_str, out key_id);

            // Deletion needs both the " - DELETE?" mark and isEdit, which the deleter button sets
            // and leaving a label clears.
            if (isEdit && o_lbl.Content.ToString().Contains(" - DELETE?"))
            {
                Keyword_Management o_keyw_mgt = new Keyword_Management();
                o_keyw_mgt.RemoveLinkKeyword(key_id, this.o_curr_slide.o_id);
                this.KeywordsGrid.Children.Remove(o_lbl);
                return;
            }

            Model_Global.o_MainWindow.o_SlidesView.CURR_FILTER_STR = o_lbl.Content.ToString();
            Model_Global.o_MainWindow.o_SlidesView.CURR_FILTER_ID = key_id;
            Model_Global.o_MainWindow.o_SlidesView.CURR_PAGE = 1;
            Model_Global.o_MainWindow.o_SlidesView.Initialize_SlideView();
        }
        /// <summary>
        /// Places the delete marker over the label's top right corner, relative to MainGrid, and
        /// stores the label's name in it as "DEL_" plus the name, e.g. "DEL_Key_42".
        /// </summary>
        protected void keyword_MouseEnter(object sender, MouseEventArgs e)
        {
            Label o_lbl = new Label();
            o_lbl = (Label)sender;
            if (o_lbl.Content.ToString().Contains(" - DELETE?"))
            {
                return;
            }

            Point o_point = o_lbl.TransformToAncestor(this.MainGrid).Transform(new Point(0, 0));
            double left = o_point.X + o_lbl.ActualWidth - 8;
            double top = o_point.Y - 4;
            this.LinkDeleter.Name = "DEL_" + o_lbl.Name;
            this.LinkDeleter.Margin = new Thickness(left, top, 0, 0);
            this.LinkDeleter.Visibility = System.Windows.Visibility.Visible;
        }
        /// <summary>
        /// Leaving a label removes its delete mark and clears isEdit, so a marked keyword is only
        /// deleted if the pointer goes back to it and it is clicked before leaving it again.
        /// </summary>
        protected void keyword_MouseLeave(object sender, MouseEventArgs e)
        {
            Label o_lbl = new Label();
            o_lbl = (Label)sender;
            if (o_lbl.Content.ToString().Contains(" - DELETE?"))
            {
                o_lbl.Content = o_lbl.Content.ToString().Replace(" - DELETE?", "");
            }
            isEdit = false;
        }
        /// <summary>
        /// Strips "DEL_" to recover the label name, marks the matching label once with " -
        /// DELETE?", then hides the marker.
        /// </summary>
        protected void DeleterBtn_Click(object sender, RoutedEventArgs e)
        {
            string Key_id = this.LinkDeleter.Name.Replace("DEL_", "");
            foreach (var item in this.KeywordsGrid.Children)
            {
                if (item.GetType() == typeof(Label))
                {
                    Label o_Keyw = new Label();
                    o_Keyw = (Label)item;

                    if (o_Keyw.Name == Key_id)
                    {
                        if (!o_Keyw.Content.ToString().Contains(" - DELETE?"))
                        {
                            o_Keyw.Content = o_Keyw.Content + " - DELETE?";
                            isEdit = true;
                        }
                    }
                }
            }
            this.LinkDeleter.Margin = new Thickness(0, 0, 0, 0);
            this.LinkDeleter.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Opens the add-keyword panel; the text is only saved by AddNewKeywordButton_Click.
        /// </summary>
        protected void addNewKeyword_Click(object sender, RoutedEventArgs e)
        {
            this.AddNewKeywordCont.Visibility = System.Windows.Visibility.Visible;
            this.AddNewKeywordBack.Visibility = System.Windows.Visibility.Visible;
        }
        private void CancelAddNewKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            this.AddNewKeywordCont.Visibility = System.Windows.Visibility.Collapsed;
            this.AddNewKeywordBack.Visibility = System.Windows.Visibility.Collapsed;
        }
        /// <summary>
        /// Ignores an empty box or a single space. A result above 0 is taken as the new keyword id,
        /// which is then linked to this slide before the keyword list is rebuilt; the panel stays
        /// open afterwards.
        /// </summary>
        private void AddNewKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            Keyword_Management o_keyw_mgt = new Keyword_Management();
            if (this.AddNewKeyword_txt.Text == "" || this.AddNewKeyword_txt.Text == " ")
            {
                return;
            }
            c_Keyword o_keyw = new c_Keyword();
            o_keyw.keyword_name = AddNewKeyword_txt.Text.ToString();
            int result = o_keyw_mgt.AddNewKeyword(o_keyw);
            if (result > 0)
            {
                c_LinkKeyword o_new_keyw = new c_LinkKeyword();
                o_new_keyw.keyword_id = result;
                o_new_keyw.link_id = this.o_curr_slide.o_id;
                o_new_keyw.keyword_name = o_keyw.keyword_name;
                o_keyw_mgt.AddNewLinkKeyword(o_new_keyw);

                this.AddNewKeyword_txt.Text = "";
                this.LoadKeywords();
            }
        }
        #endregion
    }

}
