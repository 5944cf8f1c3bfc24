/*
 * A profile's id and name; new DateTime() makes o_Date_Created default to 0001-01-01, and
 * SyncManager sends o_Profile_Name with a link.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace FavLinks_DAL
{
    public class c_Profile
    {
        public int o_Profile_ID;
        public string o_Profile_Name = "";
        public DateTime o_Date_Created = new DateTime();
    }

}
