/*
 * Reads and writes visit records in the ANALYTICS table of a SQL Server Compact database file, and
 * builds usage summaries from them. Each database method opens its own connection from the string
 * built in the constructor and closes it in a finally block, so an instance holds no open
 * connection between calls. Errors are caught and written through ErrorWriter instead of being
 * thrown, so callers get a zero id or an empty or partial list. The top-20 methods pass the work
 * to the link and category managers. The 24-hour view reads raw visit rows through Get_Data, then
 * turns their link ids back into links through the link manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;

namespace FavLinks_DAL
{
    public class Analytics_Manager
    {
        //-------------------------------------------------------
        // Private variables
        //-------------------------------------------------------

        private string connString = "";

        /// <summary>
        /// Both managers are created with each instance and are used only by the summary methods
        /// below. The link manager supplies ordered link lists and single links by id, and the
        /// category manager supplies the top categories.
        /// </summary>
        Link_Manager o_linkManager = new Link_Manager();
        Category_Manager o_catsManager = new Category_Manager();

        //-------------------------------------------------------
        // CONSTRUCTOR
        //-------------------------------------------------------

        public Analytics_Manager(DateTime p_DateTime_Now)
        {
            // The database file lives in Screen-Shot\data under the current user's Personal
            // folder. Every method opens a fresh connection from this string, so a missing or
            // unreadable file shows up as a logged error on each call, not here.
            connString = "Data Source='" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";
        }

        // Get Data_Entity from Reader
        private c_Analytics Get_Data(SqlCeDataReader reader)
        {
            // Maps one row to a record. A NULL column leaves that field at its default. Each cast
            // needs the exact stored type, so a column of another type throws
            // InvalidCastException, which the calling method's catch logs.
            c_Analytics visitRecord = new c_Analytics();

            if (reader["id"] != DBNull.Value)
            {
                visitRecord.o_id = (int)reader["id"];
            }

            if (reader["visitTime"] != DBNull.Value)
            {
                visitRecord.o_visitTime = (DateTime)reader["visitTime"];
            }


            if (reader["clickType"] != DBNull.Value)
            {
                // The boxed column value is unboxed straight into ClickType, which works only when
                // the enum's underlying type matches the stored integer type. A number with no
                // named member still gives an enum value, not an error.
                visitRecord.o_clickType = (ClickType)reader["clickType"];
            }


            if (reader["Link_ID"] != DBNull.Value)
            {
                visitRecord.o_Link_ID = (int)reader["Link_ID"];
            }


            if (reader["Category_ID"] != DBNull.Value)
            {
                visitRecord.o_Category_ID = (int)reader["Category_ID"];
            }


            if (reader["Profile_ID"] != DBNull.Value)
            {
                visitRecord.o_Profile_ID = (int)reader["Profile_ID"];
            }

            return visitRecord;
        }

        /// <summary>
        /// Add a new analysys record
        /// </summary>
        public int AddNewAnalyticsRecord(c_Analytics p_analytics)
        {
            // Stays 0 on failure. The connection is closed whether or not the insert succeeds.
            int p_RecordID = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                // id is not listed, so the table assigns it, and the value is read back after the
                // insert.
                string sqlExe = "";
                sqlExe += " INSERT INTO ANALYTICS ";
                sqlExe += " ( ";

                sqlExe += " [visitTime], ";
                sqlExe += " [clickType], ";
                sqlExe += " [Link_ID], ";
                sqlExe += " [Category_ID], ";
                sqlExe += " [Profile_ID] ";

                sqlExe += " ) ";
                sqlExe += " VALUES ";
                sqlExe += " ( ";

                sqlExe += " @p_visitTime, ";
                sqlExe += " @p_clickType, ";
                sqlExe += " @p_Link_ID, ";
                sqlExe += " @p_Category_ID, ";
                sqlExe += " @p_Profile_ID ";


                sqlExe += " ) ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_visitTime", SqlDbType.DateTime).Value = p_analytics.o_visitTime;
                cmd.Parameters.Add("@p_clickType", SqlDbType.Int).Value = p_analytics.o_clickType;
                cmd.Parameters.Add("@p_Link_ID", SqlDbType.Int).Value = p_analytics.o_Link_ID;
                cmd.Parameters.Add("@p_Category_ID", SqlDbType.Int).Value = p_analytics.o_Category_ID;
                cmd.Parameters.Add("@p_Profile_ID", SqlDbType.Int).Value = p_analytics.o_Profile_ID;

                cmd.ExecuteNonQuery();

                // This must run on the same connection, still open, right after the insert, so
                // that it reports the identity produced by this insert.
                SqlCeCommand cmd2 = new SqlCeCommand("SELECT @@IDENTITY AS Id", conn);

                object result = cmd2.ExecuteScalar();
                if (result != null)
                {
                    // The scalar is converted through its text form, so an identity of 42 becomes
                    // "42" and parses to 42, whatever numeric type it came back as.
                    p_RecordID = int.Parse(result.ToString());
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Analytics_Manager:AddNewAnalyticsRecord", ex.Message.ToString(), "");
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return p_RecordID;
        }


        //-------------------------------------------------------
        // INTERFACE METHODS
        //-------------------------------------------------------

        #region INTERFACE METHODS

        /// <summary>
        /// analytics_top_20_most_used_links
        /// </summary>
        public List<c_Link> top_20_most_used_links()
        {
            List<c_Link> c_topLinks = new List<c_Link>();
            List<c_Link> c_allLinks = new List<c_Link>();
            c_allLinks = o_linkManager.Get_AllLinksList("TopVisited");

            // Takes at most the first 20 links of the TopVisited ordering. With 7 links in total,
            // endNum drops to 7, so the loop never indexes past the list.
            int endNum = 20;
            if (c_allLinks.Count < 20)
            {
                endNum = c_allLinks.Count;
            }

            for (int i = 0; i < endNum; i++)
            {
                c_topLinks.Add(c_allLinks[i]);
            }

            return c_topLinks;

        }


        /// <summary>
        /// analytics_top_20_most_used_cats
        /// </summary>
        public List<c_Category> top_20_most_used_cats()
        {
            List<c_Category> c_topCats = new List<c_Category>();
            // The ordering and any limit come from the category manager's TopVisited query.
            // Nothing is trimmed here, unlike in the links method above.
            c_topCats = o_catsManager.Get_Top20_CategoriesList("TopVisited", "0");
            return c_topCats;

        }


        /// <summary>
        /// I_Want_To_see_where_I_went
        /// </summary>
        public List<c_Link> where_I_went_for_last_24_hours()
        {
            // The links of the visits in the last 24 hours, each link once, read through the link
            // manager.
            List<c_Link> c_AllLinks = new List<c_Link>();
            List<int> l_linkIDs = new List<int>();
            // The order follows the rows as the query returns them. For visits to links 5, 3 and
            // 5, the result holds link 5 and then link 3, with one lookup per distinct id rather
            // than per visit.
            foreach (c_Analytics visitRecord in links_usage_for_last_24_hours())
            {
                if (!l_linkIDs.Contains(visitRecord.o_Link_ID))
                {
                    l_linkIDs.Add(visitRecord.o_Link_ID);
                    c_AllLinks.Add(o_linkManager.GetLinkByID(visitRecord.o_Link_ID));
                }
            }
            return c_AllLinks;
        }


        /// <summary>
        /// analytics_links_usage_for_last_24_hours
        /// </summary>
        public List<c_Analytics> links_usage_for_last_24_hours()
        {
            List<c_Analytics> c_links = new List<c_Analytics>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sqlExe = "";
                // Uses the database clock, not the caller's, for a rolling 24 hours. For example,
                // at 10:00 it includes visits after 10:00 the previous day.
                sqlExe += " SELECT * FROM ANALYTICS WHERE (visitTime > DATEADD(dd, - 1, GETDATE())) ";


                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                // There is no ORDER BY, so rows come in whatever order the database returns. If
                // reading fails partway, the error is logged and the rows read so far are
                // returned.
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    c_links.Add(Get_Data(reader));
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Analytics_Manager:links_usage_for_last_24_hours", ex.Message.ToString(), "");
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return c_links;
        }

        /// <summary>
        /// analytics_single_link_usage_for_last_month
        /// </summary>
        public void single_link_usage_for_last_month()
        {
        }




        #endregion

    }
}
