// Stand-in for TALVEREL.Data, the TALVEREL Data Server's ADO.NET client: runs the SQL as given
// against the stand-in database (StandInDatabase).
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;
using TALVEREL.Stubs;

namespace TALVEREL.Data
{
    public class TALVERELCommand
    {
        public TALVERELCommand(string sql)
        {
            CommandText = sql;
        }

        public string CommandText { get; set; }
    }

    public class TALVERELDataAdapter
    {
        public TALVERELDataAdapter()
        {
        }

        public TALVERELDataAdapter(string sql)
        {
            SelectCommand = new TALVERELCommand(sql);
        }

        public TALVERELCommand SelectCommand { get; set; }

        /// <summary>
        /// Fills a table named after the table that the SQL selects from; returns the rows read.
        /// </summary>
        public int Fill(DataSet dataSet)
        {
            string sql = SelectCommand.CommandText;
            string tableName = Regex.Match(sql, @"\bfrom\s+(\w+)", RegexOptions.IgnoreCase).Groups[1].Value;
            using (SqliteConnection conn = StandInDatabase.Open())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(sql, conn))
                return adapter.Fill(dataSet, tableName);
        }
    }
}
