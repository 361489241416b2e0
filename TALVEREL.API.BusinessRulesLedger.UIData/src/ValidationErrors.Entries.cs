using System;

namespace TALVEREL.API.BusinessRulesLedger.UIData{
	/// <summary>
	/// Collects messages keyed by column and keeps the most severe result.
	/// </summary>
	public partial class ValidationErrors : EventArgs
	{

		public void AddValidationError(string ErrorMessage, string SourceColumnName , ValidationResults Result)
		{
			// Result only ever increases. Clear empties the messages but keeps the severity.
			if(Result > this.m_Result)
				this.m_Result = Result;

			// Several messages for the same column are kept as separate entries.
			m_Errors.Add(SourceColumnName ,ErrorMessage);
		}

		public int ErrorCount
		{
			get
			{
				return m_Errors.Count;
			}
		}
	}
}
