using System;
using System.Collections.Specialized;

namespace TALVEREL.API.BusinessRulesLedger.UIData{
	/// <summary>
	/// Collects messages keyed by column and keeps the most severe result.
	/// </summary>
	public class ValidationErrors : EventArgs
	{
		private NameValueCollection m_colErrors;
		private ValidationResults m_Result;

		public ValidationErrors()
		{
			m_colErrors = new NameValueCollection();
		}

		public ValidationErrors(string ErrorMessage, string SourceColumnName, ValidationResults Result)
		{
			m_colErrors = new NameValueCollection();
			AddValidationError( ErrorMessage ,SourceColumnName , Result);
		}

		public void AddValidationError(string ErrorMessage, string SourceColumnName , ValidationResults Result)
		{
			// Result only ever increases. Clear empties the messages but keeps the severity.
			if(Result > this.m_Result)
				this.m_Result = Result;

			// NameValueCollection merges several messages for the same column under one key, but
			// Count gives the number of keys.
			m_colErrors.Add(SourceColumnName ,ErrorMessage);
		}

		public void Clear()
		{
			m_colErrors.Clear();
		}

		public int ErrorCount
		{
			get
			{
				return m_colErrors.Count;
			}
		}
		public NameValueCollection Errors
		{
			get
			{
				return m_colErrors;
			}

		}
		public ValidationResults Result
		{
			get
			{
				return m_Result;
			}
		}
	}
}
