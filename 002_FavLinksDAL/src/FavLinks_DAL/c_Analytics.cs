/*
 * One recorded click: its ClickType and the link, category and profile ids it concerns, with a
 * visit time that stays 1900-01-01 until set.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlServerCe;

namespace FavLinks_DAL
{
    public class c_Analytics
    {
        public int o_id;
        public ClickType o_clickType;
        public int o_Link_ID;
        public int o_Category_ID;
        public int o_Profile_ID;
        public DateTime o_visitTime = new DateTime(1900, 1, 1);
    }
}
