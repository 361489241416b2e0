/*
 * Table and validation-type names are string constants so that TableQueryFactory can switch on
 * them; Y and N match the Required values that IsRequired returns.
 */
namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base
{
	/// <summary>
	/// Place holder class for application constants.
	/// </summary>
	public class Constants
	{
		public const string patientTable = "MRPA";
		public const string guarantorTable = "MRGU";
		public const string insuranceTable = "MRIN";
		public const string patientAccountTable = "MRPT";

		public const string patientValidationType = "Patient";
		public const string guarantorValidationType = "Guarantor";
		public const string accountPlanValidationType = "Account Plan";

		public const string isFieldRequired = "Y";
		public const string isFieldNotRequired = "N";
	}
}
