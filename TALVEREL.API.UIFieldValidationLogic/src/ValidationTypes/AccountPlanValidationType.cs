namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes
{
    /// <summary>
    /// Encapuslates all "Account Plan" related validation logic against database parity.
    /// </summary>
    internal class AccountPlanValidationType : Base.ValidationTypeBase
    {
        /// <summary>
        /// Creates a "Account Plan" instance using the specified parameters.
        /// </summary>
        public AccountPlanValidationType(int patientId, int guarantorId, string accountId,
                                         string accountPlan, short accountPlanBillingOrder)
            : base(Base.Constants.accountPlanValidationType, ValidationTypeFieldToTableMaps.AccountPlanRequiredFieldToTableMap,
                    patientId, guarantorId, accountId, accountPlan, accountPlanBillingOrder)
        {
        }
    }
}
