/*
 * Keeps the records in one SQLite file and runs SQL against it for the rest of the program. Open
 * builds the connection string on its first call and, if the file is missing, creates it by
 * running schema.sql from the program folder. Each public method opens its own connection,
 * rewrites Access-style #date# literals through ToSqlite, binds the parameters and disposes
 * everything before returning, so no connection outlives a call.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Text;
using Mono.Data.Sqlite;

namespace HID_PnP_Demo
{
    /// <summary>
    /// The SQLite store of the records and titles. The file is named by the DBFile setting and lies
    /// beside the program; a missing file is created from schema.sql.
    /// </summary>
    static class DbSQL
    {
        /// <summary>
        /// Null until the first Open, which sets it once; every later call reuses it.
        /// </summary>
        private static string connectionString;

        private static SqliteConnection Open()
        {
            if (connectionString == null)
            {
                string baseDir = AppDomain.CurrentDomain.BaseDirectory;
                string file = Path.Combine(baseDir, ConfigurationManager.AppSettings["DBFile"] ?? "HID_PnP_Demo.db3");
                // Tested before any connection opens, because SQLite creates a missing file on
                // open and the file would then look as if it existed.
                bool create = !File.Exists(file);
                connectionString = "Data Source=" + file;
                if (create)
                {
                    using (SqliteConnection newDb = new SqliteConnection(connectionString))
                    using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(Path.Combine(baseDir, "schema.sql")), newDb))
                    {
                        newDb.Open();
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            // The caller owns the returned open connection and disposes it.
            SqliteConnection connection = new SqliteConnection(connectionString);
            connection.Open();
            return connection;
        }

        //The given SQL writes dates as Access literals #...#; SQLite takes them as '...'
        private static string ToSqlite(string SQLString)
        {
            StringBuilder sql = new StringBuilder(SQLString);
            // inText flips at each single quote, so a doubled quote inside a literal flips it
            // twice and a # inside text is left alone. Example: d > #2024-01-01# becomes d >
            // '2024-01-01', while 'a#b' stays as it is.
            bool inText = false;
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] == '\'')
                {
                    inText = !inText;
                }
                else if (sql[i] == '#' && !inText)
                {
                    sql[i] = '\'';
                    // Searching the original string works because each swap replaces one character
                    // with one, so its indices match the builder's. The loop's i++ then steps past
                    // the closing quote without flipping inText. A # with no partner still becomes
                    // a quote and ends the scan.
                    i = SQLString.IndexOf('#', i + 1);
                    if (i < 0)
                    {
                        break;
                    }
                    sql[i] = '\'';
                }
            }
            return sql.ToString();
        }

        private static SqliteCommand Command(SqliteConnection connection, string SQLString, SqliteParameter[] cmdParms)
        {
            SqliteCommand cmd = new SqliteCommand(ToSqlite(SQLString), connection);
            cmd.Parameters.AddRange(cmdParms);
            return cmd;
        }

        public static int ExecuteSql(string SQLString)
        {
            return ExecuteSql(SQLString, new SqliteParameter[0]);
        }

        public static int ExecuteSql(string SQLString, params SqliteParameter[] cmdParms)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand cmd = Command(connection, SQLString, cmdParms))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        public static object GetSingle(string SQLString)
        {
            return GetSingle(SQLString, new SqliteParameter[0]);
        }

        public static object GetSingle(string SQLString, params SqliteParameter[] cmdParms)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand cmd = Command(connection, SQLString, cmdParms))
            {
                object obj = cmd.ExecuteScalar();
                // A missing row and an SQL NULL both come back as null, so callers test only one
                // case.
                return obj == null || obj == DBNull.Value ? null : obj;
            }
        }

        public static DataSet Query(string SQLString)
        {
            using (SqliteConnection connection = Open())
            using (SqliteCommand cmd = Command(connection, SQLString, new SqliteParameter[0]))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
            {
                DataSet ds = new DataSet();
                // The DataSet is filled before the connection closes and stays usable afterwards.
                adapter.Fill(ds);
                return ds;
            }
        }
    }
}
