/*
 * Stores and reads slide-page rows (address, page guid, page number, created and synced dates) in
 * the SLIDES_PAGE table of a local SQL Server Compact database file under the user's personal
 * folder. Each public method opens its own connection from the string built in the constructor,
 * runs one parameterized command, and closes the connection in finally, so calls share no open
 * connection and can be made in any order. Rows read back go through Get_Data, which turns the
 * current reader row into a c_SlidePage. Exceptions raised inside each method's try block are
 * passed to ErrorWriter.WriteError instead of reaching the caller, and show up as 0, false, a
 * partial or empty list, or a fresh c_SlidePage.
 */
using System;
using System.Collections.Generic;
using System.Web;

using System.Data.SqlServerCe;
using System.Data;

namespace FavLinks_DAL
{
    public class SlidePage_Management
    {
        /// <summary>
        /// Set once by the constructor and read by every method to open its own connection.
        /// </summary>
        private string connString = "";

        public SlidePage_Management()
        {
            // The file path hangs off the Personal special folder, so a personal folder of D:\Docs
            // gives D:\Docs\Screen-Shot\data\screen_shot.sdf. LCID=1033 fixes the database locale
            // to US English, and Encrypt asks for an encrypted file.
            connString = "Data Source='" + System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) +
                           "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=YOUR_DB_PASSWORD; Encrypt = TRUE;";
        }

        /// <summary>
        /// Maps the row the reader is positioned on, so the caller must have called Read and got
        /// true. A NULL column is skipped and its field keeps c_SlidePage's initial value. The
        /// casts need int, string and DateTime values; any other stored type throws
        /// InvalidCastException, which the calling method catches and logs.
        /// </summary>
        private c_SlidePage Get_Data(SqlCeDataReader reader)
        {
            c_SlidePage o_slidePage = new c_SlidePage();

            if (reader["id"] != System.DBNull.Value)
            {
                o_slidePage.o_id = (int)(reader["id"]);
            }
            if (reader["href"] != System.DBNull.Value)
            {
                o_slidePage.o_href = (string)(reader["href"]);
            }
            if (reader["pageGuid"] != System.DBNull.Value)
            {
                o_slidePage.o_pageGuid = (string)(reader["pageGuid"]);
            }
            if (reader["pageID"] != System.DBNull.Value)
            {
                o_slidePage.o_pageID = (int)(reader["pageID"]);
            }
            if (reader["dateCreated"] != System.DBNull.Value)
            {
                o_slidePage.o_dateCreated = (DateTime)(reader["dateCreated"]);
            }
            if (reader["dateSynced"] != System.DBNull.Value)
            {
                o_slidePage.o_dateSynced = (DateTime)(reader["dateSynced"]);
            }

            return o_slidePage;
        }

    
        /// <summary>
        /// The id column is left out of the INSERT so the database assigns it. Returns that new id,
        /// or 0 when the insert or the id lookup fails.
        /// </summary>
        public int AddNewSlidePage(c_SlidePage p_slidePage)
        {
            int newID = 0;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();

                string sql = "";

                sql += " INSERT INTO SLIDES_PAGE ";
                sql += " ( ";
                sql += " [href], ";
                sql += " [pageGuid], ";
                sql += " [pageID], ";
                sql += " [dateCreated], ";
                sql += " [dateSynced] ";
                sql += " ) ";
                sql += " VALUES ";
                sql += " ( ";
                sql += " @p_href, ";
                sql += " @p_pageGuid, ";
                sql += " @p_pageID, ";
                sql += " @p_dateCreated, ";
                sql += " @p_dateSynced ";
                sql += " ) ";


                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                cmd.Parameters.Add("@p_href", System.Data.SqlDbType.NVarChar).Value = p_slidePage.o_href;
                cmd.Parameters.Add("@p_pageGuid", System.Data.SqlDbType.NVarChar).Value = p_slidePage.o_pageGuid;
                cmd.Parameters.Add("@p_pageID", System.Data.SqlDbType.Int).Value = p_slidePage.o_pageID;
                cmd.Parameters.Add("@p_dateCreated", System.Data.SqlDbType.DateTime).Value = p_slidePage.o_dateCreated;
                cmd.Parameters.Add("@p_dateSynced", System.Data.SqlDbType.DateTime).Value = p_slidePage.o_dateSynced;

                
                cmd.ExecuteNonQuery();

                // @@IDENTITY reports the last identity made on this connection, so it must run on
                // the same still-open connection right after the insert; closing first would lose
                // the value.
                SqlCeCommand findidCom = new SqlCeCommand("SELECT @@IDENTITY AS Id", conn);

                object objID = findidCom.ExecuteScalar();

                if (objID != null)
                {
                    // Going through ToString and int.Parse accepts whatever numeric type the
                    // scalar comes back as. A DBNull result gives empty text, Parse throws, and
                    // the catch leaves newID at 0 even though the row was inserted.
                    newID = int.Parse(objID.ToString());
                }
            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Management:AddNewSlidePage",ex.Message.ToString(),"");
            }
            finally
            {
                // Close is called only when Open succeeded, so a failed Open does not lead to a
                // second failure in finally.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return newID;
        }




        /// <summary>
        /// Overwrites all five data columns of the row whose id equals o_id. The affected-row count
        /// is ignored, so an o_id that matches no row changes nothing and still returns true.
        /// </summary>
        public bool UpdateSlidePage(c_SlidePage p_slidePage)
        {
            // The result is false when the statement fails. Errors also reach the error log.
            bool recordUpdated = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();

                string sql = "";

                sql += " UPDATE SLIDES_PAGE ";
                sql += " SET ";
                sql += " [href] = @p_href, ";
                sql += " [pageGuid] = @p_pageGuid, ";
                sql += " [pageID] = @p_pageID, ";
                sql += " [dateCreated] = @p_dateCreated, ";
                sql += " [dateSynced] = @p_dateSynced ";
                sql += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                // Added by value, so the parameter type is inferred from the int o_id, unlike the
                // typed parameters below.
                cmd.Parameters.Add("@p_id", p_slidePage.o_id);
                cmd.Parameters.Add("@p_href", System.Data.SqlDbType.NVarChar).Value = p_slidePage.o_href;
                cmd.Parameters.Add("@p_pageGuid", System.Data.SqlDbType.NVarChar).Value = p_slidePage.o_pageGuid;
                cmd.Parameters.Add("@p_pageID", System.Data.SqlDbType.Int).Value = p_slidePage.o_pageID;
                cmd.Parameters.Add("@p_dateCreated", System.Data.SqlDbType.DateTime).Value = p_slidePage.o_dateCreated;
                cmd.Parameters.Add("@p_dateSynced", System.Data.SqlDbType.DateTime).Value = p_slidePage.o_dateSynced;
       
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Management:UpdateSlidePage", ex.Message.ToString(), "");
                recordUpdated = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return recordUpdated;
        }

        /// <summary>
        /// Deletes the row with the given id. As with the update, a missing id still returns true
        /// because the affected-row count is not checked.
        /// </summary>
        public bool RemoveSlidePage(int p_slidePageID)
        {
            bool recordUpdated = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();

                string sql = "";

                sql += " DELETE FROM SLIDES_PAGE ";
                sql += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                cmd.Parameters.Add("@p_id", System.Data.SqlDbType.Int).Value = p_slidePageID;

                cmd.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Management:RemoveSlidePage", ex.Message.ToString(), "");
                recordUpdated = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return recordUpdated;
        }

        /// <summary>
        /// With no WHERE clause every row's pageID goes up by one, e.g. pages 1, 2, 3 become 2, 3,
        /// 4, so pageID 1 ends up unused when rows were numbered from 1. Returns false only if the
        /// statement fails.
        /// </summary>
        public bool ShiftSlidesPageToNextPage()
        {
            bool recordUpdated = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();

                string sql = "";

                sql += " UPDATE SLIDES_PAGE ";
                sql += " SET [pageID] = (pageID+1) ";

                SqlCeCommand cmd = new SqlCeCommand(sql,conn);
         
                cmd.ExecuteNonQuery();
            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Management:ShiftSlidesPageToNextPage", ex.Message.ToString(), "");
                recordUpdated = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return recordUpdated;
        }

        
        /// <summary>
        /// Returns every row in ascending pageID order, e.g. stored pageIDs 4, 1, 2 come back as 1,
        /// 2, 4. Rows are added one by one, so an error mid-read returns the rows read so far.
        /// </summary>
        public List<c_SlidePage> Get_AllSlidesPageList()
        {
            List<c_SlidePage> slidesPage = new List<c_SlidePage>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string sql = "";

                sql += " SELECT * FROM SLIDES_PAGE ";
                sql += " ORDER BY PageID ASC ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    slidesPage.Add(Get_Data(reader));
                }
            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Management:Get_AllSlidesPageList", ex.Message.ToString(), "");
            }
            finally
            {
                // The reader is closed before the connection, and only if ExecuteReader got far
                // enough to create it.
                if (reader != null)
                {
                    reader.Close();
                }

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return slidesPage;
        }

        /// <summary>
        /// Returns a fresh c_SlidePage when no row has that id or the query fails, so callers can
        /// only tell a miss by its field values.
        /// </summary>
        public c_SlidePage GetSlidePageByID(int p_slidePageID)
        {
            c_SlidePage slidePage = new c_SlidePage();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string sql = "";

                sql += " SELECT * FROM SLIDES_PAGE ";
                sql += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                cmd.Parameters.Add("@p_id", System.Data.SqlDbType.Int).Value = p_slidePageID;

                reader = cmd.ExecuteReader();
                // Each matching row overwrites the previous result, so if several rows matched,
                // the last one read would be returned.
                while (reader.Read())
                {
                    slidePage = Get_Data(reader);
                }

            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Manager:GetSlidePageByID", ex.Message.ToString(), "");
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
            return slidePage;
        }

        /// <summary>
        /// Looks a row up by its page number instead of its id. Several rows can share a pageID,
        /// and with no ORDER BY the last row the reader returns wins.
        /// </summary>
        public c_SlidePage GetSlidePageBy_PageID(int p_slidePageID)
        {
            c_SlidePage slidePage = new c_SlidePage();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string sql = "";

                sql += " SELECT * FROM SLIDES_PAGE ";
                sql += " WHERE pageID = @p_pageID ";

                SqlCeCommand cmd = new SqlCeCommand(sql, conn);

                cmd.Parameters.Add("@p_pageID", System.Data.SqlDbType.Int).Value = p_slidePageID;

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    slidePage = Get_Data(reader);
                }

            }
            catch (System.Exception ex)
            {
                ErrorWriter.WriteError("SlidePage_Manager:GetSlidePageBy_PageID", ex.Message.ToString(), "");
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
            return slidePage;
        }
    }
}
