/*
 * Selects the MRIN row matching account id and plan, both quoted; TableQueryFactory doubles any
 * single quotes in them first.
 */
namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Entities
{
    internal class MRINQuery : Base.QueryBase
    {
        public MRINQuery(string accountId, string accountPlan)
            : base(string.Format("SELECT * FROM {0} WHERE Acct_ID = '{1}' AND Acct_Plan = '{2}'",
                                    ValidationTypes.Base.Constants.insuranceTable, accountId, accountPlan))
        {
        }
    }
}
