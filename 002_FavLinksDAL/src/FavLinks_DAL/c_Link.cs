/*
 * Plain data holder for one saved link: integer id, category, rank, profile and order fields, text
 * for address, caption and image, creation and sync dates preset to a fixed early default, and
 * browser, archived and popup settings kept as strings.
 */
using System;
using System.Web;

namespace FavLinks_DAL
{
    public class c_Link
    {
        public int o_id = 0;
        public int o_category = 0;
        public int o_rank = 0;
        public int o_profile_id = 0;
        public int o_order = 0;
        public string o_href = "";
        public string o_text = "";
        public string o_img = "";
        public DateTime o_dateCreated = new DateTime(1900,1,1);
        public DateTime o_dateSynced = new DateTime(1900, 1, 1);
        public string o_browser = "";
        public string o_archived = "";
        public string o_openPopup = "";

        public c_Link()
        {
            
        }
    }
}
