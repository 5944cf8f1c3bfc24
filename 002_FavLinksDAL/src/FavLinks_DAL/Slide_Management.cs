/*
 * Stores slides in the SLIDES table of the same SQL Server Compact file that the analytics code
 * opens. Each slide has href, img, page, rank, creation and sync dates, and X/Y coordinates. The
 * writes cover insert, full update, position-only update, delete, a rank increment, and moving
 * every slide one page up. The reads return all slides, one page's slides (optionally filtered by
 * keyword), the highest page number, or one slide by id. Every method opens its own connection and
 * closes it and any reader in finally. Failure is logged through ErrorWriter and shows as 0,
 * false, an empty or partial list, or a blank slide, never as an exception. Get_Data turns each
 * row into a c_Slide, and GetSorting supplies the ORDER BY text for the list queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlServerCe;

namespace FavLinks_DAL
{
    public class Slide_Management
    {
        /// <summary>
        /// Set once in the constructor and shared by every method. No connection is held open
        /// between calls.
        /// </summary>
        private string connString = "";

        public Slide_Management()
        {
            // Points at screen_shot.sdf in Screen-Shot\data under the user's Personal folder, the
            // same path the analytics code builds.
            connString = "Data Source='" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";
        }

        // Get Data_Entity from Reader
        private c_Slide Get_Data(SqlCeDataReader reader)
        {
            // NULL columns keep the c_Slide defaults. The casts need exact types: page and rank
            // must come back as int, X and Y as double (a SQL float), and the dates as DateTime.
            // Otherwise an InvalidCastException stops the caller's read loop, and the caller logs
            // it.
            c_Slide SlideRecord = new c_Slide();

            if (reader["id"] != DBNull.Value)
            {
                SlideRecord.o_id = (int)reader["id"];
            }

            if (reader["href"] != DBNull.Value)
            {
                SlideRecord.o_href = (string)reader["href"];
            }

            if (reader["img"] != DBNull.Value)
            {
                SlideRecord.o_img = (string)reader["img"];
            }

            if (reader["page"] != DBNull.Value)
            {
                SlideRecord.o_page = (int)reader["page"];
            }

            if (reader["rank"] != DBNull.Value)
            {
                SlideRecord.o_rank = (int)reader["rank"];
            }

            if (reader["dateCreated"] != DBNull.Value)
            {
                SlideRecord.o_dateCreated = (DateTime)reader["dateCreated"];
            }

            if (reader["dateSynced"] != DBNull.Value)
            {
                SlideRecord.o_dateSynced = (DateTime)reader["dateSynced"];
            }


            if (reader["X"] != DBNull.Value)
            {
                SlideRecord.o_X = (double)reader["X"];
            }


            if (reader["Y"] != DBNull.Value)
            {
                SlideRecord.o_Y = (double)reader["Y"];
            }

            return SlideRecord;
        }

        #region RECORD MANAGEMENT

        // Add record to DB
        public int AddNewSlide(c_Slide p_slide)
        {
            // Stays 0 when anything fails, so 0 means that no row was added or that its new id
            // could not be read.
            int a_recordID = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlExe = "";
                sqlExe += " INSERT INTO SLIDES ";
                sqlExe += " ( ";

                // id is omitted so the table assigns it. X and Y are bound as Float below, which
                // matches the double fields that Get_Data reads back.
                sqlExe += " [href], ";
                sqlExe += " [img], ";
                sqlExe += " [page], ";
                sqlExe += " [rank], ";
                sqlExe += " [dateCreated], ";
                sqlExe += " [dateSynced], ";
                sqlExe += " [X], ";
                sqlExe += " [Y] ";
                sqlExe += " ) ";
                sqlExe += " VALUES ";
                sqlExe += " ( ";

                sqlExe += " @p_href, ";
                sqlExe += " @p_img, ";
                sqlExe += " @p_page, ";
                sqlExe += " @p_rank, ";
                sqlExe += " @p_dateCreated, ";
                sqlExe += " @p_dateSynced, ";
                sqlExe += " @p_X, ";
                sqlExe += " @p_Y ";

                sqlExe += " ) ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_href", SqlDbType.NVarChar).Value = p_slide.o_href;
                cmd.Parameters.Add("@p_img", SqlDbType.NVarChar).Value = p_slide.o_img;
                cmd.Parameters.Add("@p_page", SqlDbType.Int).Value = p_slide.o_page;
                cmd.Parameters.Add("@p_rank", SqlDbType.Int).Value = p_slide.o_rank;
                cmd.Parameters.Add("@p_dateCreated", SqlDbType.DateTime).Value = p_slide.o_dateCreated;
                cmd.Parameters.Add("@p_dateSynced", SqlDbType.DateTime).Value = p_slide.o_dateSynced;
                cmd.Parameters.Add("@p_X", SqlDbType.Float).Value = p_slide.o_X;
                cmd.Parameters.Add("@p_Y", SqlDbType.Float).Value = p_slide.o_Y;

                cmd.ExecuteNonQuery();

                // Read on the same open connection straight after the insert, so it reports this
                // row's id. The value is parsed from its text form, so an identity of 17 returns
                // 17.
                SqlCeCommand cmd2 = new SqlCeCommand("SELECT @@IDENTITY AS Id", conn);

                object result = cmd2.ExecuteScalar();
                if (result != null)
                {
                    a_recordID = int.Parse(result.ToString());
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:AddNewSlide", ex.Message.ToString(), "");
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_recordID;
        }

        // UPDATE SLIDE
        public bool UpdateSlide(c_Slide p_slide)
        {
            // This flag is set to false when the update fails, and the error goes to the error
            // log.
            bool a_isOk = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlExe = "";

                // Every column except id is overwritten. The caller should pass a fully loaded
                // slide, such as one from GetSlideByID, because fields left at their defaults
                // replace the stored values. An id that matches no row changes nothing and still
                // returns true.
                sqlExe += " UPDATE SLIDES ";
                sqlExe += " SET ";
                sqlExe += " [href] = @p_href, ";
                sqlExe += " [img] = @p_img, ";
                sqlExe += " [page] = @p_page, ";
                sqlExe += " [rank] = @p_rank, ";
                sqlExe += " [dateCreated] = @p_dateCreated, ";
                sqlExe += " [dateSynced] = @p_dateSynced, ";
                sqlExe += " [X] = @p_X, ";
                sqlExe += " [Y] = @p_Y";
                sqlExe += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_slide.o_id;
                cmd.Parameters.Add("@p_href", SqlDbType.NVarChar).Value = p_slide.o_href;
                cmd.Parameters.Add("@p_img", SqlDbType.NVarChar).Value = p_slide.o_img;
                cmd.Parameters.Add("@p_page", SqlDbType.Int).Value = p_slide.o_page;
                cmd.Parameters.Add("@p_rank", SqlDbType.Int).Value = p_slide.o_rank;
                cmd.Parameters.Add("@p_dateCreated", SqlDbType.DateTime).Value = p_slide.o_dateCreated;
                cmd.Parameters.Add("@p_dateSynced", SqlDbType.DateTime).Value = p_slide.o_dateSynced;
                cmd.Parameters.Add("@p_X", SqlDbType.Float).Value = p_slide.o_X;
                cmd.Parameters.Add("@p_Y", SqlDbType.Float).Value = p_slide.o_Y;

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:UpdateSlide", ex.Message.ToString(), "");
                a_isOk = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_isOk;
        }

        // UPDATE SLIDE POSITION
        public bool UpdateSlidePosition(c_Slide p_slide)
        {
            // Only X and Y change, and page, rank, href, img and the dates stay as stored. Like
            // UpdateSlide, this returns true unless the command throws, even when no row has the
            // id.
            bool a_isOk = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlExe = "";
                sqlExe += " UPDATE SLIDES ";
                sqlExe += " SET  ";
                sqlExe += " X = @p_X,  ";
                sqlExe += " Y = @p_Y  ";
                sqlExe += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_slide.o_id;
                cmd.Parameters.Add("@p_X", SqlDbType.Float).Value = p_slide.o_X;
                cmd.Parameters.Add("@p_Y", SqlDbType.Float).Value = p_slide.o_Y;

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:UpdateSlide", ex.Message.ToString(), "");
                a_isOk = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_isOk;
        }


        // REMOVE SLIDE
        public bool RemoveSlide(int p_slideID)
        {
            // Returns true even when the id does not exist, and false when the delete fails.
            bool a_isOk = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlExe = "";
                sqlExe += " DELETE FROM SLIDES ";
                sqlExe += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_slideID;

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:RemoveSlide", ex.Message.ToString(), "");
                a_isOk = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_isOk;
        }

        // SLIDE RANK +1
        public bool SlideRankPlusOne(c_Slide p_slide)
        {
            bool a_isOk = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlExe = "";

                // Only o_id of the passed slide is used. The increment happens in SQL, so a stored
                // rank of 4 becomes 5 whatever rank p_slide holds, and two calls give 6. A NULL
                // rank stays NULL, because NULL+1 is NULL.
                sqlExe += " UPDATE SLIDES ";
                sqlExe += " SET  ";
                sqlExe += " rank = (rank+1) ";
                sqlExe += " WHERE id = @p_id ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_id", SqlDbType.Int).Value = p_slide.o_id;

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:LinkRankPlusOne", ex.Message.ToString(), "");
                a_isOk = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_isOk;
        }

        // SHIFT SLIDES PAGE TO NEXT PAGE
        public bool ShiftSlidesPageToNextPage()
        {
            bool a_isOk = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sqlExe = "";

                // There is no WHERE clause, so every row moves in one statement. For example,
                // slides on pages 1 and 2 end up on pages 2 and 3, which leaves page 1 with no
                // slides.
                sqlExe += " UPDATE SLIDES ";
                sqlExe += " SET  ";
                sqlExe += " page = (page+1) ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:ShiftSlidesPageToNextPage", ex.Message.ToString(), "");
                a_isOk = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_isOk;
        }


        #endregion

        #region SELECT METHODS

        /// <summary>
        /// Maps an order key to an ORDER BY clause that goes after the FROM and WHERE text. Keys
        /// match exactly and case-sensitively, and any other value, including null, falls through
        /// to dateCreated DESC. The clause is built from fixed strings only, so p_order itself
        /// never reaches the SQL text.
        /// </summary>
        private string GetSorting(string p_order)
        {
            string ssql = "";
            switch (p_order)
            {

                //// Date Increasing
                case "OldToNew":
                    // Sorts by id, not by dateCreated, so the date order holds only as far as ids
                    // rise with each insert.
                    ssql += " ORDER BY [id] ASC ";
                    break;


                //// Date Descending
                case "NewToOld":
                    ssql += " ORDER BY [id] DESC ";
                    break;


                //// Rank Descending
                case "TopVisited":
                    ssql += " ORDER BY [rank] DESC ";
                    break;


                //// CUSTOM ORDER
                case "CustomOrder":
                    ssql += " ORDER BY [order] ASC ";
                    break;

                default:
                    ssql += " ORDER BY [dateCreated] DESC ";
                    break;
            }
            return ssql;
        }


        // GET ALL SLIDES  WITH ORDER
        public List<c_Slide> Get_AllSlidesList(string p_order = "NewToOld")
        {
            // The default key NewToOld gives the highest id first. If reading fails partway, the
            // slides read so far are returned and the error is logged.
            List<c_Slide> a_Slides = new List<c_Slide>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sqlExe = "";
                sqlExe += " SELECT * FROM SLIDES ";
                sqlExe += GetSorting(p_order);

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    a_Slides.Add(Get_Data(reader));
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:Get_AllSlidesList", ex.Message.ToString(), "");
            }
            finally
            {
                // The reader is closed before its connection. Both null and state checks cover the
                // case where Open or ExecuteReader threw before either was ready.
                if (reader != null)
                {
                    reader.Close();
                }

                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return a_Slides;
        }


        // GET SLIDES LIST
        public List<c_Slide> Get_SlidesList_ForPage(int page_id, string p_order = "NewToOld")
        {
            // Returns only the slides whose page equals page_id. A page number with no slides
            // gives an empty list, not an error.
            List<c_Slide> a_Slides = new List<c_Slide>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sqlExe = "";
                sqlExe += " SELECT * FROM SLIDES ";
                sqlExe += " WHERE page = @p_page_id ";
                sqlExe += GetSorting(p_order);

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);
                cmd.Parameters.Add("@p_page_id", SqlDbType.Int).Value = page_id;

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    a_Slides.Add(Get_Data(reader));
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:Get_SlidesList_ForPage", ex.Message.ToString(), "");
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
            return a_Slides;
        }



        // GET SLIDES LIST FOR PAGE AND LINK TYPE / KEYWORD
        public List<c_Slide> Get_SlidesList_ForPage(int page_id, int keyword_id, string p_order = "NewToOld")
        {
            List<c_Slide> a_Slides = new List<c_Slide>();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sqlExe = "";
                // Each LINK_KEYWORDS row carrying the keyword is matched to the slide whose id
                // equals its link_id, and only slides on the requested page are kept. A slide
                // matched by two such rows is returned twice.
                sqlExe += " SELECT SL.* FROM LINK_KEYWORDS AS LK ";
                sqlExe += " LEFT JOIN SLIDES AS SL ON SL.id = LK.link_id ";
                sqlExe += " WHERE LK.keyword_id = @p_keyword_id AND page = @p_page_id ";
                sqlExe += GetSorting(p_order);

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);
                cmd.Parameters.Add("@p_page_id", SqlDbType.Int).Value = page_id;
                cmd.Parameters.Add("@p_keyword_id", SqlDbType.Int).Value = keyword_id;

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    a_Slides.Add(Get_Data(reader));
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:Get_SlidesList_ForPage", ex.Message.ToString(), "");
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
            return a_Slides;
        }


        // GET HOW MANY PAGES THERE ARE
        public int Get_SlidePagesNum()
        {
            int p_elemNum = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sqlExe = "";
                // Gives the highest page number in use, not the count of distinct pages. Slides on
                // pages 1 and 4 give 4.
                sqlExe += " SELECT MAX(page) AS ElemNum FROM SLIDES ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // On an empty table, MAX returns NULL, so this test leaves the result at 0
                    // instead of failing the cast.
                    if (reader["ElemNum"] != DBNull.Value)
                    {
                        p_elemNum = (int)reader["ElemNum"];
                    }
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Management:Get_SlidePagesNum", ex.Message.ToString(), "");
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
            return p_elemNum;
        }


        // Get Slide by ID
        public c_Slide GetSlideByID(int p_slideID)
        {
            // Starts as a blank c_Slide, so a missing id or a failed query returns a fresh object
            // with its default field values, not null.
            c_Slide Slide_Record = new c_Slide();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;

            try
            {
                conn.Open();

                string sqlExe = "";
                sqlExe += " SELECT * FROM SLIDES ";
                sqlExe += " WHERE id = @p_slideID ";

                SqlCeCommand cmd = new SqlCeCommand(sqlExe, conn);

                cmd.Parameters.Add("@p_slideID", SqlDbType.Int).Value = p_slideID;

                reader = cmd.ExecuteReader();
                // If several rows matched, the last one read would be the one returned.
                while (reader.Read())
                {
                    Slide_Record = Get_Data(reader);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Slide_Manager:GetSlideByID", ex.Message.ToString(), "");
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
            return Slide_Record;
        }

        #endregion

    }
}
