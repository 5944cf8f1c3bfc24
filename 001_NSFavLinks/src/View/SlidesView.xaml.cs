using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FavLinks_DAL;
using NS_FavLinks.application_run_sequence;

namespace NS_FavLinks.View
{
    /// <summary>
    /// The slides of one page, with a button for each page. While a keyword filters the view, only
    /// the slides tagged with it are shown.
    /// </summary>
    public partial class SlidesView : UserControl
    {
        public int MAX_Z_INDEX = 0;
        public int CURR_PAGE = 1;
        public string CURR_FILTER_STR = "";
        public int CURR_FILTER_ID = 0;
        public c_SlidePage o_CURR_SlidePage = new c_SlidePage();

        public SlidesView()
        {
            InitializeComponent();
        }

        public void ShowContent()
        {
            Model_Global.o_MainWindow.Clean_All_WindowContent();
            this.Visibility = Visibility.Visible;
        }

        public void HideContent()
        {
            this.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Puts each slide back to its own z-index.
        /// </summary>
        public void SetSlidesZindexOriginal()
        {
            foreach (Slide_Control item in o_SlidesHoder1.Children)
            {
                item.SetOriginalZindex();
            }
        }

        /// <summary>
        /// Rebuilds the current page: its slides, its slide page and the paging buttons.
        /// </summary>
        public void Initialize_SlideView()
        {
            try
            {
                Slide_Management o_slideManager = new Slide_Management();
                List<c_Slide> l_slides;
                if (CURR_FILTER_ID != 0)
                {
                    l_slides = o_slideManager.Get_SlidesList_ForPage(CURR_PAGE, CURR_FILTER_ID);
                }
                else
                {
                    l_slides = o_slideManager.Get_SlidesList_ForPage(CURR_PAGE);
                }

                o_SlidesHoder1.Children.Clear();
                foreach (c_Slide l_slide in l_slides)
                {
                    Slide_Control o_slideControl = new Slide_Control();
                    o_slideControl.o_curr_slide = l_slide;
                    o_SlidesHoder1.Children.Add(o_slideControl);
                    o_slideControl.Load_UserControl();
                }

                o_CURR_SlidePage = new SlidePage_Management().GetSlidePageBy_PageID(CURR_PAGE);

                //-- Paging: the keyword filter first, then a button per page
                PagingHolder.Children.Clear();
                if (CURR_FILTER_ID != 0)
                {
                    Label o_filterLbl = new Label();
                    o_filterLbl.Content = CURR_FILTER_STR + "  x";
                    o_filterLbl.Foreground = Brush_Manager.BRUSH_Gray_EDEDED();
                    o_filterLbl.Background = Brush_Manager.BRUSH_Gray_292929();
                    o_filterLbl.Cursor = Cursors.Hand;
                    o_filterLbl.MouseLeftButtonUp += new MouseButtonEventHandler(FilterLbl_MouseLeftButtonUp);
                    PagingHolder.Children.Add(o_filterLbl);
                }
                int l_pagesNum = o_slideManager.Get_SlidePagesNum();
                for (int i = 1; i <= l_pagesNum; i++)
                {
                    Button o_pageBtn = new Button();
                    o_pageBtn.Content = i.ToString();
                    o_pageBtn.Tag = i;
                    o_pageBtn.Width = 26;
                    o_pageBtn.Margin = new Thickness(3, 0, 0, 0);
                    if (i == CURR_PAGE)
                    {
                        o_pageBtn.FontWeight = FontWeights.Bold;
                    }
                    o_pageBtn.Click += new RoutedEventHandler(PageBtn_Click);
                    PagingHolder.Children.Add(o_pageBtn);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SlidesView:Initialize_SlideView()", ex.Message.ToString(), "");
            }
        }

        /// <summary>
        /// Creates page 1 and makes it the current page; with sync on, it is sent online on a
        /// thread, as the slides are.
        /// </summary>
        public void AddSlidePageAndSync()
        {
            try
            {
                SlidePage_Management o_slidePageManager = new SlidePage_Management();
                c_SlidePage o_newSlidePage = new c_SlidePage();
                o_newSlidePage.o_pageID = 1;
                o_newSlidePage.o_pageGuid = Guid.NewGuid().ToString();
                o_newSlidePage.o_dateCreated = DateTime.Now;
                o_newSlidePage.o_id = o_slidePageManager.AddNewSlidePage(o_newSlidePage);
                o_CURR_SlidePage = o_newSlidePage;

                if (Model_Global.o_currUserSetting.o_SyncEnabled == "1" && Model_Global.o_currUserSetting.o_User_GUID != "")
                {
                    SyncManager o_sync = new SyncManager();
                    object[] parms = new object[] { Model_Global.o_currUserSetting.o_User_GUID, o_CURR_SlidePage };
                    Thread sync_thread = new Thread(o_sync.SyncSlidePage);
                    sync_thread.Start(parms);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("SlidesView:AddSlidePageAndSync()", ex.Message.ToString(), "");
            }
        }

        private void PageBtn_Click(object sender, RoutedEventArgs e)
        {
            CURR_PAGE = (int)((Button)sender).Tag;
            Initialize_SlideView();
        }

        private void FilterLbl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            CURR_FILTER_STR = "";
            CURR_FILTER_ID = 0;
            CURR_PAGE = 1;
            Initialize_SlideView();
        }

        private void SettingsBtn_Click(object sender, RoutedEventArgs e)
        {
            Model_Global.o_MainWindow.o_SettingsView.ShowContent();
        }

        private void HideBtn_Click(object sender, RoutedEventArgs e)
        {
            window_size_management.OpenWindowSmallScreen();
        }

        private void ExitBtn_Click(object sender, RoutedEventArgs e)
        {
            Model_Global.o_Application.Shutdown();
        }
    }
}
