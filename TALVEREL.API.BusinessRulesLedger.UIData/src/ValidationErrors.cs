/*
 * Carries the outcome of one validation pass between DataRowset and the validator classes: a
 * message, a column, a ValidationResults value and two dictionaries, Errors and ValidatorState.
 * DataRowset reads Result to decide whether to revert or keep a value, and it enumerates Errors as
 * column-name and message pairs to set row column errors.
 */
using System;
using System.Collections;

namespace	TALVEREL.API.BusinessRulesLedger.UIData
{

	public partial class ValidationErrors
	{

        private String m_Message;
        private String m_ColumnName;
        private ValidationResults m_Result;
        private IDictionary m_Errors;
        private IDictionary m_ValidationState;

        /// <summary>
        /// Result keeps the enum's default value until it is set.
        /// </summary>
        public ValidationErrors()

        {
            m_Errors = new ValidatableDictionary();
            m_ValidationState = new ValidatableDictionary();
        }

		public ValidationErrors(String Message, 
                                String Column, 
                                ValidationResults Result)
		{
			m_Message = Message;
			m_ColumnName = Column;
			m_Errors = new ValidatableDictionary();
			m_ValidationState = new ValidatableDictionary();
			// The message and column are stored first, then all three values go to
			// AddValidationError.
			AddValidationError(Message, Column, Result);
		}
		
		public string Message
		{
			get
			{
				return(m_Message);
			}
			set
			{
				m_Message = value;
			}
		}
		public string Column
		{
			get
			{
				return(m_ColumnName);
			}
			set
			{
				m_ColumnName = value;
			}
		}
		public ValidationResults Result
		{
			get
			{
				return(m_Result);
			}
			set
			{
				m_Result = value;
			}
		}
		public IDictionary Errors
		{
			get
			{
				return(m_Errors);
			}
		}
		public IDictionary ValidatorState
		{
			get
			{
				return(m_ValidationState);
			}
		}

        /// <summary>
        /// Only the two dictionaries are emptied; Message, Column and Result keep their values.
        /// </summary>
        public void Clear()
        {
            m_Errors.Clear();
            m_ValidationState.Clear();
        }
    }
}
