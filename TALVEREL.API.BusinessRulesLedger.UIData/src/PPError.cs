namespace TALVEREL.API.Exception
{
	/// <summary>
	/// The error that the ledger's business rules raise; the source names the class that raised
	/// it.
	/// </summary>
	public class PPError : System.Exception
	{
		public PPError()
		{
		}

		public PPError(string message, int flag, string source, string method, string call)
			: base(message)
		{
			this.Source = source;
		}

		public PPError(string message, int flag, string source, string method, string call,
			string description, int code, int severity)
			: this(message, flag, source, method, call)
		{
		}
	}
}
