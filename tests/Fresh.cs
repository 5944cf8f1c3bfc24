using System;
using System.IO;
using System.Data.SqlServerCe;
using FavLinks_DAL;

namespace Tests
{
    /// <summary>
    /// Every test starts from a database that the setup actions created on an empty Personal
    /// folder (HOME, a scratch folder set by the test command).
    /// </summary>
    public static class Fresh
    {
        public static readonly string Root = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "/Screen-Shot";

        public static void Clean()
        {
            Root_Settings.o_currUserSetting = new c_UserSettings();
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }
        }

        /// <summary>
        /// Runs the setup host as Windows Installer would, with the given arguments.
        /// </summary>
        public static void Install(params string[] p_args)
        {
            Clean();
            SetupHost.Program.Main(p_args);
        }
    }

    /// <summary>
    /// Runs one statement on the program's database, for a state the managers cannot write.
    /// </summary>
    public static class Sql
    {
        public static void Run(string p_sql)
        {
            SqlCeConnection conn = new SqlCeConnection("Data Source='" + Fresh.Root + "/data/screen_shot.sdf'");
            conn.Open();
            new SqlCeCommand(p_sql, conn).ExecuteNonQuery();
            conn.Close();
        }
    }
}
