/*
 * Selects the MRPT row by patient, account and billing order; only the account id is quoted, and
 * the two numbers go in unquoted.
 */
namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Entities
{
    internal class MRPTQuery : Base.QueryBase
    {
        public MRPTQuery(int patientId, string accountId, short billOrder)
            : base(string.Format("SELECT * FROM {0} WHERE PTID = {1} AND Acct_ID = '{2}' AND Bill_Order = {3}",
                                  ValidationTypes.Base.Constants.patientAccountTable, patientId, accountId, billOrder))
        {
        }
    }
}
