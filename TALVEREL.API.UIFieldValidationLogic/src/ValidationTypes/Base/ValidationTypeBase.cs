using System.Data;

namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base
{
    /// <summary>
    /// This will be used to determine which fields need to 
    /// checked against the official database parity.  Unlike 
    /// the URN implementation that looks at the load screen 
    /// object to see which fields were skipped, this implementation 
    /// is different by design.  This is due to the fact that the 
    /// load scren is no longer the only way to access data asscoiated 
    /// to a patient, guarantor, or insurance record.
    /// 
    /// The decision was made to a database driven approach which would 
    /// be more inlign with our new checks.  This will allow for clients 
    /// to validate the respective record's fields against the data currently 
    /// loaded into the database without being tightly coupled to any particular 
    /// UI.
    /// 
    /// The fields that need to be checked will be stored statically using a 
    /// HashTable.  This can be then loaded up by the subclasses specific to 
    /// the validationType they handle.
    /// </summary>
    internal abstract class ValidationTypeBase
    {
        private string m_validationType;
        private System.Collections.Hashtable m_requiredFieldToTableMap;
        private int m_patientId;
        private int m_guarantorId;
        private string m_accountId;
        private string m_accountPlan;
        private short m_accountPlanBillingOrder;

        /// <summary>
        /// Creates a new instance of the class using the specified parameters.
        /// </summary>
        public ValidationTypeBase(string validationType, System.Collections.Hashtable requiredFieldToTableMap,
                 int patientId, int guarantorId, string accountId,
                 string accountPlan, short accountPlanBillingOrder)
        {
            m_validationType = validationType;
            m_requiredFieldToTableMap = new System.Collections.Hashtable(requiredFieldToTableMap);
            m_patientId = patientId;
            m_guarantorId = guarantorId;
            m_accountId = accountId;
            m_accountPlan = accountPlan;
            m_accountPlanBillingOrder = accountPlanBillingOrder;
        }

        /// <summary>
        /// Gets the number of fields that are marked as required per the sepcified validation type.
        /// </summary>
        public bool GetMissingRequiredFieldCount(ref int missingFieldCount)
        {
            // The result is false only when the PPFV data cannot be loaded. Exceptions are wrapped
            // and rethrown instead of being returned as false.
            bool isOperationSuccessful = true;
            missingFieldCount = 0;

            try
            {
                //Step 1 - Use the PPFV object to obtain the record field status for validation type for the specific carrier
                PPFieldValidate ppfv = new PPFieldValidate();

                // Without this load, IsRequired would run against an empty table. In portable mode
                // the load returns true and every field reads as not required, so the count stays
                // 0.
                if (ppfv.GetFieldValidationData())
                {
                    //Step 2 - Limit the current field list to items under the validation type and that have been marked as required
                    System.Collections.Hashtable requiredFields = new System.Collections.Hashtable();

                    //Step 3 - Ensure that we only make a single query per table
                    System.Collections.ArrayList tablesQueriedList = new System.Collections.ArrayList();

                    // Only fields that PPFV marks "Y" for this validation type are counted. A
                    // field absent from PPFV counts as not required.
                    foreach (System.Collections.DictionaryEntry field in m_requiredFieldToTableMap)
                        if (Constants.isFieldRequired == ppfv.IsRequired(m_validationType, field.Key.ToString()))
                        {
                            requiredFields.Add(field.Key, field.Value);
                            string tableName = ((Base.ColumnTableMapping)field.Value).TableName;

                            // Each table is added once, so each table is queried once no matter
                            // how many of its fields are required.
                            if (!tablesQueriedList.Contains(tableName))
                                tablesQueriedList.Add(tableName);
                        }

                    //Step 4 - Iterate throught the tables that have been queried already and compare to the ones we haven't
                    foreach (object tableNameObj in tablesQueriedList)
                    {
                        string tableName = tableNameObj.ToString();
                        // Table names with no case in the factory give a null query, and calling
                        // GetRecord on it throws.
                        ValidationTypes.Entities.Base.QueryBase tableQuery = Entities.TableQueryFactory.CreateTableQuery(tableName, m_patientId, m_guarantorId, m_accountId,
                                                                                                                          m_accountPlan, m_accountPlanBillingOrder);

                        //Step 5 - Get the data for the current entity instance (i.e. patient, or guarantor)
                        DataRow currentRecord = tableQuery.GetRecord();
                        // A missing row (for example, no insurance record for the plan) adds
                        // nothing to the count; it is not treated as all fields missing.
                        if (null != currentRecord)
                        {
                            foreach (System.Collections.DictionaryEntry tableField in requiredFields)
                            {
                                // requiredFields holds entries for every table, so the inner loop
                                // filters out the ones that belong to other tables.
                                string tableMapField = ((Base.ColumnTableMapping)tableField.Value).TableName;

                                //Step 6 - Iterate through each of the fields that are marked as required
                                if (tableMapField == tableName)
                                {
                                    //Step 7 - Adjust count according to each of the required fields value
                                    string colName = ((Base.ColumnTableMapping)tableField.Value).ColumnName;

                                    //Need to perform some null checks since we don't know for sure if all fields have values
                                    string tableFieldStr = null;
                                    // Non-string columns such as dates and numbers fall back to
                                    // ToString(). A DBNull becomes an empty string and counts as
                                    // missing.
                                    if (null == (tableFieldStr = currentRecord[colName] as string))
                                        tableFieldStr = currentRecord[colName].ToString();

                                    tableFieldStr = tableFieldStr.Trim();
                                    // Empty text, "0" and a lone NUL character all count as
                                    // missing. For example, a Zip of "0" or a phone stored as 0
                                    // adds one.
                                    if (string.Empty == tableFieldStr || "0" == tableFieldStr || "\0" == tableFieldStr)
                                        missingFieldCount++;
                                }
                            }
                        }
                    }
                }
                else
                    isOperationSuccessful = false;
            }
            catch (System.Exception ex)
            {
                // The inner exception is kept so the caller can see the original failure.
                throw new System.Exception("GetMissingRequiredFieldCount error", ex);
            }

            return isOperationSuccessful;
        }
    }
}
