/*
 * Holds one browser's name and path, both empty by default.
 */
using System.Web;

namespace FavLinks_DAL
{
    public class c_Browser
    {
        public string o_BrowserName = "";
        public string o_BrowserPath = "";

        public c_Browser()
        {
            
        }
    }
}
