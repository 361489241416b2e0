namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes
{
    /// <summary>
    /// Encapuslates all "Patient" related validation logic against database parity.
    /// </summary>
    internal class PatientValidationType : Base.ValidationTypeBase
    {
        /// <summary>
        /// Creates a "Patient" instance using the specified parameters.
        /// </summary>
        public PatientValidationType(int patientId, int guarantorId, string accountId,
                                     string accountPlan, short accountPlanBillingOrder)
            : base(Base.Constants.patientValidationType, ValidationTypeFieldToTableMaps.PatientRequiredFieldToTableMap,
                    patientId, guarantorId, accountId, accountPlan, accountPlanBillingOrder)
        {
        }
    }
}
