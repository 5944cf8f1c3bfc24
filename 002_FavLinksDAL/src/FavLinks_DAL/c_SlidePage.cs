/*
 * A slide page with numeric id and GUID, both sent by the slide sync requests; SyncSlidePage sets
 * o_href and o_dateSynced after a reply containing SUCCESS.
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
    public class c_SlidePage
    {
        public int o_id;
        public int o_pageID;
        public string o_href = "";
        public string o_pageGuid = "";
        public DateTime o_dateCreated = new DateTime(1900, 1, 1);
        public DateTime o_dateSynced = new DateTime(1900, 1, 1);
    }
}
