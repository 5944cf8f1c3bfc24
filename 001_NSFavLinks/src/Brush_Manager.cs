using System.Windows.Media;

namespace NS_FavLinks
{
    /// <summary>
    /// The brushes of lists and keywords. AddNewSlide_Control tells a selected keyword by the text
    /// of its background, so BRUSH_Gray_292929 and BRUSH_Transparent_FFFFFF stay these colours.
    /// </summary>
    public class Brush_Manager
    {
        private static SolidColorBrush Brush(byte p_a, byte p_r, byte p_g, byte p_b)
        {
            return new SolidColorBrush(Color.FromArgb(p_a, p_r, p_g, p_b));
        }

        public static SolidColorBrush BRUSH_DropDownBlack()
        {
            return Brush(0xFF, 0x00, 0x00, 0x00);
        }

        public static SolidColorBrush BRUSH_List_RedFont()
        {
            return Brush(0xFF, 0xC8, 0x1E, 0x1E);
        }

        public static SolidColorBrush BRUSH_Gray_EDEDED()
        {
            return Brush(0xFF, 0xED, 0xED, 0xED);
        }

        public static SolidColorBrush BRUSH_DarkBlue()
        {
            return Brush(0xFF, 0x00, 0x00, 0x8B);
        }

        public static SolidColorBrush BRUSH_Gray_292929()
        {
            return Brush(0xFF, 0x29, 0x29, 0x29);
        }

        public static SolidColorBrush BRUSH_Transparent_FFFFFF()
        {
            return Brush(0x00, 0xFF, 0xFF, 0xFF);
        }
    }
}
