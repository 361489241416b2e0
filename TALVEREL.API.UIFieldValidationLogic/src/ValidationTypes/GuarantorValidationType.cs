namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes
{
    /// <summary>
    /// Encapuslates all "Guarantor" related validation logic against database parity.
    /// </summary>
    internal class GuarantorValidationType : Base.ValidationTypeBase
    {
        /// <summary>
        /// Creates a "Guarantor" instance using the specified parameters.
        /// </summary>
        public GuarantorValidationType(int patientId, int guarantorId, string accountId,
                                       string accountPlan, short accountPlanBillingOrder)
            : base(Base.Constants.guarantorValidationType, ValidationTypeFieldToTableMaps.GuarantorRequiredFieldToTableMap,
                    patientId, guarantorId, accountId, accountPlan, accountPlanBillingOrder)
        {
        }
    }
}
