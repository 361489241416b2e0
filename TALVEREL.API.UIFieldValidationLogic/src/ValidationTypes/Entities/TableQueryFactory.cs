/*
 * Maps a table name from the required-field maps to the query object that fetches the single row
 * for the current record, passing only the keys that table's query uses.
 */
namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Entities
{
    /// <summary>
    /// Creates the appropriate entity table query objecgt based on the 
    /// specified table name.
    /// </summary>
    internal class TableQueryFactory
    {
        /// <summary>
        /// Creates a table query object based on the specified table name and parameters.
        /// </summary>
        public static Base.QueryBase CreateTableQuery(string tableName,
                                                      int patientId, int guarantorId, string accountId,
                                                      string accountPlan, short accountPlanBillingOrder)
        {
            Base.QueryBase tableQuery = null;

            // Doubling single quotes keeps an account id such as AB'1 (sent as AB''1) from ending
            // the quoted literal in the MRIN and MRPT queries; the patient and guarantor queries
            // use only integers.
            if (accountId != null && accountId != "") accountId = accountId.Replace("'", "''");

            // Any name other than the four table constants returns null.
            switch (tableName)
            {
                case ValidationTypes.Base.Constants.patientTable:
                    tableQuery = new MRPAQuery(patientId);
                    break;
                case ValidationTypes.Base.Constants.guarantorTable:
                    tableQuery = new MRGUQuery(guarantorId);
                    break;
                case ValidationTypes.Base.Constants.insuranceTable:
                    // The plan is escaped only here because the MRIN query is the only one that
                    // uses it.
                    if (accountPlan != "") accountPlan = accountPlan.Replace("'", "''");
                    tableQuery = new MRINQuery(accountId, accountPlan);
                    break;
                case ValidationTypes.Base.Constants.patientAccountTable:
                    tableQuery = new MRPTQuery(patientId, accountId, accountPlanBillingOrder);
                    break;
            }

            return tableQuery;
        }
    }
}
