namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Base
{
	/// <summary>
	/// Since the URN field we refer to for field validation 
	/// contains more details, this mapping class was created 
	/// as a bridge to connect the appropriate data dictionary 
	/// fields with their acutal columns.  This structure allows 
	/// for easy veritificaiton of which URN fields are missing, 
	/// which we use in the data dependency page.
	/// </summary>
	internal struct ColumnTableMapping
	{
		/// <summary>
		/// Both fields are set only by the constructor, so a mapping cannot change once it is made.
		/// </summary>
		private string m_columnName;
		private string m_tableName;

		/// <summary>
		/// Creates a new structed based on the specified parameters.
		/// </summary>
		public ColumnTableMapping(string columnName, string tableName)
		{
			// A default instance of this struct leaves both names null; such an entry would match
			// no table query.
			m_columnName = columnName;
			m_tableName = tableName;
		}

		/// <summary>
		/// Column name
		/// </summary>
		public string ColumnName
		{
			get
			{
				return m_columnName;
			}
		}

		/// <summary>
		/// Table name
		/// </summary>
		public string TableName
		{
			get
			{
				return m_tableName;
			}
		}
	}
}
