/*
 * A category row: id, owning profile, name, image, rank and order. o_editable starts true and
 * o_dateCreated starts at 1900-01-01; SyncManager sends the name and creation date only when o_id
 * is non-zero.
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
    public class c_Category
    {
        public int o_id;
        public int o_profile_id;
        public string o_name = "";
        public string o_img = "";
        public int o_rank;
        public int o_order;
        public Boolean o_editable = true;
        public DateTime o_dateCreated = new DateTime(1900, 1, 1);
    }
}
