using System;
using System.Diagnostics;
using FavLinks_DAL;

namespace NS_FavLinks
{
    public class Browser_Manager
    {
        /// <summary>
        /// Opens the link in the browser at p_browserPath, or in the default browser when no path
        /// is given.
        /// </summary>
        public static void Open_Link(string p_href, int p_link_id, string p_browserName, string p_browserPath)
        {
            try
            {
                if (p_browserPath == "")
                {
                    Process.Start(p_href);
                }
                else
                {
                    Process.Start(p_browserPath, p_href);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Browser_Manager:Open_Link", ex.Message.ToString(), p_href);
            }
        }
    }
}
