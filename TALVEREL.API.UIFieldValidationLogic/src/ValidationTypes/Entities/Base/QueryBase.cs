using System;
using System.Data;
using TALVEREL.Data;

namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Entities.Base
{
    /// <summary>
    /// This class is a base abstraction for all record query objects.
    /// </summary>
    internal class QueryBase
    {
        private string m_query;

        /// <summary>
        /// Creates a new instance using the specified record SQL.
        /// </summary>
        public QueryBase(string query)
        {
            m_query = query;
        }

        /// <summary>
        /// Retrieves the record referred to by the SQL query.
        /// </summary>
        public virtual DataRow GetRecord()
        {
            DataRow record = null;

            // The query string is built by the subclass constructors; this class runs it as given.
            TALVERELDataAdapter talverelDataAdapt = new TALVERELDataAdapter(m_query);
            DataSet dtset = new DataSet();

            talverelDataAdapt.Fill(dtset);

            if (0 < dtset.Tables.Count)
            {
                DataTable tbl = dtset.Tables[0];
                // Only the first row is used. Any later matching rows are ignored, and no rows
                // gives null.
                if (0 < tbl.Rows.Count)
                    record = tbl.Rows[0];
            }

            return record;
        }
    }
}
