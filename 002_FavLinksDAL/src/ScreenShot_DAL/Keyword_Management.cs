/*
 * Stores keywords and their links to items in the same SQL Server Compact file that the settings
 * code uses. KEYWORDS holds each keyword's id, name and group, and LINK_KEYWORDS pairs a link_id
 * with a keyword_id. AddNewKeyword returns the id of an existing keyword with the same name, or
 * inserts a new keyword and returns its new id. A caller can then pass that id to
 * AddNewLinkKeyword. The getters read rows back through Get_Data_UserLinks and Get_Data_Keywords.
 * Each method opens and closes its own connection. Exceptions are swallowed, so a failure shows up
 * only as 0, false or an empty list.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Data;

namespace ScreenShot_DAL
{
    public class Keyword_Management
    {
        /// <summary>
        /// Built once by the constructor; each public method creates a new connection from it.
        /// </summary>
        private string connString = "";

        public Keyword_Management()
        {
            // Points at the same database file, with the same options, as UserSettings_Manager's
            // connection string.
            connString = @"Data Source='" + Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";
        }
        #region Explicit User_Keyword Methods
        /// <summary>
        /// Expects the columns that getLinkKeywords' join produces. Because that join is a LEFT
        /// JOIN, keyword_name and keyword_group are DBNull for a pair whose KEYWORDS row has been
        /// removed; those fields then keep their defaults.
        /// </summary>
        public c_LinkKeyword Get_Data_UserLinks(SqlCeDataReader reader)
        {
            c_LinkKeyword _LinkKeyword = new c_LinkKeyword();
            if (reader["link_id"] != DBNull.Value) _LinkKeyword.link_id = (int)reader["link_id"];
            if (reader["keyword_id"] != DBNull.Value) _LinkKeyword.keyword_id = (int)reader["keyword_id"];
            if (reader["keyword_name"] != DBNull.Value) _LinkKeyword.keyword_name = (string)reader["keyword_name"];
            if (reader["keyword_group"] != DBNull.Value) _LinkKeyword.keyword_group = (int)reader["keyword_group"];
            return _LinkKeyword;
        }

        /// <summary>
        /// Maps a plain KEYWORDS row; getTopKeywords and getSearchKeywords both use it.
        /// </summary>
        public c_Keyword Get_Data_Keywords(SqlCeDataReader reader)
        {
            c_Keyword _Keyword = new c_Keyword();
            if (reader["keyword_id"] != DBNull.Value) _Keyword.keyword_id = (int)reader["keyword_id"];
            if (reader["keyword_name"] != DBNull.Value) _Keyword.keyword_name = (string)reader["keyword_name"];
            if (reader["keyword_group"] != DBNull.Value) _Keyword.keyword_group = (int)reader["keyword_group"];
            return _Keyword;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the keyword's id, or 0 if anything fails. When the name already exists, the
        /// stored id is returned and p_keyword.keyword_group is ignored, so an existing keyword's
        /// group is never changed here.
        /// </summary>
        public int AddNewKeyword(c_Keyword p_keyword)
        {
            int val = 0;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();
                //Check if keyword already exists
                SqlCeCommand cmdCheck = new SqlCeCommand(" SELECT keyword_id FROM KEYWORDS WHERE keyword_name = @p_keyword_name ", conn);
                cmdCheck.Parameters.Add("@p_keyword_name", SqlDbType.NVarChar).Value = p_keyword.keyword_name;
                object o = cmdCheck.ExecuteScalar();
                // ExecuteScalar returns null when no row matches. If several rows share the name,
                // the id from the first returned row is used.
                if (o != null)
                {
                    val = int.Parse(o.ToString());
                    // Returning from inside the try still runs the finally block, so the
                    // connection is closed on this path too.
                    return val;
                }

                //Save new keyword
                string str = "";
                str += @" INSERT INTO KEYWORDS ";
                str += @" ( ";
                str += @" [keyword_name], ";
                str += @" [keyword_group] ";
                str += @" ) ";
                str += @" VALUES ";
                str += @" ( ";
                str += @" @p_keyword_name, ";
                str += @" @p_keyword_group ";
                str += @" ) ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                cmd.Parameters.Add("@p_keyword_name", SqlDbType.NVarChar).Value = p_keyword.keyword_name;
                cmd.Parameters.Add("@p_keyword_group", SqlDbType.Int).Value = p_keyword.keyword_group;

                cmd.ExecuteNonQuery();

               // keyword added, now get the id of the keyword now
                SqlCeCommand cmddd = new SqlCeCommand("SELECT @@IDENTITY" + " AS Id", conn);
                object iid = cmddd.ExecuteScalar();
                if (iid != null)
                {
                    // The identity comes back as an object and is turned into an int through its
                    // string form.
                    val = int.Parse(iid.ToString());
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Deletes only the KEYWORDS row. Rows in LINK_KEYWORDS that point at it are left alone;
        /// RemoveLinkKeyword(int) clears them separately. The result is false when the delete
        /// fails.
        /// </summary>
        public bool RemoveKeyword(int p_keywordID)
        {
            bool val = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();
                string str = "";
                str += @" DELETE FROM KEYWORDS ";
                str += @" WHERE [keyword_id] = @p_keyword_id ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                cmd.Parameters.Add("@p_keyword_id", SqlDbType.Int).Value = p_keywordID;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                val = false;
            }
            finally
            {
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Deletes every pair that uses this keyword, across all items. It returns true even if no
        /// rows matched, and false only when the delete throws. Together with RemoveKeyword it
        /// removes a keyword completely.
        /// </summary>
        public bool RemoveLinkKeyword(int p_keywordID)
        {
            bool val = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();
                string str = "";
                str += @" DELETE FROM LINK_KEYWORDS ";
                str += @" WHERE [keyword_id] = @p_keyword_id ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                cmd.Parameters.Add("@p_keyword_id", SqlDbType.Int).Value = p_keywordID;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                val = false;
            }
            finally
            {
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Inserts one item-keyword pair. Nothing here checks whether the pair already exists, so
        /// calling it twice stores the row twice. Returns the number of rows stored, 0 on failure.
        /// </summary>
        public int AddNewLinkKeyword(c_LinkKeyword p_link_keyword)
        {
            int val = 0;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();
                string str = "";
                str += @" INSERT INTO LINK_KEYWORDS ";
                str += @" ( ";
                str += @" [link_id], ";
                str += @" [keyword_id] ";
                str += @" ) ";
                str += @" VALUES ";
                str += @" ( ";
                str += @" @p_link_id, ";
                str += @" @p_keyword_id ";
                str += @" ) ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);

                cmd.Parameters.Add("@p_link_id", SqlDbType.Int).Value = p_link_keyword.link_id;
                cmd.Parameters.Add("@p_keyword_id", SqlDbType.Int).Value = p_link_keyword.keyword_id;

                // Holds the number of inserted rows, which is 1 for this single-row INSERT; the
                // catch leaves it at 0.
                val = cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            { }
            finally
            {
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Removes only the pair that matches both ids. Deleting a pair that does not exist has no
        /// effect, and the result is still true; it is false only when the delete fails.
        /// </summary>
        public bool RemoveLinkKeyword(int p_keywordID, int p_linkID)
        {
            bool val = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();
                string str = "";
                str += @" DELETE FROM LINK_KEYWORDS ";
                str += @" WHERE [link_id] = @p_link_id AND [keyword_id] = @p_keyword_id ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                cmd.Parameters.Add("@p_link_id", SqlDbType.Int).Value = p_linkID;
                cmd.Parameters.Add("@p_keyword_id", SqlDbType.Int).Value = p_keywordID;
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                val = false;
            }
            finally
            {
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Returns every keyword attached to one item, with names and groups filled in from
        /// KEYWORDS. The list is empty when the item has none or the query fails.
        /// </summary>
        public List<c_LinkKeyword> getLinkKeywords(int p_linkID)
        {
            List<c_LinkKeyword> val = new List<c_LinkKeyword>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string str = "";
                str += " SELECT LK.*, K.keyword_name, K.keyword_group FROM LINK_KEYWORDS AS LK ";
                // The LEFT JOIN keeps pairs whose keyword row no longer exists, for example after
                // RemoveKeyword ran without RemoveLinkKeyword(int).
                str += " LEFT JOIN KEYWORDS AS K ON LK.keyword_id = K.keyword_id ";
                str += " WHERE link_id = @p_linkID ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                cmd.Parameters.Add("@p_linkID", SqlDbType.Int).Value = p_linkID;
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    val.Add(Get_Data_UserLinks(reader));
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Returns at most 700 keywords, highest keyword_id first. If the table holds fewer, it
        /// returns all of them; on failure it returns an empty list.
        /// </summary>
        public List<c_Keyword> getTopKeywords()
        {
            List<c_Keyword> val = new List<c_Keyword>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string str = "";
                str += " SELECT TOP(700) * FROM KEYWORDS ";
                str += " ORDER BY keyword_id DESC ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    val.Add(Get_Data_Keywords(reader));
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }

        /// <summary>
        /// Substring search on keyword_name, highest keyword_id first, with an empty list on
        /// failure.
        /// </summary>
        public List<c_Keyword> getSearchKeywords(string p_ss)
        {
            List<c_Keyword> val = new List<c_Keyword>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string str = "";
                str += " SELECT * FROM KEYWORDS ";
                str += " WHERE keyword_name like @p_ss ";
                str += " ORDER BY keyword_id DESC ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                // The term is wrapped as "%" + p_ss + "%", so "net" matches "dotnet" and
                // "network". A null p_ss becomes "%%", which matches every non-null name. Any % or
                // _ typed by the user acts as a LIKE wildcard, because the term is not escaped.
                cmd.Parameters.Add("@p_ss", SqlDbType.NVarChar).Value = "%" + p_ss + "%";
                reader = cmd.ExecuteReader();

                while (reader.Read())
                {
                    val.Add(Get_Data_Keywords(reader));
                }
            }
            catch (Exception ex)
            { }
            finally
            {
                if (reader != null) reader.Close();
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return val;
        }
        #endregion
    }
}
