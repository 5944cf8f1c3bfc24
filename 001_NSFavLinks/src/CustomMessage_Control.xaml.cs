/*
 * A clickable user control that shows a message and an optional image read from a file in the
 * running assembly's folder. Callers set o_Message and o_ImageSrc before the control loads,
 * because UserControl_Loaded reads them only once. Callers subscribe to MessageClick to learn when
 * the left button is released over the control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Reflection;
using System.IO;

namespace NS_FavLinks.Controls
{
    /// <summary>
    /// Interaction logic for CustomMessage_Control.xaml
    /// </summary>
    public partial class CustomMessage_Control : UserControl
    {
        /// <summary>
        /// Copied into labelLinkHref only at load, so a change made after loading is not shown.
        /// </summary>
        public string o_Message = "";
        /// <summary>
        /// A path relative to the assembly's folder; an empty value skips image loading entirely.
        /// </summary>
        public string o_ImageSrc = "";
        public CustomMessage_Control()
        {
            InitializeComponent();
        }
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            this.Cursor = Cursors.Hand;
            labelLinkHref.Content = o_Message;
            //-----------------------------
            //-- Fill Image from File
            //-----------------------------
            if (o_ImageSrc != "")
            {
                // Any failure to open or decode the file is swallowed, and RefImage keeps whatever
                // source it already had.
                try
                {
                    //------------------
                    string exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + o_ImageSrc;
                    var bitmap = new BitmapImage();
                    using (var stream = File.OpenRead(exePath))
                    {
                        bitmap.BeginInit();
                        bitmap.StreamSource = stream;
                        // OnLoad makes EndInit read the whole image at once, so the bitmap stays
                        // usable after the using block closes the stream.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.EndInit();
                    }
                    this.RefImage.Source = bitmap;
                    //------------------
                }
                catch (Exception) { }
            }
            //-----------------------------
        }
        //-----------------------------------------------
        //--EVENTS Handler
        //-----------------------------------------------
        private void UserControl_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Raised only when a handler is attached; the control itself is passed as sender.
            if (MessageClick != null) { MessageClick(this); }
        }
        //-----------------------------------------------

        //---------------------------------
        //-----------------------
        //--DELEGATE
        //-----------------------
        public delegate void CustomMessageControlHandler(object sender);
        public event CustomMessageControlHandler MessageClick;
    }
}
