/*
 * A slide with text, image file name, rank, page (default 1), X/Y position and keywords. o_img
 * names the file under Screen-Shot\slides that SyncSlide uploads, o_href can be filled from the
 * server reply, and o_dateSynced stays 1900-01-01 until a sync succeeds.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using ScreenShot_DAL;
using System.Collections.Generic;

namespace FavLinks_DAL
{
    public class c_Slide
    {
        public int o_id;
        public string o_href = "";
        public string o_text = "";
        public string o_img = "";
        public int o_rank;
        public int o_page = 1;
        public DateTime o_dateCreated = new DateTime(1900, 1, 1);
        public DateTime o_dateSynced = new DateTime(1900, 1, 1);
        public double o_X;
        public double o_Y;
        public List<c_LinkKeyword> o_keywords_list= new List<c_LinkKeyword>();
    }

}
