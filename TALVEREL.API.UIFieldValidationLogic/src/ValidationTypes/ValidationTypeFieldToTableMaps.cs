namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes
{
	/// <summary>
	/// Encapsulates all mappings between the required fields and their respective 
	/// database columns.  No logic is available and only static entity is offered.  
	/// The reason for the separation is that the respective maps can be populated/dependent 
	/// upon various changing business rules.
	/// </summary>
	class ValidationTypeFieldToTableMaps
	{
		private static System.Collections.Hashtable m_patientRequiredFieldToTableMap;
		private static System.Collections.Hashtable m_guarantorRequiredFieldToTableMap;
		private static System.Collections.Hashtable m_accountPlanRequiredFieldToTableMap;

		/// <summary>
		/// Static data class - populate mapping fields here.
		/// </summary>
		static ValidationTypeFieldToTableMaps()
		{
			m_patientRequiredFieldToTableMap = new System.Collections.Hashtable();
			// Keys are PPFV Field names and must match that table exactly, including spacing such
			// as "Home Tel#".
			m_patientRequiredFieldToTableMap.Add("Address", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_Address1", "MRPA"));
			m_patientRequiredFieldToTableMap.Add("City", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_City", "MRPA"));
			m_patientRequiredFieldToTableMap.Add("DOB", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("D_Birth", "MRPA"));
			m_patientRequiredFieldToTableMap.Add("Home Tel#", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_Home_Tel", "MRPA"));
			m_patientRequiredFieldToTableMap.Add("Sex", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_Sex", "MRPA"));
			m_patientRequiredFieldToTableMap.Add("State", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_State", "MRPA"));
			m_patientRequiredFieldToTableMap.Add("Zip", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_Postal", "MRPA"));

			// The guarantor map uses "Address Line 1" where the patient map uses "Address",
			// because each key is looked up under its own validation type.
			m_guarantorRequiredFieldToTableMap = new System.Collections.Hashtable();
			m_guarantorRequiredFieldToTableMap.Add("Address Line 1", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Guar_Address1", "MRGU"));
			m_guarantorRequiredFieldToTableMap.Add("City", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Guar_City", "MRGU"));
			m_guarantorRequiredFieldToTableMap.Add("Home Tel#", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Guar_Home_Tel", "MRGU"));
			m_guarantorRequiredFieldToTableMap.Add("State", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Guar_State", "MRGU"));
			m_guarantorRequiredFieldToTableMap.Add("Zip", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Guar_Postal", "MRGU"));

			m_accountPlanRequiredFieldToTableMap = new System.Collections.Hashtable();
			// Account plan fields come from two tables, MRIN and MRPT, so one plan check can run
			// two queries.
			m_accountPlanRequiredFieldToTableMap.Add("DOB", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("D_Ins_Birth", "MRIN"));
			m_accountPlanRequiredFieldToTableMap.Add("Group Number", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Group_Number", "MRIN"));
			m_accountPlanRequiredFieldToTableMap.Add("Insured ID", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Ins_ID", "MRIN"));
			// This is the only mapping to MRPT, so it alone pulls in the billing order parameter.
			m_accountPlanRequiredFieldToTableMap.Add("Override Insured ID", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Pat_OverRide_InsID", "MRPT"));
			m_accountPlanRequiredFieldToTableMap.Add("Sex", new TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base.ColumnTableMapping("Ins_Sex", "MRIN"));
		}

		/// <summary>
		/// Readonly patient required fields to table fields lookup.
		/// </summary>
		public static System.Collections.Hashtable PatientRequiredFieldToTableMap
		{
			get
			{
				// The shared instance is returned. ValidationTypeBase copies it, but other callers
				// could still change the static map.
				return m_patientRequiredFieldToTableMap;
			}
		}

		/// <summary>
		/// Readonly guarantor required fields to table fields lookup.
		/// </summary>
		public static System.Collections.Hashtable GuarantorRequiredFieldToTableMap
		{
			get
			{
				return m_guarantorRequiredFieldToTableMap;
			}
		}

		/// <summary>
		/// Readonly account plan required fields to table fields lookup.
		/// </summary>
		public static System.Collections.Hashtable AccountPlanRequiredFieldToTableMap
		{
			get
			{
				return m_accountPlanRequiredFieldToTableMap;
			}
		}
	}
}
