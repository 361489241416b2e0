// Stand-in for the TALVEREL Data Server's database: the SQLite file talverel.db in the server
// directory, with the schema of talverel.sql applied each time it is opened.
using System.Data;
using System.IO;
using Mono.Data.Sqlite;

namespace TALVEREL.Stubs
{
    public static class StandInDatabase
    {
        private static string m_schema;

        /// <summary>
        /// Opens the database; an unset or missing server directory means the server cannot be
        /// reached.
        /// </summary>
        public static SqliteConnection Open()
        {
            string dir = TALVEREL.Networking.Server.Utilities.getMRPathDirectory();
            if (dir.Length == 0 || !Directory.Exists(dir))
                throw new IOException("The TALVEREL Data Server could not be reached (server directory '" + dir + "').");
            if (m_schema == null)
                using (StreamReader reader = new StreamReader(typeof(StandInDatabase).Assembly.GetManifestResourceStream("talverel.sql")))
                    m_schema = reader.ReadToEnd();

            SqliteConnection conn = new SqliteConnection("Data Source=" + Path.Combine(dir, "talverel.db"));
            conn.Open();
            Execute(conn, m_schema);
            return conn;
        }

        /// <summary>
        /// Runs a statement whose values are the parameters @p0, @p1, … in order.
        /// </summary>
        public static int Execute(SqliteConnection conn, string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(conn, sql, values))
                return cmd.ExecuteNonQuery();
        }

        public static int Execute(string sql, params object[] values)
        {
            using (SqliteConnection conn = Open())
                return Execute(conn, sql, values);
        }

        /// <summary>
        /// Reads the rows of a query into a table typed after the columns' declared types.
        /// </summary>
        public static DataTable Query(string sql, params object[] values)
        {
            DataTable table = new DataTable();
            using (SqliteConnection conn = Open())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(Command(conn, sql, values)))
                adapter.Fill(table);
            return table;
        }

        private static SqliteCommand Command(SqliteConnection conn, string sql, object[] values)
        {
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? System.DBNull.Value);
            return cmd;
        }
    }
}
