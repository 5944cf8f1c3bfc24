/*
 * Manages rows of the PROFILES table in the same local SQL Server Compact database: it adds,
 * renames, deletes, lists and fetches profiles by id. Every public method opens a connection from
 * the constructor's string, runs its command, sends any exception to ErrorWriter and closes the
 * connection in finally. Failures therefore show up only as default return values. Get_Data maps
 * the id and name columns into c_Profile, and GetSorting turns a named order into the ORDER BY
 * clause that GetProfilesList appends.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;

namespace FavLinks_DAL
{
    public class Profile_Management
    {
        #region Member Variables
        private string connString = "";
        #endregion

        #region Constructors
        public Profile_Management()
        {
              // Same connection string that PlayerSettings_Manager builds, so both classes work on
              // one database file in the user's Personal folder.
              connString = "Data Source='" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'" + "; LCID=1033; " +
                // Specify the database password
                " Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";
        }
        #endregion

        #region Internal Methodes
        /// <summary>
        /// Only id and name are copied, and any other columns that SELECT * returns are ignored. A
        /// NULL column leaves that field as the new c_Profile holds it.
        /// </summary>
        private c_Profile Get_Data(SqlCeDataReader reader)
        {
            c_Profile p_Profile = new c_Profile();

            if (reader["id"] != System.DBNull.Value)
            {
                p_Profile.o_Profile_ID = (int)reader["id"];
            }
            if (reader["name"] != System.DBNull.Value)
            {
                p_Profile.o_Profile_Name = (string)reader["name"];
            }

            return p_Profile;
        }
        #endregion Internal Methodes      

        #region Exposed Methodes
        /// <summary>
        /// Returns the new row's id, or 0 if the insert, the id query or the parse throws.
        /// </summary>
        public int AddNewProfile(c_Profile p_profile)
        {
            int ret = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " INSERT INTO PROFILES ";
                sql += " ( ";
                sql += " [name] ";
                sql += " ) ";
                sql += " VALUES ";
                sql += " ( ";
                sql += " @p_name ";
                sql += " ) ";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_name", SqlDbType.NVarChar).Value = p_profile.o_Profile_Name;

                comm.ExecuteNonQuery();

                // @@IDENTITY is read on the same still-open connection because it reports the last
                // identity value generated in that session; a new connection would not see this
                // insert's id.
                SqlCeCommand comm2 = new SqlCeCommand("SELECT @@IDENTITY AS Id", conn);

                object id = comm2.ExecuteScalar();

                if (id != null)
                {
                    // The scalar is converted through its text form, so a numeric 7 becomes the
                    // int 7; text that does not parse throws, is logged, and leaves ret at 0.
                    ret = int.Parse(id.ToString());
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Profile_Manangement:AddNewCategory", ex.Message.ToString(), "");
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return ret;

        }
        /// <summary>
        /// Renames the profile whose id is o_Profile_ID; returns true unless an exception occurs,
        /// even when no row has that id.
        /// </summary>
        public bool UpdateProfile(c_Profile p_profile)
        {
            bool ret = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " UPDATE PROFILES ";
                sql += " SET ";
                sql += " [name] = @p_name ";
                sql += "   WHERE id = @p_id ";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_id", SqlDbType.Int).Value = p_profile.o_Profile_ID;
                comm.Parameters.Add("@p_name", SqlDbType.NVarChar).Value = p_profile.o_Profile_Name;


                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Profile_Manangement:UpdateProfile", ex.Message.ToString(), "");
                ret = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return ret;
        }
        /// <summary>
        /// Deletes by id only and returns true unless an exception occurs, including when no row
        /// matched.
        /// </summary>
        public bool RemoveProfile(int p_profile_ID)
        {
            bool ret = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " DELETE FROM PROFILES ";
                sql += " WHERE [id] = @p_id ";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_id", SqlDbType.Int).Value = p_profile_ID;

                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Profile_Manangement:RemoveProfile", ex.Message.ToString(), "");
                ret = false;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return ret;
        }
        /// <summary>
        /// Maps a sort name to a fixed ORDER BY clause, so the caller's string never enters the SQL
        /// text. An unrecognized or null p_order falls to default, which orders by dateCreated
        /// newest first; for example "TopVisited" yields " ORDER BY [rank] DESC ".
        /// </summary>
        private string GetSorting(string p_order)
        {
            string str = "";

            switch (p_order)
            {
                case "OldToNew":
                    str += " ORDER BY [id] ASC ";
                    break;
                case "NewToOld":
                    str += " ORDER BY [id] DESC ";
                    break;
                case "TopVisited":
                    str += " ORDER BY [rank] DESC ";
                    break;
                case "CustomOrder":
                    // ORDER is a reserved word in SQL, so the column name must be bracketed.
                    str += " ORDER BY [order] ASC ";
                    break;
                default:
                    str += " ORDER BY [dateCreated] DESC ";
                    break;
            }

            return str;
        }

        /// <summary>
        /// Rows come back sorted by p_order. The synthetic entry is inserted at index 0 after all
        /// rows are read, so it is always first on success. If the query throws partway, the list
        /// holds only the rows read so far, without that entry.
        /// </summary>
        public List<c_Profile> GetProfilesList(string p_order = "NewToOld")
        {
            List<c_Profile> p_profileList = new List<c_Profile>();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string sql = "";
                sql += " SELECT * FROM PROFILES ";
                // With the default argument "NewToOld" this appends ORDER BY [id] DESC, which puts
                // the highest ids first.
                sql += GetSorting(p_order);

                SqlCeCommand comm = new SqlCeCommand(sql, conn);

                reader = comm.ExecuteReader();

                while (reader.Read())
                {
                   p_profileList.Add(Get_Data(reader));
                }

                c_Profile p_AllProfs = new c_Profile();

                // Id 0 and the fixed name mark this entry, which is not a row in PROFILES.
                p_AllProfs.o_Profile_ID = 0;
                p_AllProfs.o_Profile_Name = "All Profiles";

                p_profileList.Insert(0,p_AllProfs);

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Profile_Management:GetProfilesList", ex.Message.ToString(), "");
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

            return p_profileList;
        }

        /// <summary>
        /// Returns a new c_Profile as constructed when no row has p_profID or the query throws; if
        /// several rows match, the last one read is returned.
        /// </summary>
        public c_Profile GetProfileByID(int p_profID)
        {
            c_Profile p_prof = new c_Profile();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string sql = "";
                sql += " SELECT * FROM PROFILES ";
                sql += " WHERE id = @p_profID ";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_profID", SqlDbType.Int).Value = p_profID;

                reader = comm.ExecuteReader();

                while (reader.Read())
                {
                    p_prof = Get_Data(reader);
                }

            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Profile_Management:GetProfileByID", ex.Message.ToString(), "");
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

            return p_prof;

        }
        #endregion Exposed Methodes
    }
}
