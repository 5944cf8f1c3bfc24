// STAND-IN for SQL Server Compact (System.Data.SqlServerCe), which no package registry serves
// for this machine. It holds only the types and members that this program calls, and hands the
// work on to SQLite through Mono's Mono.Data.Sqlite. The T-SQL of the given statements is
// rewritten for SQLite just before it runs. Password, LCID and Encrypt are accepted and not used.
using System;
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection
    {
        internal SqliteConnection o_sqlite;
        internal string o_file;

        public SqlCeConnection(string p_connString)
        {
            o_file = DataSource(p_connString);
            // WAL lets a reader that is never closed stand beside later writes.
            o_sqlite = new SqliteConnection("Data Source=" + o_file + ";Version=3;Journal Mode=WAL;DefaultTimeout=30");
        }

        /// <summary>
        /// The file named by Data Source, with '\' turned into the platform's separator.
        /// </summary>
        internal static string DataSource(string p_connString)
        {
            Match m = Regex.Match(p_connString, @"Data Source\s*=\s*'?([^';]*)'?", RegexOptions.IgnoreCase);
            return m.Groups[1].Value.Trim().Replace('\\', Path.DirectorySeparatorChar);
        }

        public ConnectionState State
        {
            get { return o_sqlite.State; }
        }

        public void Open()
        {
            // As SQL Server Compact does, a missing database file is an error, not a new file.
            if (!File.Exists(o_file))
            {
                throw new FileNotFoundException("The database file cannot be found.", o_file);
            }
            o_sqlite.Open();
        }

        public void Close()
        {
            o_sqlite.Close();
        }

        public SqlCeTransaction BeginTransaction()
        {
            return new SqlCeTransaction(o_sqlite.BeginTransaction());
        }
    }

    /// <summary>
    /// Closing the connection before Commit rolls the transaction back.
    /// </summary>
    public class SqlCeTransaction
    {
        internal SqliteTransaction o_sqlite;

        internal SqlCeTransaction(SqliteTransaction p_sqlite)
        {
            o_sqlite = p_sqlite;
        }

        public void Commit()
        {
            o_sqlite.Commit();
        }
    }

    public class SqlCeEngine
    {
        private string o_file;

        public SqlCeEngine(string p_connString)
        {
            o_file = SqlCeConnection.DataSource(p_connString);
        }

        public void CreateDatabase()
        {
            SqliteConnection.CreateFile(o_file);
        }
    }

    public class SqlCeParameter
    {
        internal SqliteParameter o_sqlite;

        internal SqlCeParameter(SqliteParameter p_sqlite)
        {
            o_sqlite = p_sqlite;
        }

        public object Value
        {
            get { return o_sqlite.Value; }
            // An enum is stored as its number.
            set { o_sqlite.Value = value is Enum ? Convert.ToInt32(value) : value; }
        }
    }

    public class SqlCeParameterCollection
    {
        private SqliteCommand o_command;

        internal SqlCeParameterCollection(SqliteCommand p_command)
        {
            o_command = p_command;
        }

        public SqlCeParameter Add(string p_name, SqlDbType p_type)
        {
            SqliteParameter p = new SqliteParameter(p_name, ToDbType(p_type));
            o_command.Parameters.Add(p);
            return new SqlCeParameter(p);
        }

        public SqlCeParameter Add(string p_name, object p_value)
        {
            SqlCeParameter p = new SqlCeParameter(new SqliteParameter(p_name));
            p.Value = p_value;
            o_command.Parameters.Add(p.o_sqlite);
            return p;
        }

        private static DbType ToDbType(SqlDbType p_type)
        {
            switch (p_type)
            {
                case SqlDbType.Int: return DbType.Int32;
                case SqlDbType.DateTime: return DbType.DateTime;
                case SqlDbType.Float: return DbType.Double;
                default: return DbType.String;
            }
        }
    }

    public class SqlCeCommand
    {
        private SqliteCommand o_sqlite;
        private SqlCeParameterCollection o_parameters;

        public SqlCeCommand(string p_sql, SqlCeConnection p_conn)
        {
            o_sqlite = new SqliteCommand(ToSqlite(p_sql), p_conn.o_sqlite);
            o_parameters = new SqlCeParameterCollection(o_sqlite);
        }

        public SqlCeCommand(string p_sql, SqlCeConnection p_conn, SqlCeTransaction p_transaction) : this(p_sql, p_conn)
        {
            o_sqlite.Transaction = p_transaction.o_sqlite;
        }

        public SqlCeParameterCollection Parameters
        {
            get { return o_parameters; }
        }

        /// <summary>
        /// Rewrites the T-SQL forms that the given statements use into SQLite's.
        /// </summary>
        internal static string ToSqlite(string p_sql)
        {
            string sql = p_sql;
            sql = Regex.Replace(sql, @"@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"'%'\s*\+\s*(@\w+)\s*\+\s*'%'", "'%' || $1 || '%'");
            sql = Regex.Replace(sql, @"DATEADD\s*\(\s*dd\s*,\s*-\s*1\s*,\s*GETDATE\(\)\s*\)", "datetime('now', 'localtime', '-1 day')", RegexOptions.IgnoreCase);
            Match top = Regex.Match(sql, @"\bSELECT\s+TOP\s*\(\s*(\d+)\s*\)", RegexOptions.IgnoreCase);
            if (top.Success)
            {
                sql = sql.Remove(top.Index, top.Length).Insert(top.Index, "SELECT") + " LIMIT " + top.Groups[1].Value;
            }
            return sql;
        }

        public int ExecuteNonQuery()
        {
            return o_sqlite.ExecuteNonQuery();
        }

        /// <summary>
        /// null when no row comes back; a 64-bit integer comes back as int.
        /// </summary>
        public object ExecuteScalar()
        {
            return SqlCeDataReader.ToInt(o_sqlite.ExecuteScalar());
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(o_sqlite.ExecuteReader());
        }
    }

    public class SqlCeDataReader
    {
        private SqliteDataReader o_sqlite;

        internal SqlCeDataReader(SqliteDataReader p_sqlite)
        {
            o_sqlite = p_sqlite;
        }

        /// <summary>
        /// SQLite gives 64-bit integers for auto-numbered keys and MAX(); the program unboxes int.
        /// </summary>
        internal static object ToInt(object p_value)
        {
            if (p_value is long)
            {
                return (int)(long)p_value;
            }
            return p_value;
        }

        public object this[string p_name]
        {
            get { return ToInt(o_sqlite[p_name]); }
        }

        public bool Read()
        {
            return o_sqlite.Read();
        }

        public void Close()
        {
            o_sqlite.Close();
        }
    }
}
