/*
 * Turns the saved screenshot printscreen.png into a new slide. Setup_AddLink loads the image into
 * RefImage inside a frame (border2) sized slide_W by slide_H, and the size buttons or a repeating
 * timer change that frame while a resize button is held. The user drags the image with the mouse
 * and zooms it with ZoomSlider1, and CheckBounds pulls it back after each drag, zoom or resize so
 * that an image larger than the frame leaves no gap. AddnewSlide_Click moves the file into the
 * slides folder, resizes and crops it to what the frame shows, stores the slide and its selected
 * keywords through the data layer, can sync it on a background thread, and rebuilds the slides
 * view. ShowContent and HideContent switch visibility and keep ControlState and the main window's
 * isAddNewActive flag in step with it.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.IO;
using System.Windows.Media.Imaging;
using FavLinks_DAL;
using System.Drawing;
using System.Drawing.Imaging;
using ScreenShot_DAL;
using System.Threading;

namespace NS_FavLinks
{
    public partial class AddNewSlide_Control : UserControl
    {
        /// <summary>
        /// Holds "VISIBLE" or "HIDDEN"; ShowContent and HideContent set it.
        /// </summary>
        public String ControlState = "HIDDEN";

        /// <summary>
        /// Set by a mouse press on RefImage and cleared on release or when the pointer leaves the
        /// image; RefImage_MouseMove moves the image only while it is set.
        /// </summary>
        bool move_flag = false;
        
        /// <summary>
        /// Pointer position relative to border2 at the moment of the press, truncated to whole
        /// pixels; each move measures its offset from this point.
        /// </summary>
        double Control_X;
        double Control_Y;
        /// <summary>
        /// Image margins captured at the press: Control_Top receives the left margin and
        /// Control_Left the top margin, and RefImage_MouseMove adds the drag offset back in that
        /// same order.
        /// </summary>
        double Control_Top;
        double Control_Left;

        /// <summary>
        /// Base sizes that ZoomFromSlider adds the slider value to. With the slider reset to 1050,
        /// the image's longer side becomes 396 + 1050 = 1446 units wide, or 276 + 1050 = 1326 tall
        /// when height is the longer side or the sides are equal.
        /// </summary>
        int originalWidth = 396;
        int origianlHeight = 276;

        /// <summary>
        /// Current frame size. The timer, the size buttons and Setup_AddLink write it, and
        /// CheckBounds reads it to limit where the image may be dragged.
        /// </summary>
        int slide_W = 360;
        int slide_H = 200;

        /// <summary>
        /// Drives the hold-to-resize buttons. UserControl_Loaded replaces this instance with a
        /// fresh one that ticks every 18 ms and hooks the tick handler.
        /// </summary>
        System.Windows.Forms.Timer o_effect_Timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Names the resize direction the timer applies on each tick. An empty string makes a tick
        /// do nothing because no case matches it.
        /// </summary>
        string o_ACTIVE_OBJ = "";

        /// <summary>
        /// Texts of the keywords typed in for the current slide, used only to reject duplicates. It
        /// is cleared by CleanupConrol and again after a slide is saved.
        /// </summary>
        List<String> additional_keys_list = new List<String>();
        
        public AddNewSlide_Control()
        {
            InitializeComponent();
        }


        private void UserControl_Loaded(object sender, RoutedEventArgs e) 
        {
            // The backdrop and the main grid take the full settings-window size from Model_Global.
            mainBack.Width = Model_Global.GetSettingsWindowWidth();
            mainBack.Height = Model_Global.GetSettingsWindowHeight();

            MainGrid1.Width = Model_Global.GetSettingsWindowWidth();
            MainGrid1.Height = Model_Global.GetSettingsWindowHeight();

            // The timer starts disabled; the mouse-down handlers of the resize buttons start it.
            o_effect_Timer = new System.Windows.Forms.Timer();
            o_effect_Timer.Interval = 18;
            o_effect_Timer.Enabled = false;
            o_effect_Timer.Tick += new EventHandler(o_effect_Timer_TICK);
        }
        //------------------------------------------------------------------------
        private void CleanupConrol() 
        {
            // Resets the zoom, the full-screen choice and the typed-keyword list before a new
            // slide is prepared.
            ZoomSlider1.Value = 1050;

            isFullScreen.IsChecked = false;

            additional_keys_list.Clear();
        }
        //------------------------------------------------------------------------
        private void o_effect_Timer_TICK(object sender, EventArgs e)
        {
            // Runs every 18 ms while a resize button is held. Each tick grows or shrinks one side
            // of the frame by 5 pixels, about 278 pixels a second. It then resizes backImage,
            // border2 and the slider to match and moves the sync label and checkbox below the new
            // bottom edge.
            switch (o_ACTIVE_OBJ)
            {
                case "WIN_WIDTH_MINUS":
                    // Width stops shrinking once it is at or below 320, the width the small-size
                    // button sets; for example 322 steps to 317 and then stops.
                    if (slide_W > 320)
                    {
                        slide_W = slide_W - 5;

                        slide_H = slide_H;

                        backImage.Width = slide_W;
                        backImage.Height = slide_H;

                        border2.Width = slide_W;
                        border2.Height = slide_H;

                        ZoomSlider1.Height = border2.Height;

                        // The sync label sits 10 pixels and the checkbox 15 pixels below the
                        // frame's bottom edge, with the checkbox 70 pixels from the left; every
                        // size change repeats this placement.
                        lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
                        isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
                    }
                    break;
                case "WIN_WIDTH_PLUS":
                    // Width grows only while it is below three quarters of the settings-window
                    // width, the size Setup_AddLink starts with. With a 1000-wide window a width
                    // of 748 still grows to 753 and then stops.
                    if (slide_W < (Model_Global.GetSettingsWindowWidth() - Model_Global.GetSettingsWindowWidth() / 4))
                    {
                        slide_W = slide_W + 5;

                        slide_H = slide_H;

                        backImage.Width = slide_W;
                        backImage.Height = slide_H;

                        border2.Width = slide_W;
                        border2.Height = slide_H;

                        ZoomSlider1.Height = border2.Height;

                        lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
                        isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
                    }
                    break;

                case "WIN_HEIGHT_MINUS":
                    // Height stops shrinking once it is at or below 220, the height the small-size
                    // button sets.
                    if (slide_H > 220)
                    {
                        slide_W = slide_W; ;
                        slide_H = slide_H - 5;

                        backImage.Width = slide_W;
                        backImage.Height = slide_H;

                        border2.Width = slide_W;
                        border2.Height = slide_H;

                        ZoomSlider1.Height = border2.Height;

                        lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
                        isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
                    }
                    break;
                case "WIN_HEIGHT_PLUS":
                    // Height grows only while it is below three quarters of the settings-window
                    // height.
                    if (slide_H < (Model_Global.GetSettingsWindowHeight() - Model_Global.GetSettingsWindowHeight() / 4))
                    {
                        slide_W = slide_W; ;
                        slide_H = slide_H + 5;

                        backImage.Width = slide_W;
                        backImage.Height = slide_H;

                        border2.Width = slide_W;
                        border2.Height = slide_H;

                        ZoomSlider1.Height = border2.Height;

                        lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
                        isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
                    }
                    break;
            }
        }

        //------------------------------------------------------------------------
        public void Setup_AddLink()       
        {
            try
            {
                // Resets the form state first, then sizes the frame to three quarters of the
                // settings window in each direction; a 1200 by 800 window gives a 900 by 600
                // frame.
                CleanupConrol();

                mainBack.Width = Model_Global.GetSettingsWindowWidth();
                mainBack.Height = Model_Global.GetSettingsWindowHeight();

                slide_W = (int)(Model_Global.GetSettingsWindowWidth() - (Model_Global.GetSettingsWindowWidth() / 4));
                slide_H = (int)(Model_Global.GetSettingsWindowHeight() - (Model_Global.GetSettingsWindowHeight() / 4));

                backImage.Width = slide_W;
                backImage.Height = slide_H;

                border2.Width = slide_W;
                border2.Height = slide_H;

                // The image starts with its top-left corner at the frame's top-left corner.
                RefImage.Margin = new Thickness(0, 0, 0, 0);

                try
                {
                    //-- read printscreen image & put => UI Image:
                    string path_Docs = "";
                    // The screenshot is read from Documents\Screen-Shot\imgs\printscreen.png, the
                    // same path AddnewSlide_Click later moves it from.
                    path_Docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                    string printscreen_path = path_Docs + "\\Screen-Shot\\imgs\\" + "printscreen.png";

                    BitmapImage src = new BitmapImage();
                    using (FileStream fs = File.OpenRead(printscreen_path))
                    {
                        src.BeginInit();
                        src.StreamSource = fs;
                        // OnLoad decodes the whole image during EndInit, so the bitmap stays
                        // usable after the using block closes the file stream.
                        src.CacheOption = BitmapCacheOption.OnLoad;
                        src.EndInit();
                    }

                    RefImage.Source = src;
                    

                    // RefImage starts at the bitmap's size in device-independent units, and
                    // ZoomFromSlider rescales from whatever size RefImage currently has.
                    RefImage.Width = src.Width;
                    RefImage.Height = src.Height;

                    // Zoom handling is hooked only after the image and its size are set, because
                    // ZoomFromSlider scales from RefImage's current width and height.
                    ZoomSlider1.ValueChanged += new RoutedPropertyChangedEventHandler<double>(ZoomSlider_ValueChanged);

                    ZoomSlider1.Height = border2.Height;

                    lbl_Sync.Margin = new Thickness (0, border2.Margin.Top + border2.Height + 10, 0 , 0);
                    isSync.Margin = new Thickness (70, (border2.Margin.Top + border2.Height + 15), 0 , 0);

                    // Sync is offered only when the user settings have sync enabled as "1" and a
                    // non-empty user GUID. Otherwise the checkbox is disabled and unchecked.
                    // AddnewSlide_Click tests the same two conditions again before it syncs.
                    if (Model_Global.o_currUserSetting.o_SyncEnabled == "1" && Model_Global.o_currUserSetting.o_User_GUID != "")
                    {
                        lbl_Sync.Content = "Sync: ON";
                        isSync.IsEnabled = true;
                        isSync.IsChecked = true;
                    }
                    else
                    {
                        lbl_Sync.Content = "Sync: OFF";
                        isSync.IsEnabled = false;
                        isSync.IsChecked = false;
                    }
                }
                catch (Exception ex)
                {
                    // A missing or unreadable screenshot is logged here. The frame keeps the size
                    // set above, and the sync controls are not updated.
                    ErrorWriter.WriteError("AddNewLink_Control:Load Image Exception", ex.Message.ToString(), "");
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("AddNewLink_Control:UserControl_Loaded", ex.Message.ToString(), "");
            }
        }
        //------------------------------------------------------------------------
        private void Cancel_Click(object sender, RoutedEventArgs e) 
        {
            try
            {
                // Cancel returns to the slides view and hides this control; the screenshot file is
                // left where it is.
                Model_Global.o_MainWindow.o_SlidesView.ShowContent();
                this.HideContent();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("AddNewLink_Control:Cancel_Click", "Cancel_Click", "");
            }
        }
        //------------------------------------------------------------------------
        private void AddnewSlide_Click(object sender, RoutedEventArgs e) 
        {
            try
            {
                //--1) Move printscreen.png to a new slide image, resized & cropped:
                Image_Resize_Manager o_ImageResize = new Image_Resize_Manager();

                // RefImage is taken out of the grid first, but its Width, Height and Margin are
                // still read below to work out the resize and the crop.
                MainGrid1.Children.Remove(RefImage);

                string path_Docs = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                // A new GUID gives the slide image its own file name in
                // Documents\Screen-Shot\slides.
                string img_filename_1 = Guid.NewGuid().ToString();

                FileInfo source_1_file = new FileInfo(path_Docs + "\\Screen-Shot\\imgs\\" + "printscreen.png");
                // The screenshot is copied into the slides folder and the original deleted, so the
                // next Setup_AddLink needs a new printscreen.png.
                source_1_file.CopyTo(path_Docs + "\\Screen-Shot\\slides\\" + img_filename_1 + ".png");
                source_1_file.Delete();

                int crop_offset_X = 0;
                int cropt_offset_Y = 0;

                // A negative margin means the image is shifted left or up past the frame, so its
                // size is where the visible area starts inside the resized image. The cast applies
                // before the sign flip: a left margin of -120.6 becomes -120 and then a crop
                // offset of 120.
                if (RefImage.Margin.Left < 0)
                {
                    crop_offset_X = (int)RefImage.Margin.Left * -1;
                }
                if (RefImage.Margin.Top < 0)
                {
                    cropt_offset_Y = (int)RefImage.Margin.Top * -1;
                }

                // Unless full screen is checked, the copy is passed to Resize_Image with the
                // image's on-screen size and then to Crop_Image with the frame size and the
                // offsets above. With full screen checked the copied file is left as it is.
                if (isFullScreen.IsChecked == false)
                {
                    o_ImageResize.Resize_Image(path_Docs + "\\Screen-Shot\\slides\\" + img_filename_1 + ".png", (int)RefImage.Width, (int)RefImage.Height, ImageFormat.Png);
                    o_ImageResize.Crop_Image(path_Docs + "\\Screen-Shot\\slides\\" + img_filename_1 + ".png", (int)border2.Width, (int)border2.Height, ImageFormat.Png, crop_offset_X, cropt_offset_Y);
                }
                
                //2.1) Create Default Slide Page:
                SlidePage_Management o_slidePage = new SlidePage_Management();
                c_SlidePage o_currentSlidePage = new c_SlidePage();

                // Slide page 1 is looked up, and an empty page GUID is taken to mean the page does
                // not exist yet, so the slides view creates and syncs it.
                o_currentSlidePage = o_slidePage.GetSlidePageBy_PageID(1);

                if (o_currentSlidePage.o_pageGuid == "")
                {
                    Model_Global.o_MainWindow.o_SlidesView.AddSlidePageAndSync();
                }

                //2.2) Add Slide:
                FavLinks_DAL.Slide_Management o_slide_mngr = new Slide_Management();
                FavLinks_DAL.c_Slide o_newSlide = new c_Slide();
                
                // Each new slide goes to page 1 at position 20, 40 with fixed text and link.
                // AddNewSlide returns the id that the keyword links below point to.
                o_newSlide.o_page = 1; 
                o_newSlide.o_text = "slide"; 
                o_newSlide.o_img = img_filename_1 + ".png"; 
                o_newSlide.o_href = "http://slides-app.example/"; 
                o_newSlide.o_dateCreated = System.DateTime.Now;
                o_newSlide.o_X = 20;
                o_newSlide.o_Y = 40;

                o_newSlide.o_id = o_slide_mngr.AddNewSlide(o_newSlide);

                Keyword_Management o_Keyword_mngr = new Keyword_Management();

                // Every child of KeywordsGrid is cast to Label. A label counts as selected when
                // its background's string form is #FF292929, the state keyword_Click switches on
                // and off.
                foreach (object item1 in KeywordsGrid.Children)
                {
                    Label item = new Label();
                    item = (Label)item1;

                    if (item.Background.ToString() == "#FF292929")
                    {
                        //-- add keyword:
                        c_Keyword o_keyword = new c_Keyword();
                        o_keyword.keyword_name = item.Content.ToString();
                        int keyword_id = o_Keyword_mngr.AddNewKeyword(o_keyword);
                        
                        //-- add links_keywords:
                        if (keyword_id > 0)
                        {
                            c_LinkKeyword o_newLinkKeyword = new c_LinkKeyword();
                            o_newLinkKeyword.keyword_id = keyword_id;
                            o_newLinkKeyword.link_id = o_newSlide.o_id;
                            o_newLinkKeyword.keyword_name = o_keyword.keyword_name;
                            o_Keyword_mngr.AddNewLinkKeyword(o_newLinkKeyword);

                            o_newSlide.o_keywords_list.Add(o_newLinkKeyword);
                        }
                    }

                }

                // The list and the labels are cleared together, so the next slide starts with no
                // keywords.
                additional_keys_list.Clear();
                KeywordsGrid.Children.Clear();

                //.2.3 Sync slide:
                if (Model_Global.o_currUserSetting.o_SyncEnabled == "1" && Model_Global.o_currUserSetting.o_User_GUID != "")
                {
                    // The slide syncs only when the checkbox is ticked as well as the settings
                    // allowing it. A separate thread runs it so the window goes on without
                    // waiting. SyncSlide receives the whole array (user GUID, slide, current slide
                    // page) as its single object argument.
                    if (isSync.IsChecked == true)
                    {
                        SyncManager o_syncMngr = new SyncManager();
                        object[] parameters = new object[] { Model_Global.o_currUserSetting.o_User_GUID, o_newSlide, Model_Global.o_MainWindow.o_SlidesView.o_CURR_SlidePage };
                        Thread syncThread = new Thread(new ParameterizedThreadStart(o_syncMngr.SyncSlide));
                        syncThread.Start(parameters);
                    }
                }

                //--3) Refresh Slides:
                Model_Global.o_MainWindow.Clean_All_WindowContent();

                // After the window content is cleared, the slides view is shown again and set to
                // page 1, where the slide was added, before it is rebuilt so the new slide
                // appears.
                Model_Global.o_MainWindow.o_SlidesView.ShowContent();
                Model_Global.o_MainWindow.o_SlidesView.CURR_PAGE = 1;
                Model_Global.o_MainWindow.o_SlidesView.Initialize_SlideView();
            }
            catch (Exception ex)
            {
                // An exception stops the remaining steps and is logged; steps already done, such
                // as moving the file, stay in place.
                ErrorWriter.WriteError("AddNewLink_Control:AddnewLink_Click", ex.Message.ToString(), "");
            }
        }
        //------------------------------------------------------------------------
        public void ShowContent() 
        {
            try
            {
                // Showing and hiding also set the main window's isAddNewActive flag and
                // ControlState, so both follow this control's visibility.
                this.Visibility = System.Windows.Visibility.Visible;
                Model_Global.o_MainWindow.isAddNewActive = true;
                ControlState = "VISIBLE";
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("AddNewLink_Control:ShowContent()", ex.Message.ToString(), "");
            }
        }
        //------------------------------------------------------------------------
        public void HideContent() 
        {
            try
            {
                this.Visibility = System.Windows.Visibility.Hidden;
                Model_Global.o_MainWindow.isAddNewActive = false;
                ControlState = "HIDDEN";
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("AddNewLink_Control:HideContent()", ex.Message.ToString(), "");
            }
            
        }
        //------------------------------------------------------------------------
        private void AlignContent()
        {
        }
        //------------------------------------------------------------------------
        private void RefImage_MouseDown(object sender, MouseButtonEventArgs e)
        {
                // Starts a drag by storing the image margins and the pointer position within
                // border2.
                move_flag = true;

                Control_Top = RefImage.Margin.Left;
                Control_Left = RefImage.Margin.Top;

                Control_X = (int)e.GetPosition(border2).X;
                Control_Y = (int)e.GetPosition(border2).Y;    
        }
        //------------------------------------------------------------------------
        private void RefImage_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing the button or leaving the image ends the drag and pulls the image back
            // within the frame rules.
            move_flag = false;
            CheckBounds();
        }
        //------------------------------------------------------------------------
        private void RefImage_MouseMove(object sender, MouseEventArgs e)
        {
            if (move_flag)
            {
                double new_x, new_y;

                // The image moves by how far the pointer has travelled since the press. A press at
                // (100, 50) then a move to (130, 40), with start margins (-200, -100), gives
                // margins (-170, -110).
                new_x = e.GetPosition(border2).X - Control_X;
                new_y = e.GetPosition(border2).Y - Control_Y;

                RefImage.Margin = new Thickness(Control_Top + new_x, Control_Left + new_y, 0, 0);
            }
        }
        //------------------------------------------------------------------------
        private void CheckBounds()
        {
            // The left and top margins may not be positive, and if the right or bottom edge ends
            // inside the frame the image is shifted so that edge meets the frame's edge.
            if (RefImage.Margin.Left > 0)
            {
                RefImage.Margin = new Thickness(0, RefImage.Margin.Top , 0, 0);
            }

            if (RefImage.Margin.Top > 0)
            {
                RefImage.Margin = new Thickness(RefImage.Margin.Left, 0, 0, 0);
            }

            // For a 600-wide frame and a 1000-wide image at left -500, -500 + 1000 = 500 is less
            // than 600, so the left margin becomes 600 - 1000 = -400. When the image is narrower
            // than the frame, this step runs last and leaves a positive margin that aligns the
            // image with the frame's right edge.
            double new_x = slide_W - RefImage.Width;

            if (RefImage.Margin.Left + RefImage.Width < slide_W)
            {
                RefImage.Margin = new Thickness(new_x, RefImage.Margin.Top, 0, 0);
            }


            // Same rule vertically: for a 450-high frame and an 800-high image at top -400, 400 is
            // less than 450, so the top margin becomes -350.
            double new_y = slide_H - RefImage.Height;

            if (RefImage.Margin.Top + RefImage.Height < slide_H)
            {
                RefImage.Margin = new Thickness(RefImage.Margin.Left, new_y, 0, 0);
            }

        }
        //------------------------------------------------------------------------
        private void ZoomSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Every slider movement rezooms the image from its current size.
            ZoomFromSlider();
        }
        //------------------------------------------------------------------------
        private void ZoomFromSlider()
        {
            try
            {
                // Sets the image's longer side to the base size plus the slider value and scales
                // the other side by the same factor. A 1920 by 1080 image at slider 1050 gets
                // scale 1446 / 1920 = 0.753125, which gives 1446 by 813.375.
                double offset_width = RefImage.Width;
                double offset_height = RefImage.Height;

                double scale_factor = 1;
                
                if (RefImage.Width > RefImage.Height)
                {
                    // The slider value is truncated to a whole number before it is added to the
                    // base size.
                    scale_factor = (originalWidth + (int)ZoomSlider1.Value) / RefImage.Width;
                }
                else
                {
                    scale_factor = (origianlHeight + (int)ZoomSlider1.Value) / RefImage.Height;
                }

                double new_X = scale_factor * RefImage.Width;
                double new_Y = scale_factor * RefImage.Height;

                RefImage.Width = new_X;
                RefImage.Height = new_Y;

                // Half of each size change is taken from the margins so the zoom stays centred. In
                // the example the width shrank by 474 and the height by 266.625, so the left
                // margin grows by 237 and the top margin by 133.3125.
                offset_width = (RefImage.Width - offset_width)/2;
                offset_height = (RefImage.Height - offset_height) / 2;

                RefImage.Margin = new Thickness(RefImage.Margin.Left - offset_width, RefImage.Margin.Top - offset_height, 0, 0);

                // The zoom can expose the frame's edges, so the image is pulled back within
                // bounds.
                CheckBounds();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("AddNewLink_Control:ZoomFromSlider", ex.Message.ToString(), "");
            }
        }
        //------------------------------------------------------------------------
        private void RefImage_MouseLeave(object sender, MouseEventArgs e)
        {

            // Leaving the image while the button is held ends the drag, because the release would
            // not reach this element.
            move_flag = false;
            CheckBounds();
        }
        //------------------------------------------------------------------------
        private void SmallSlideBtn_Click(object sneder, RoutedEventArgs e)  
        {

            // Fixed small frame, equal to the lower limits the hold-to-resize timer keeps. The
            // image is not pulled back within bounds until the next drag, zoom or timer resize.
            slide_W = 320;
            slide_H = 220;

            backImage.Width = slide_W;
            backImage.Height = slide_H;

            border2.Width = slide_W;
            border2.Height = slide_H;

            ZoomSlider1.Height = border2.Height;

            lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
            isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
        }
        //------------------------------------------------------------------------
        private void MediumSlideBtn_Click(object sneder, RoutedEventArgs e)  
        {
            // Fixed 640 by 480 frame; the sync label and checkbox are moved below it as for the
            // other sizes.
            slide_W = 640;
            slide_H = 480;

            backImage.Width = slide_W;
            backImage.Height = slide_H;

            border2.Width = slide_W;
            border2.Height = slide_H;

            ZoomSlider1.Height = border2.Height;

            lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
            isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
        }
        //------------------------------------------------------------------------
        private void LargeSlideBtn_Click(object sneder, RoutedEventArgs e)  
        {
            // Same three-quarter size that Setup_AddLink starts with.
            slide_W = (int)(Model_Global.GetSettingsWindowWidth() - (Model_Global.GetSettingsWindowWidth() / 4));
            slide_H = (int)(Model_Global.GetSettingsWindowHeight() - (Model_Global.GetSettingsWindowHeight() / 4));
            
            backImage.Width = slide_W;
            backImage.Height = slide_H;

            border2.Width = slide_W;
            border2.Height = slide_H;

            ZoomSlider1.Height = border2.Height;

            lbl_Sync.Margin = new Thickness(0, border2.Margin.Top + border2.Height + 10, 0, 0);
            isSync.Margin = new Thickness(70, (border2.Margin.Top + border2.Height + 15), 0, 0);
        }
        //------------------------------------------------------------------------

        private void SizeSlideMinus_H_Btn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Pressing a resize button sets the direction and starts the timer. Releasing the
            // button or leaving it clears the direction, stops the timer and pulls the image back
            // within the new frame size.
            o_ACTIVE_OBJ = "WIN_HEIGHT_MINUS";
            o_effect_Timer.Enabled = true;
            o_effect_Timer.Start();
        }

        private void SizeSlideMinus_H_Btn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Clearing the direction makes any tick that still arrives do nothing.
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlideMinusBtn_W_MouseLeave(object sender, MouseEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlidePlus_H_Btn_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            o_ACTIVE_OBJ = "WIN_HEIGHT_PLUS";
            o_effect_Timer.Enabled = true;
            o_effect_Timer.Start();
        }

        private void SizeSlidePlus_H_Btn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlidePlus_H_Btn_MouseLeave(object sender, MouseEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlideMinus_W_Btn_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            o_ACTIVE_OBJ = "WIN_WIDTH_MINUS";
            o_effect_Timer.Enabled = true;
            o_effect_Timer.Start();
        }

        private void SizeSlideMinus_W_Btn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlideMinus_W_Btn_MouseLeave(object sender, MouseEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlidePlus_W_Btn_MouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            o_ACTIVE_OBJ = "WIN_WIDTH_PLUS";
            o_effect_Timer.Enabled = true;
            o_effect_Timer.Start();
        }

        private void SizeSlidePlus_W_Btn_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        private void SizeSlidePlus_W_Btn_MouseLeave(object sender, MouseEventArgs e)
        {
            o_ACTIVE_OBJ = "";
            o_effect_Timer.Stop();
            o_effect_Timer.Enabled = false;
            CheckBounds();
        }

        //------------------------------------------------------------------------
        //-- KEYWORDS METHODS: 
        private void AddAdditionalKeyword(String item_to_add)
        {
            // Builds a clickable label for a typed keyword. It is added with the selected
            // background, so it is saved with the slide unless the user clicks it off.
            System.Windows.Controls.Label item = new System.Windows.Controls.Label();
            item.VerticalAlignment = System.Windows.VerticalAlignment.Top;
            item.HorizontalAlignment = System.Windows.HorizontalAlignment.Left;
            item.Margin = new Thickness(3, 3, 0, 0);
            item.Foreground = Brush_Manager.BRUSH_Gray_EDEDED();
            item.Background = Brush_Manager.BRUSH_Gray_292929(); 
            item.Content = item_to_add;
            
            item.Cursor = System.Windows.Input.Cursors.Hand;
            item.MouseUp += new System.Windows.Input.MouseButtonEventHandler(keyword_Click);

            KeywordsGrid.Children.Add(item);
        }

        //------------------------------------------------------------------------
        protected void keyword_Click(object sender, System.EventArgs e)
        {
            // A background whose string form is #00FFFFFF (transparent white) is treated as
            // unselected, and a click selects it. Any other background is deselected to the
            // transparent brush. AddnewSlide_Click reads the selection back only from this colour.
            System.Windows.Controls.Label keyword = new System.Windows.Controls.Label();
            keyword = (System.Windows.Controls.Label)sender;
            
            if (keyword.Background.ToString() == "#00FFFFFF")
            {
                keyword.Background = Brush_Manager.BRUSH_Gray_292929();
            }
            else
            {
                keyword.Background = Brush_Manager.BRUSH_Transparent_FFFFFF();
            }
        }
        //------------------------------------------------------------------------
        private void CancelAddNewKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            // Cancel only empties the text box; keywords already added stay.
            AddNewKeyword_txt.Text = "";
        }
        //------------------------------------------------------------------------
        private void AddNewKeywordButton_Click(object sender, RoutedEventArgs e)
        {
            bool key_already_added = false;

            // Only empty text and a single space are rejected, so other whitespace passes.
            // Duplicates are found by exact, case-sensitive comparison with additional_keys_list,
            // and the text box is emptied whether or not the keyword was added.
            if (AddNewKeyword_txt.Text != "" && AddNewKeyword_txt.Text != " ")
            {
                foreach (String item in additional_keys_list)
                {
                    if (item == AddNewKeyword_txt.Text)
                    {
                        key_already_added = true;
                    }
                }

                if (key_already_added == false)
                {
                    additional_keys_list.Add(AddNewKeyword_txt.Text);
                    AddAdditionalKeyword(AddNewKeyword_txt.Text);
                }

                AddNewKeyword_txt.Text = "";
            }
        }

    }
}
