/*
 * Reads, updates and inserts one row of per-link player layout in the SETTINGS_PL table of a local
 * SQL Server Compact database, keyed by LINK_ID. Each public method opens its own connection from
 * the string built in the constructor and runs one parameterized command. It sends any exception
 * to ErrorWriter instead of throwing, and closes the connection in finally. GetPlayerSettings maps
 * the row through Get_Data into a c_PlayerSettings. SavePlayerSettings only updates an existing
 * row, so AddNewPlayerSettings must have created that row first.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.Windows;

namespace FavLinks_DAL
{
    public class PlayerSettings_Manager
    {
        #region Member Variables
        /// <summary>
        /// Built once per instance by the constructor and reused by every method; each call still
        /// opens and closes its own connection with it.
        /// </summary>
        private string connString = "";
        #endregion

        #region Constructors
        public PlayerSettings_Manager()
        {
            // The .sdf file is placed under the current user's Personal folder, so each Windows
            // user gets a separate store; because Encrypt is TRUE, the file opens only with the
            // same password it was created with.
            connString = "Data Source='" + Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'" + "; LCID=1033; " +
                // Specify the database password
                " Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";        
        }
        #endregion

        #region Internal Methodes
        /// <summary>
        /// Copies one row into a new c_PlayerSettings; a NULL column leaves that field as the new
        /// object holds it. The casts unbox, so each column must come back as exactly int, as
        /// double for Z, or as a value that unboxes to PlayerSize for PSize; otherwise an
        /// InvalidCastException reaches the caller's catch and is logged.
        /// </summary>
        private c_PlayerSettings Get_Data(SqlCeDataReader reader)
        {
            c_PlayerSettings p_playerSettings = new c_PlayerSettings();

            if (reader["LINK_ID"] != System.DBNull.Value)
            {
                p_playerSettings.o_link_id = (int)reader["LINK_ID"];
            }
            if (reader["WX"] != System.DBNull.Value)
            {
                p_playerSettings.o_windowX = (int)reader["WX"];
            }
            if (reader["WY"] != System.DBNull.Value)
            {
                p_playerSettings.o_windowY = (int)reader["WY"];
            }
            if (reader["TO"] != System.DBNull.Value)
            {
                p_playerSettings.o_topOffset = (int)reader["TO"];
            }
            if (reader["LO"] != System.DBNull.Value)
            {
                p_playerSettings.o_leftOffeset = (int)reader["LO"];
            }
            if (reader["Z"] != System.DBNull.Value)
            {
                p_playerSettings.o_zoom = (double)reader["Z"];
            }
            if (reader["PSize"] != System.DBNull.Value)
            {
                p_playerSettings.o_playerSize = (PlayerSize)reader["PSize"];
            }
            if (reader["BW"] != System.DBNull.Value)
            {
                p_playerSettings.o_browserWidth = (int)reader["BW"];
            }
            if (reader["BH"] != System.DBNull.Value)
            {
                p_playerSettings.o_browserHeight = (int)reader["BH"];
            }

            return p_playerSettings;
        }
        #endregion Internal Methodes      

        #region Exposed Methodes

        /// <summary>
        /// Returns a fresh default c_PlayerSettings both when no row has link_id and when the query
        /// throws, so the result alone does not tell a missing row from an error.
        /// </summary>
        public c_PlayerSettings GetPlayerSettings(int link_id)
        {
            c_PlayerSettings p_playerSettings = new c_PlayerSettings();

            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {

                conn.Open();

                string sql = "";
                sql += " SELECT * FROM SETTINGS_PL ";
                sql += " WHERE LINK_ID = @p_link_id ";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_link_id", SqlDbType.Int).Value = link_id;

                reader = comm.ExecuteReader();

                // If several rows share the LINK_ID, each one overwrites the previous one, so the
                // last row read is returned.
                while (reader.Read())
                {
                    p_playerSettings = Get_Data(reader);
                }
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("PlayerSettings_Manager:GetPlayerSettings", ex.Message.ToString(), "");
            }
            finally
            {
                // The reader is closed before its connection; it is still null if Open or
                // ExecuteReader threw, hence the check.
                if (reader != null)
                {
                    reader.Close();
                }
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return p_playerSettings;
        }

        /// <summary>
        /// Returns true whenever the UPDATE runs without an exception, including when no row
        /// matches o_link_id and nothing changes; only an exception yields false.
        /// </summary>
        public bool SavePlayerSettings(c_PlayerSettings p_playerSettings)
        {
            bool ret = true;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                // Column names are bracketed so that TO, a reserved word in SQL, parses as an
                // identifier.
                sql += " UPDATE SETTINGS_PL ";
                sql += " SET ";
                sql += " [WX] = @p_WX, ";
                sql += " [WY] = @p_WY, ";
                sql += " [TO] = @p_TO, ";
                sql += " [LO] = @p_LO, ";
                sql += " [Z] = @p_Z, ";
                sql += " [PSize] = @p_PSize, ";
                sql += " [BW] = @p_BW, ";
                sql += " [BH] = @p_BH ";
                sql += "   WHERE LINK_ID = @p_link_id ";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_link_id", SqlDbType.Int).Value = p_playerSettings.o_link_id;
                comm.Parameters.Add("@p_WX", SqlDbType.Int).Value = p_playerSettings.o_windowX;
                comm.Parameters.Add("@p_WY", SqlDbType.Int).Value = p_playerSettings.o_windowY;
                comm.Parameters.Add("@p_TO", SqlDbType.Int).Value = p_playerSettings.o_topOffset;
                comm.Parameters.Add("@p_LO", SqlDbType.Int).Value = p_playerSettings.o_leftOffeset;
                // SqlDbType.Float is the 8-byte floating type, matching the double that Get_Data
                // reads back from Z.
                comm.Parameters.Add("@p_Z", SqlDbType.Float).Value = p_playerSettings.o_zoom;
                // The enum is stored as its int value, so a member whose value is 2 is written as
                // 2; Get_Data casts it back to PlayerSize.
                comm.Parameters.Add("@p_PSize", SqlDbType.Int).Value = (int)p_playerSettings.o_playerSize;
                comm.Parameters.Add("@p_BW", SqlDbType.Int).Value = p_playerSettings.o_browserWidth;
                comm.Parameters.Add("@p_BH", SqlDbType.Int).Value = p_playerSettings.o_browserHeight;

                comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("PlayerSettings_Manager:SavePlayerSettings", ex.Message.ToString(), "");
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
        /// Inserts a row under the caller-supplied o_link_id. The key comes from the link, not from
        /// the table, so every field here, including LINK_ID, must be filled by the caller.
        /// Returns the number of rows stored; exceptions are logged and 0 is returned.
        /// </summary>
        public int AddNewPlayerSettings(c_PlayerSettings p_playerSettings)
        {
            int ret = 0;

            SqlCeConnection conn = new SqlCeConnection(connString);

            try
            {
                conn.Open();

                string sql = "";
                sql += " INSERT INTO SETTINGS_PL ";
                sql += " ( ";
                sql += " [LINK_ID], ";
                sql += " [WX], ";
                sql += " [WY], ";
                sql += " [TO], ";
                sql += " [LO], ";
                sql += " [Z], ";
                sql += " [PSize], ";
                sql += " [BW], ";
                sql += " [BH] ";
                sql += " ) VALUES ( ";
                sql += " @p_link_id, ";
                sql += " @p_WX, ";
                sql += " @p_WY, ";
                sql += " @p_TO, ";
                sql += " @p_LO, ";
                sql += " @p_Z, ";
                sql += " @p_PSize, ";
                sql += " @p_BW, ";
                sql += " @p_BH ";
                sql += " )";

                SqlCeCommand comm = new SqlCeCommand(sql, conn);
                comm.Parameters.Add("@p_link_id", SqlDbType.Int).Value = p_playerSettings.o_link_id;
                comm.Parameters.Add("@p_WX", SqlDbType.Int).Value = p_playerSettings.o_windowX;
                comm.Parameters.Add("@p_WY", SqlDbType.Int).Value = p_playerSettings.o_windowY;
                comm.Parameters.Add("@p_TO", SqlDbType.Int).Value = p_playerSettings.o_topOffset;
                comm.Parameters.Add("@p_LO", SqlDbType.Int).Value = p_playerSettings.o_leftOffeset;
                comm.Parameters.Add("@p_Z", SqlDbType.Float).Value = p_playerSettings.o_zoom;
                comm.Parameters.Add("@p_PSize", SqlDbType.Int).Value = (int)p_playerSettings.o_playerSize;
                comm.Parameters.Add("@p_BW", SqlDbType.Int).Value = p_playerSettings.o_browserWidth;
                comm.Parameters.Add("@p_BH", SqlDbType.Int).Value = p_playerSettings.o_browserHeight;

                // ExecuteNonQuery returns the number of rows affected, 1 for this single-row
                // insert; any exception skips this assignment and leaves ret at 0.
                ret = comm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("PlayerSettings_Manager:AddNewPlayerSettings", ex.Message.ToString(), "");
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

        #endregion Exposed Methodes      
    }
}
