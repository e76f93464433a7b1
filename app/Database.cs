/*
 * Gives each call its own SQLite connection and binds every value as a named parameter. On first
 * use it creates the database file by running the bundled script. Execute, Scalar and Query each
 * open and close a connection per call. Work that must share a transaction therefore opens one
 * with Open and runs Command on it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Web;
using Mono.Data.Sqlite;

namespace Jalsano.TDS.BusinessLayer
{
    /// <summary>The program's SQLite database in App_Data (or the application's DataDirectory,
    /// where that is set), made on first use from the shipped
    /// SalaryDetails.sql (schema and reference data). Values always go in as parameters, given
    /// as name and value pairs: "@DeducteeID", 5.</summary>
    public static class Database
    {
        /// <summary>
        /// Serialises the existence check and the creation, so two first requests cannot both run
        /// the script.
        /// </summary>
        private static readonly object creating = new object();

        private static string Folder
        {
            get { return Path.Combine(HttpRuntime.AppDomainAppPath, "App_Data"); }
        }

        public static SqliteConnection Open()
        {
            // The database file follows DataDirectory when that is set, but the script is always
            // read from App_Data.
            string file = Path.Combine((string)AppDomain.CurrentDomain.GetData("DataDirectory") ?? Folder, "SalaryDetails.db");
            lock (creating)
            {
                if (!File.Exists(file))
                {
                    using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
                    {
                        connection.Open();
                        Command(connection, File.ReadAllText(Path.Combine(Folder, "SalaryDetails.sql"))).ExecuteNonQuery();
                    }
                }
            }
            SqliteConnection open = new SqliteConnection("Data Source=" + file);
            open.Open();
            return open;
        }

        public static SqliteCommand Command(SqliteConnection connection, string sql, params object[] parameters)
        {
            SqliteCommand command = new SqliteCommand(sql, connection);
            // Parameters are read as name, value pairs. A null value is bound as DBNull, and an
            // odd count fails on the missing value.
            for (int i = 0; i < parameters.Length; i += 2)
                command.Parameters.AddWithValue((string)parameters[i], parameters[i + 1] ?? DBNull.Value);
            return command;
        }

        public static int Execute(string sql, params object[] parameters)
        {
            using (SqliteConnection connection = Open())
                return Command(connection, sql, parameters).ExecuteNonQuery();
        }

        public static object Scalar(string sql, params object[] parameters)
        {
            using (SqliteConnection connection = Open())
                return Command(connection, sql, parameters).ExecuteScalar();
        }

        /// <summary>
        /// read runs once per row while the reader is still open, so it must copy what it needs out
        /// of the record.
        /// </summary>
        public static List<T> Query<T>(string sql, Func<IDataRecord, T> read, params object[] parameters)
        {
            List<T> rows = new List<T>();
            using (SqliteConnection connection = Open())
            using (IDataReader reader = Command(connection, sql, parameters).ExecuteReader())
                while (reader.Read())
                    rows.Add(read(reader));
            return rows;
        }
    }
}
