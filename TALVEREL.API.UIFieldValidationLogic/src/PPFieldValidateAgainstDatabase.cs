/*
 * Counts, for one patient, guarantor and account plan, how many fields the field validation data
 * marks as required for the Patient, Guarantor and Account Plan types but that are blank in the
 * database. The constructor builds one validation-type object per type, all holding the same
 * record keys, and GetMissingRequiredFieldCount asks each of them for its count in that order.
 */
using TALVEREL.API.UIFieldValidationLogic.ValidationTypes;
using System.Windows.Forms;

namespace TALVEREL.API.UIFieldValidationLogic
{
	public class PPFieldValidateAgainstDatabase
	{
		private TALVEREL.API.UIFieldValidationLogic.ValidationTypes.PatientValidationType m_patientValidationType;
		private TALVEREL.API.UIFieldValidationLogic.ValidationTypes.GuarantorValidationType m_guarantorValidationType;
		private TALVEREL.API.UIFieldValidationLogic.ValidationTypes.AccountPlanValidationType m_accountPlanValidationType;

		/// <summary>
		/// Default constructor for the logic class.
		/// </summary>
		public PPFieldValidateAgainstDatabase(int patientId, int guarantorId, string accountId,
											  string accountPlan, short accountPlanBillingOrder)
		{
			// Null becomes empty and spaces are trimmed, so the values later quoted into the MRIN
			// and MRPT queries are never null.
			accountId = accountId == null ? string.Empty : accountId.Trim();
			accountPlan = accountPlan == null ? string.Empty : accountPlan.Trim();

			m_patientValidationType = new PatientValidationType(patientId, guarantorId, accountId, accountPlan,
																accountPlanBillingOrder);
			m_guarantorValidationType = new GuarantorValidationType(patientId, guarantorId, accountId, accountPlan,
																	accountPlanBillingOrder);
			m_accountPlanValidationType = new AccountPlanValidationType(patientId, guarantorId, accountId, accountPlan,
																			accountPlanBillingOrder);
		}

		/// <summary>
		/// Gets the number of missing required fields per field validation type.
		/// </summary>
		public bool GetMissingRequiredFieldCount(ref int missingPatientFieldCount, ref int missingGuarantorFieldCount,
													ref int missingAccountPlanFieldCount)
		{
			bool isOperationSuccessful = true;

			// The || chain stops at the first type that returns false, so the later ref counts
			// keep whatever the caller passed in.
			try
			{
				//Patient
				if (!m_patientValidationType.GetMissingRequiredFieldCount(ref missingPatientFieldCount) ||
					!m_guarantorValidationType.GetMissingRequiredFieldCount(ref missingGuarantorFieldCount) ||
					!m_accountPlanValidationType.GetMissingRequiredFieldCount(ref missingAccountPlanFieldCount))
					isOperationSuccessful = false;
			}
			catch (System.Exception exp)
			{
				// Errors from the types are shown here instead of propagating.
				MessageBox.Show(exp.Message, "GetMissingRequiredFieldCount Exception");
				isOperationSuccessful = false;
			}
			return isOperationSuccessful;
		}
	}
}
