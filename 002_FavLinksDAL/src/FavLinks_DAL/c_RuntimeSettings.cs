/*
 * Holds a single runtime flag, isNewVersionAvailable, which is false until set.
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
    public class c_RuntimeSettings
    {
        public Boolean isNewVersionAvailable = false;        
    }

}
