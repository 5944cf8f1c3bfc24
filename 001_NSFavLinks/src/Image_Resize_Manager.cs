using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using FavLinks_DAL;

namespace NS_FavLinks
{
    /// <summary>
    /// Rewrites an image file in place. The file is read and written through streams, so it can
    /// be replaced while it is being redrawn.
    /// </summary>
    public class Image_Resize_Manager
    {
        /// <summary>
        /// Scales the whole picture to p_width x p_height.
        /// </summary>
        public void Resize_Image(string p_file, int p_width, int p_height, ImageFormat p_format)
        {
            Redraw(p_file, p_width, p_height, p_format, -1, -1);
        }

        /// <summary>
        /// Keeps the p_width x p_height piece whose top-left corner is at (p_x, p_y).
        /// </summary>
        public void Crop_Image(string p_file, int p_width, int p_height, ImageFormat p_format, int p_x, int p_y)
        {
            Redraw(p_file, p_width, p_height, p_format, p_x, p_y);
        }

        /// <summary>
        /// Draws the whole picture (p_x below 0) or the piece at (p_x, p_y) into a new
        /// p_width x p_height picture and saves it over the file.
        /// </summary>
        private void Redraw(string p_file, int p_width, int p_height, ImageFormat p_format, int p_x, int p_y)
        {
            try
            {
                using (MemoryStream l_in = new MemoryStream(File.ReadAllBytes(p_file)))
                using (Image l_source = Image.FromStream(l_in))
                using (Bitmap l_result = new Bitmap(p_width, p_height))
                {
                    Rectangle l_from = (p_x < 0) ? new Rectangle(0, 0, l_source.Width, l_source.Height) : new Rectangle(p_x, p_y, p_width, p_height);
                    using (Graphics l_graphics = Graphics.FromImage(l_result))
                    {
                        l_graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        l_graphics.DrawImage(l_source, new Rectangle(0, 0, p_width, p_height), l_from, GraphicsUnit.Pixel);
                    }
                    using (FileStream l_out = File.Create(p_file))
                    {
                        l_result.Save(l_out, p_format);
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Image_Resize_Manager:Redraw", ex.Message.ToString(), p_file);
            }
        }
    }
}
