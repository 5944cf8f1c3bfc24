/*
 * Reads and writes rows of the LINKS table in a local SQL Server Compact database file and maps
 * each row to a c_Link. Every public method opens its own connection from the string built in the
 * constructor and runs parameterized SQL. Each logs any exception through ErrorWriter.WriteError
 * rather than throwing, then closes the connection in a finally block, so failures show up as 0,
 * false, an empty list or a default link, and the two void methods give no sign. Listing methods
 * share GetSorting for their ORDER BY clause and Get_Data for row mapping. UpdateLinkOrder and
 * CleanupLinkOrder first read a list through a listing method on a separate connection, then apply
 * their updates in one transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlServerCe;
using System.Data;

namespace FavLinks_DAL
{
    public class Link_Manager
    {
        /// <summary>
        /// Set once per instance by the constructor and reused by every method to open a fresh
        /// connection each call.
        /// </summary>
        private string connString = "";

        #region Constructor
        /// <summary>
        /// Default constructor
        /// </summary>
        public Link_Manager()
        {
            // The file lives under the current user's Personal (Documents) folder, so each Windows
            // user gets a separate database; LCID 1033 sets the locale used for sorting and
            // comparing text, and Encrypt turns on file encryption with the given password.
            connString = "Data Source='" + System.Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=YOUR_DB_PASSWORD; Encrypt = TRUE;";
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Get data from sql reader
        /// </summary>
        private c_Link Get_Data(SqlCeDataReader reader)
        {
            // Starts from a new c_Link so that any column holding DBNull keeps the value c_Link
            // gives it, instead of failing the cast.
            c_Link tmp = new c_Link();
              
            // Each cast below unboxes, so the stored type must match exactly, such as an int
            // column for an int field; a mismatch throws InvalidCastException, which the calling
            // method catches and logs, returning the rows mapped so far.
            if (reader["id"] != DBNull.Value)
                tmp.o_id = (int)reader["id"];

            if (reader["href"] != DBNull.Value)
                tmp.o_href = (string)reader["href"];

            if (reader["text"] != DBNull.Value)
                tmp.o_text = (string)reader["text"];

            if (reader["img"] != DBNull.Value)
                tmp.o_img = (string)reader["img"];

            if (reader["category"] != DBNull.Value)
                tmp.o_category = (int)reader["category"];

            if (reader["rank"] != DBNull.Value)
                tmp.o_rank = (int)reader["rank"];

            if (reader["dateCreated"] != DBNull.Value)
                tmp.o_dateCreated = (DateTime)reader["dateCreated"];

            if (reader["dateSynced"] != DBNull.Value)
                tmp.o_dateSynced = (DateTime)reader["dateSynced"];

            if (reader["profile"] != DBNull.Value)
                tmp.o_profile_id = (int)reader["profile"];

            if (reader["order"] != DBNull.Value)
                tmp.o_order = (int)reader["order"];

            if (reader["browser"] != DBNull.Value)
                tmp.o_browser = (string)reader["browser"];

            if (reader["archived"] != DBNull.Value)
                tmp.o_archived = (string)reader["archived"];

            if (reader["openPopup"] != DBNull.Value)
                tmp.o_openPopup = (string)reader["openPopup"];

            return tmp;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Adds a new link into database. If success returns the new link ID, else returns 0.
        /// </summary>
        public int AddNewLink(c_Link p_link)
        {
            // Stays 0 if the insert or the identity lookup fails, which is how callers tell that
            // nothing was added.
            int _newID = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();
                
                // The column names are bracketed because ORDER is a reserved word in SQL, and the
                // list must line up one to one with the VALUES placeholders below.
                string sql = ""; 
                sql += " INSERT INTO LINKS ";
                sql += " ( ";
                sql += " [href], ";
                sql += " [text], ";
                sql += " [img], ";
                sql += " [category], ";
                sql += " [rank], ";
                sql += " [dateCreated], ";
                sql += " [dateSynced], ";
                sql += " [profile], ";
                sql += " [order], ";
                sql += " [browser], ";
                sql += " [archived], ";
                sql += " [openPopup] ";

                sql += " ) ";
                sql += " VALUES ";
                sql += " ( ";
                sql += " @p_href, ";
                sql += " @p_text, ";
                sql += " @p_img, ";
                sql += " @p_category, ";
                sql += " @p_rank, ";
                sql += " @p_dateCreated, ";
                sql += " @p_dateSynced, ";
                sql += " @p_profile_id, ";
                sql += " @p_order, ";
                sql += " @p_browser, ";
                sql += " @p_archived, ";
                sql += " @p_openPopup ";
                sql += " ) ";

                // The values go in as typed parameters rather than being spliced into the SQL, so
                // quotes in a title or URL need no escaping; each parameter name must match a
                // placeholder above.
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add("@p_href", SqlDbType.NVarChar).Value = p_link.o_href;
                cmd.Parameters.Add("@p_text", SqlDbType.NVarChar).Value = p_link.o_text;
                cmd.Parameters.Add("@p_img", SqlDbType.NVarChar).Value = p_link.o_img;
                cmd.Parameters.Add("@p_category", SqlDbType.Int).Value = p_link.o_category;
                cmd.Parameters.Add("@p_rank", SqlDbType.Int).Value = p_link.o_rank;
                cmd.Parameters.Add("@p_dateCreated", SqlDbType.DateTime).Value = p_link.o_dateCreated;
                cmd.Parameters.Add("@p_dateSynced", SqlDbType.DateTime).Value = p_link.o_dateSynced;
                cmd.Parameters.Add("@p_profile_id", SqlDbType.Int).Value = p_link.o_profile_id;
                cmd.Parameters.Add("@p_order", SqlDbType.Int).Value = p_link.o_order;
                cmd.Parameters.Add("@p_browser", SqlDbType.NVarChar).Value = p_link.o_browser;
                cmd.Parameters.Add("@p_archived", SqlDbType.NVarChar).Value = p_link.o_archived;
                cmd.Parameters.Add("@p_openPopup", SqlDbType.NVarChar).Value = p_link.o_openPopup;
                cmd.ExecuteNonQuery();
                
                // @@IDENTITY returns the last identity value created on this connection, so it has
                // to run on the same open connection straight after the insert; a new connection
                // would not see it.
                SqlCeCommand cmd1 = new SqlCeCommand("SELECT @@IDENTITY AS Id", conn);
                object result1 = cmd1.ExecuteScalar();
                if (result1 != null)
                {
                    // ExecuteScalar returns the value boxed, so it is turned into text and parsed;
                    // an identity of 42 becomes the returned ID 42.
                    _newID = int.Parse(result1.ToString());
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is logged, with no link data; the caller receives 0.
                ErrorWriter.WriteError("Link_Manager:AddNewLink", ex.Message.ToString());
            }
            finally
            {
                // Runs on both the success and the failure path, so the file connection is
                // released even when the SQL throws.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return _newID;
        }

        /// <summary>
        /// Updates link data into database.
        /// </summary>
        public bool UpdateLink(c_Link p_link)
        {
            // Turns false only in the catch, so an update whose WHERE matches no row still reports
            // true.
            bool _result = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " UPDATE LINKS ";
                sql += " SET ";
                sql += " [href] = @p_href, ";
                sql += " [text] = @p_text, ";
                sql += " [img] = @p_img, ";
                sql += " [category] = @p_category, ";
                sql += " [rank] = @p_rank, ";
                sql += " [dateCreated] = @p_dateCreated, ";
                sql += " [dateSynced] = @p_dateSynced, ";
                sql += " [profile] = @p_profile_id, ";
                sql += " [order] = @p_order, ";
                sql += " [browser] = @p_browser, ";
                sql += " [archived] = @p_archived, ";
                sql += " [openPopup] = @p_openPopup ";

                // Every column except id is overwritten from p_link, so the caller must pass a
                // fully loaded link, such as one from GetLinkByID, or the row takes whatever
                // values the unset fields hold.
                sql += " WHERE [id] = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add("@p_id", SqlDbType.NVarChar).Value = p_link.o_id;
                cmd.Parameters.Add("@p_href", SqlDbType.NVarChar).Value = p_link.o_href;
                cmd.Parameters.Add("@p_text", SqlDbType.NVarChar).Value = p_link.o_text;
                cmd.Parameters.Add("@p_img", SqlDbType.NVarChar).Value = p_link.o_img;
                cmd.Parameters.Add("@p_category", SqlDbType.Int).Value = p_link.o_category;
                cmd.Parameters.Add("@p_rank", SqlDbType.Int).Value = p_link.o_rank;
                cmd.Parameters.Add("@p_dateCreated", SqlDbType.DateTime).Value = p_link.o_dateCreated;
                cmd.Parameters.Add("@p_dateSynced", SqlDbType.DateTime).Value = p_link.o_dateSynced;
                cmd.Parameters.Add("@p_profile_id", SqlDbType.Int).Value = p_link.o_profile_id;
                cmd.Parameters.Add("@p_order", SqlDbType.Int).Value = p_link.o_order;
                cmd.Parameters.Add("@p_browser", SqlDbType.NVarChar).Value = p_link.o_browser;
                cmd.Parameters.Add("@p_archived", SqlDbType.NVarChar).Value = p_link.o_archived;
                cmd.Parameters.Add("@p_openPopup", SqlDbType.NVarChar).Value = p_link.o_openPopup;
                cmd.ExecuteNonQuery();
                
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLink", ex.Message.ToString());
                _result = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return _result;
        }

        /// <summary>
        /// Removes link from database.
        /// </summary>
        public bool RemoveLink(int p_linkID)
        {
            // True means no error occurred, not that a row existed; deleting an unknown id also
            // returns true.
            bool _result = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " DELETE FROM LINKS ";
                sql += " WHERE [id] = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_linkID;
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:RemoveLink", ex.Message.ToString());
                _result = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return _result;
        }

        /// <summary>
        /// Updates link order into database.
        /// </summary>
        public bool UpdateLinkOrder(c_Link p_link, c_Link p_Old_Link)
        {
            bool _result = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                // This connection carries the transaction; the list read below opens its own
                // separate connection.
                conn.Open();

                //update the order to all links that have old order bigger than the order of the selected link
                bool _continue = false;
                List<c_Link> LinkList = new List<c_Link>();
                // Gets non-archived links of every profile, sorted by [order]; on a read error
                // GetLinksList returns an empty list, so nothing is shifted and only the final
                // update can run.
                LinkList = GetLinksList("CustomOrder", "0");
                // The shifts and the new order are committed together; a failure part way closes
                // the connection uncommitted, which rolls every shift back.
                SqlCeTransaction transaction = conn.BeginTransaction();
                // Once p_Old_Link's id is met, that link and every link after it get [order] + 1,
                // opening a gap at the old link's position. Example: orders 1,2,3,4 with the old
                // link at 2 become 1,3,4,5, leaving 2 free. If p_Old_Link is not in the list, no
                // link is shifted.
                for (int i = 0; i < LinkList.Count; i++)
                {
                    if (p_Old_Link.o_id == LinkList[i].o_id)
                    {
                        _continue = true;
                    }
                    if (_continue)
                    {
                        string sql1 = "";
                        sql1 += " UPDATE LINKS ";
                        sql1 += " SET ";
                        sql1 += " [order] = ([order] + 1) ";

                        sql1 += " WHERE id = @p_id ";

                        SqlCeCommand cmd1 = new SqlCeCommand(sql1, conn, transaction);
                        cmd1.Parameters.Add("@p_id", LinkList[i].o_id);
                        cmd1.ExecuteNonQuery();
                    }
                }

                // An id of 0 skips this step, so only the shift is applied; otherwise p_link's
                // o_order is written, such as 2 to fill the gap in the example above.
                if (p_link.o_id != 0)
                {
                    //update the selected link with the new order
                    string sql = "";
                    sql += " UPDATE LINKS ";
                    sql += " SET ";
                    sql += " [order] = @p_order ";

                    sql += " WHERE id = @p_id ";

                    SqlCeCommand cmd = new SqlCeCommand(sql, conn, transaction);
                    cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_link.o_id;
                    cmd.Parameters.Add("@p_order", SqlDbType.Int).Value = p_link.o_order;
                    cmd.ExecuteNonQuery();
                }
                transaction.Commit();

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLink", ex.Message.ToString());
                _result = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return _result;
        }

        /// <summary>
        /// Updates orders so orders will be set sequentially from db
        /// </summary>
        public bool CleanupLinkOrder()
        {
            bool _result = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                List<c_Link> LinkList = new List<c_Link>();
                // Get_AllLinksList has no archived filter, so archived links are renumbered too,
                // in their current [order] sequence.
                LinkList = Get_AllLinksList("CustomOrder");
                // Committed once every row is numbered, so a failure part way renumbers none.
                SqlCeTransaction transaction = conn.BeginTransaction();

                // Numbers follow list position from 1, so orders 3,7,7,10 become 1,2,3,4; tied
                // rows keep whatever relative order the query returned.
                int i = 1;
                // An empty list, which is also what a read error yields, commits no updates and
                // still returns true.
                foreach (c_Link l in LinkList)
                {
                    string sql1 = "";
                    sql1 += " UPDATE LINKS ";
                    sql1 += " SET ";
                    sql1 += " [order] = @p_order ";

                    sql1 += " WHERE id = @p_id ";

                    SqlCeCommand cmd1 = new SqlCeCommand(sql1, conn, transaction);
                    cmd1.Parameters.Add("@p_id", SqlDbType.Int).Value = l.o_id;
                    cmd1.Parameters.Add("@p_order", SqlDbType.Int).Value = i;
                    cmd1.ExecuteNonQuery();

                    i++;
                }
                transaction.Commit();
                

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLink", ex.Message.ToString());
                _result = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return _result;
        }

        /// <summary>
        /// Updates link rank into database.
        /// </summary>
        public bool LinkRankPlusOne(c_Link p_link)
        {
            bool _result = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " UPDATE LINKS ";
                sql += " SET  ";
                // The increment happens in SQL, so no read of the current rank is needed; only
                // p_link.o_id is used, and the object's own o_rank is not changed.
                sql += " rank = (rank+1) ";

                sql += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_link.o_id;
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:LinkRankPlusOne", ex.Message.ToString());
                _result = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return _result;
        }

        /// <summary>
        /// Update assigment of link to category
        /// </summary>
        public void RemoveLinks_CategoryAsignment(int _cat_AsignmentID)
        {
            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " UPDATE LINKS ";
                sql += " SET  ";
                // Moves every link of the given category to category 0 in one statement, archived
                // links included.
                sql += " category = 0 ";

                sql += " WHERE category = @p_category ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                // With no matching links nothing changes and no error is raised; errors are only
                // logged, since the method returns nothing.
                cmd.Parameters.Add("@p_category", SqlDbType.Int).Value = _cat_AsignmentID;
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLink", ex.Message.ToString());
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Update assigment of profile to links with selected category.
        /// </summary>
        public void UpdateLinksProfile(int p_categoryID, int p_profileID)
        {
            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open(); 

                string sql = "";
                sql += " UPDATE LINKS ";
                sql += " SET  ";
                // Changes the profile of every link in p_categoryID, archived links included,
                // because there is no archived filter.
                sql += " profile = @p_profileID ";

                sql += " WHERE category = @p_categoryID ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                cmd.Parameters.Add("@p_categoryID", SqlDbType.Int).Value = p_categoryID;
                cmd.Parameters.Add("@p_profileID", SqlDbType.Int).Value = p_profileID;

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:UpdateLinksProfile", ex.Message.ToString());
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
        }

        /// <summary>
        /// Get sorting string based on requested order type
        /// </summary>
        private string GetSorting(string p_order)
        {
            // Builds the ORDER BY clause appended at the end of each SELECT. Names must match
            // exactly, including case; any other value, null or empty included, falls to the
            // default, newest dateCreated first. Example: "TopVisited" gives rank DESC, most
            // visited first.
            string sql = "";
            switch (p_order)
            {
                case "OldToNew":
                    sql += " ORDER BY [id] ASC ";
                    break;
                case "NewToOld":
                    sql += " ORDER BY [id] DESC ";
                    break;
                case "TopVisited":
                    sql += " ORDER BY [rank] DESC ";
                    break;
                case "CustomOrder":
                    sql += " ORDER BY [order] ASC ";
                    break;
                default:
                    sql += " ORDER BY [dateCreated] DESC ";
                    break;
            }
            return sql;
        }

        /// <summary>
        /// Returns a list with all links. Default order = NewToOld
        /// </summary>
        public List<c_Link> GetLinksList(string p_order = "NewToOld", string p_profile = "0")
        {
            List<c_Link> tmp = new List<c_Link>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                // p_profile is a text code: "-1" selects archived links only, "0" selects
                // non-archived links of every profile, and any other value selects non-archived
                // links of that profile.
                if (p_profile == "-1") //get archived links
                {
                    string sql = "";
                    sql += " SELECT * FROM LINKS ";
                    sql += " WHERE archived = '1'  ";
                    sql += GetSorting(p_order);

                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        tmp.Add(Get_Data(reader));
                    }
                }
                else //show all links for selected profile
                {
                    string sql = "";
                    sql += " SELECT * FROM LINKS ";
                    // Comparisons with NULL are not true in SQL, so a row whose archived column is
                    // NULL matches neither = '1' nor <> '1' and appears in neither branch.
                    sql += " WHERE archived <> '1'  ";
                    
                    // The profile filter and its parameter are added under the same condition, so
                    // the SQL never holds a placeholder without a value.
                    if(p_profile != "0") sql += " AND profile = @p_profileID ";
                    sql += GetSorting(p_order);

                    SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                    if(p_profile != "0") cmd.Parameters.Add("@p_profileID", SqlDbType.NVarChar).Value = p_profile;
                    
                    reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        // Rows are mapped by Get_Data and appended in the order set by GetSorting.
                        tmp.Add(Get_Data(reader));
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetLinksList", ex.Message.ToString());
            }
            finally
            {
                // The reader is closed before the connection; it is still null if Open or
                // ExecuteReader failed.
                if (reader != null) reader.Close();
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return tmp;
        }

        /// <summary>
        /// Returns a list with all links. Default order = NewToOld
        /// </summary>
        public List<c_Link> Get_AllLinksList(string p_order = "NewToOld")
        {
            List<c_Link> tmp = new List<c_Link>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;


            try
            {
                conn.Open();

                string sql = "";
                // There is no WHERE clause, so unlike GetLinksList this returns archived and
                // non-archived links of every profile.
                sql += " SELECT * FROM LINKS ";
                
                sql += GetSorting(p_order);

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    tmp.Add(Get_Data(reader));
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetLinksList", ex.Message.ToString());
            }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return tmp;
        }

        /// <summary>
        /// Returns a list with all links by category. Default order = NewToOld
        /// </summary>
        public List<c_Link> GetLinksListByCategory(int p_categoryID, string p_order = "NewToOld")
        {
            List<c_Link> tmp = new List<c_Link>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sql = "";
                sql += " SELECT * FROM LINKS ";
                // Archived links match too; passing 0 returns the links that
                // RemoveLinks_CategoryAsignment moved to category 0.
                sql += " WHERE category = @p_category ";
                sql += GetSorting(p_order);
                
                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add("@p_category", SqlDbType.Int).Value = p_categoryID;

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    tmp.Add(Get_Data(reader));
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetLinksListByCategory", ex.Message.ToString());
            }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return tmp;
        }

        /// <summary>
        /// Returns a list with matched links by text of url or title
        /// </summary>
        public List<c_Link> GetLinksListBySearchString(string p_searchString, string p_order = "NewToOld")
        {
            List<c_Link> tmp = new List<c_Link>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sql = "";
                sql += " SELECT * FROM LINKS ";
                // The search text is joined to % wildcards inside SQL, so it matches anywhere in
                // the title or URL. An empty string matches every row with a non-null text or
                // href, % or _ in the input act as wildcards, and archived links are included.
                sql += " WHERE [text] like '%' + @p_search_str + '%' ";
                sql += " OR ";
                sql += " [href] like '%' + @p_search_str + '%' ";
                sql += GetSorting(p_order);

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add("@p_search_str", SqlDbType.NVarChar).Value = p_searchString;

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    tmp.Add(Get_Data(reader));
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetLinksListBySearchString", ex.Message.ToString());
            }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return tmp;
        }

        /// <summary>
        /// Returns the link by id if found else return empty link
        /// </summary>
        public c_Link GetLinkByID(int p_linkID)
        {
            // Returned unchanged when no row matches or a read fails, so callers should check
            // whether its fields were filled, for example by comparing o_id with the requested id.
            c_Link tmp = new c_Link(); 

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sql = "";
                sql += " SELECT * FROM LINKS ";
                sql += " WHERE id = @p_linkID ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);
                cmd.Parameters.Add("@p_linkID", SqlDbType.Int).Value = p_linkID;

                reader = cmd.ExecuteReader();
                // The loop keeps the last row read; with a unique id there is at most one.
                while (reader.Read())
                {
                    tmp = Get_Data(reader);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Link_Manager:GetLinkListByID", ex.Message.ToString());
            }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return tmp;
        }
        #endregion
    }
}
