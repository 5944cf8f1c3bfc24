/*
 * Reads and writes the application's settings record in a SQL Server Compact database file kept
 * under the user's Personal folder. GetUserSettings selects every row of SETTINGS and maps each
 * one through Get_Data. SaveUserSettings writes the object's fields back with a single
 * parameterized UPDATE. Each public call opens its own connection from the string built in the
 * constructor and closes it in a finally block, so no connection is shared between calls.
 * Exceptions are never rethrown: they are passed to ErrorWriter, and the caller gets a default
 * object or false instead.
 */
using System.Data.SqlServerCe;
using System;
using System.Data;

namespace FavLinks_DAL
{
    public class UserSettings_Manager
    {
        /// <summary>
        /// Set once in the constructor; every public method builds a fresh SqlCeConnection from it.
        /// </summary>
        private string connString = "";

        public UserSettings_Manager()
        {
            // The file path is Personal + \Screen-Shot\data\screen_shot.sdf, so if Personal
            // resolves to D:\Docs the database is D:\Docs\Screen-Shot\data\screen_shot.sdf.
            // LCID=1033 fixes the locale, and Encrypt = TRUE opens the file as an encrypted
            // database.
            connString = @"Data Source='" + Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + "\\Screen-Shot\\data\\screen_shot.sdf'; LCID=1033;  Password=DB_PASSWORD_PLACEHOLDER; Encrypt = TRUE;";
        }
        #region Explicit User_Settings Methods
        /// <summary>
        /// Maps the reader's current row onto a new c_UserSettings. A DBNull column leaves that
        /// field at whatever the c_UserSettings constructor gave it. The casts expect every column
        /// to be a string except CurrentProfile, which is an int. A column of another type throws
        /// InvalidCastException, which GetUserSettings catches and logs.
        /// </summary>
        private c_UserSettings Get_Data(SqlCeDataReader reader)
        {
            c_UserSettings _UserSettings = new c_UserSettings();
            if (reader["KeysCombination"] != DBNull.Value) _UserSettings.o_KeysCombination = (string)reader["KeysCombination"];
            if (reader["CategoriesLayout"] != DBNull.Value) _UserSettings.o_CategoriesLayout = (string)reader["CategoriesLayout"];
            if (reader["WindowPositionTopMost"] != DBNull.Value) _UserSettings.o_WindowPositionTopMost = (string)reader["WindowPositionTopMost"];
            if (reader["SyncEnabled"] != DBNull.Value) _UserSettings.o_SyncEnabled = (string)reader["SyncEnabled"];
            if (reader["User_GUID"] != DBNull.Value) _UserSettings.o_User_GUID = (string)reader["User_GUID"];
            if (reader["Order"] != DBNull.Value) _UserSettings.o_Order = (string)reader["Order"];
            if (reader["SubmitExceptions"] != DBNull.Value) _UserSettings.o_SubmitExceptions = (string)reader["SubmitExceptions"];
            if (reader["AutoStartUp"] != DBNull.Value) _UserSettings.o_AutoStartUp = (string)reader["AutoStartUp"];
            // Read as int here and written back as SqlDbType.Int in SaveUserSettings, so the
            // column type must stay an integer in both places.
            if (reader["CurrentProfile"] != DBNull.Value) _UserSettings.o_CurrentProfile = (int)reader["CurrentProfile"];
            if (reader["PlayBrowserVersion"] != DBNull.Value) _UserSettings.o_PlayBrowserVersion = (string)reader["PlayBrowserVersion"];
            // Browsers is stored as comma-separated name=path pairs. For example,
            // "A=C:\a.exe,B=C:\b.exe" yields two c_Browser entries, A and B.
            if (reader["Browsers"] != DBNull.Value)
            {
                string browsers = (string)reader["Browsers"];
                string[] arr = browsers.Split(',');
                foreach (string str in arr)
                {
                    // Only arr2[0] and arr2[1] are used, so "X=a=b" stores the path "a". An entry
                    // with no '=' has length 1 and is skipped.
                    string[] arr2 = str.Split('=');
                    // The empty catch swallows a failure on one entry, so the remaining entries
                    // are still parsed.
                    try
                    {
                        if (arr2.Length > 1)
                        {
                            c_Browser browser = new c_Browser();
                            browser.o_BrowserName = arr2[0];
                            browser.o_BrowserPath = arr2[1];
                            _UserSettings.o_browsers_arr.Add(browser);
                        }
                    }
                    catch (Exception ex)
                    { }
                }
            }

            if (reader["EnableAnalytics"] != DBNull.Value) _UserSettings.o_EnableAnalytics = (string)reader["EnableAnalytics"];
            return _UserSettings;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Returns a fresh c_UserSettings when SETTINGS is empty or the query fails. Otherwise it
        /// returns the data from the rows that were read.
        /// </summary>
        public c_UserSettings GetUserSettings()
        {
            c_UserSettings val = new c_UserSettings();
            SqlCeConnection conn = new SqlCeConnection(connString);
            SqlCeDataReader reader = null;
            try
            {
                conn.Open();

                string str = "";
                str += " SELECT * FROM SETTINGS ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);
                reader = cmd.ExecuteReader();

                // If SETTINGS holds more than one row, each row overwrites val, so the last row
                // read is returned. SELECT * has no ORDER BY, so which row comes last is not
                // defined.
                while (reader.Read())
                {
                    val = Get_Data(reader);
                }

            }
            catch (Exception ex)
            {
                // Only the message is logged. The method still returns val, which is the default
                // object or whatever was read before the failure.
                ErrorWriter.WriteError("UserSettings_Management:GetUserSettings", ex.Message.ToString(), "");
            }
            finally
            {
                // The reader is closed before the connection, and only if ExecuteReader got far
                // enough to assign it.
                if (reader != null) reader.Close();
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }

            return val;
        }

        /// <summary>
        /// The UPDATE has no WHERE clause, so it writes these values to every row in SETTINGS. If
        /// the table is empty, nothing is saved, because no row is inserted here. The result is
        /// false when the update fails, and failures go to ErrorWriter.
        /// </summary>
        public bool SaveUserSettings(c_UserSettings p_userSettings)
        {
            // Starts as true and is set to false only in the catch, so an UPDATE that matches zero
            // rows still reports true.
            bool boolResult = true;
            SqlCeConnection conn = new SqlCeConnection(connString);
            try
            {
                conn.Open();

                string str = "";
                str += " UPDATE SETTINGS ";
                str += " SET ";
                str += " [KeysCombination] = @p_KeysCombination, ";
                str += " [CategoriesLayout] = @p_CategoriesLayout, ";
                // The parameter name uses a capital P here, and the Add call for it below uses the
                // same spelling, so the two must be changed together.
                str += " [WindowPositionTopMost] = @P_WindowPositionTopMost, ";
                str += " [SyncEnabled] = @p_SyncEnabled, ";
                str += " [User_GUID] = @p_User_GUID, ";
                str += " [Order] = @p_Order, ";
                str += " [SubmitExceptions] = @p_SubmitExceptions, ";
                str += " [AutoStartUp] = @p_AutoStartUp, ";
                str += " [CurrentProfile] = @p_CurrentProfile, ";
                str += " [PlayBrowserVersion] = @p_PlayBrowserVersion, ";
                str += " [EnableAnalytics] = @p_EnableAnalytics ";

                SqlCeCommand cmd = new SqlCeCommand(str, conn);

                cmd.Parameters.Add("@p_KeysCombination", SqlDbType.NVarChar).Value = p_userSettings.o_KeysCombination;
                cmd.Parameters.Add("@p_CategoriesLayout", SqlDbType.NVarChar).Value = p_userSettings.o_CategoriesLayout;
                cmd.Parameters.Add("@P_WindowPositionTopMost", SqlDbType.NVarChar).Value = p_userSettings.o_WindowPositionTopMost;
                cmd.Parameters.Add("@p_SyncEnabled", SqlDbType.NVarChar).Value = p_userSettings.o_SyncEnabled;
                cmd.Parameters.Add("@p_User_GUID", SqlDbType.NVarChar).Value = p_userSettings.o_User_GUID;
                cmd.Parameters.Add("@p_Order", SqlDbType.NVarChar).Value = p_userSettings.o_Order;
                cmd.Parameters.Add("@p_SubmitExceptions", SqlDbType.NVarChar).Value = p_userSettings.o_SubmitExceptions;
                cmd.Parameters.Add("@p_AutoStartUp", SqlDbType.NVarChar).Value = p_userSettings.o_AutoStartUp;
                cmd.Parameters.Add("@p_CurrentProfile", SqlDbType.Int).Value = p_userSettings.o_CurrentProfile;
                cmd.Parameters.Add("@p_PlayBrowserVersion", SqlDbType.NVarChar).Value = p_userSettings.o_PlayBrowserVersion;
                cmd.Parameters.Add("@p_EnableAnalytics", SqlDbType.NVarChar).Value = p_userSettings.o_EnableAnalytics;

                // The affected-row count is discarded, so the result shows only whether an
                // exception occurred.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                ErrorWriter.WriteError("Profile_Manangement:UpdateProfile", ex.Message.ToString(), ""); 
                boolResult = false;
            }
            finally
            {
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return boolResult;
        }
        #endregion
    }
}
