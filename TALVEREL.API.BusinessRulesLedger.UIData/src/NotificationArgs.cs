/*
 * Event payload carrying a notification name and an arbitrary data object, both set only through
 * the constructor and exposed read-only.
 */
using System;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	/// <summary>
	/// Summary description for NotificationArgs.
	/// </summary>
	public class NotificationArgs : EventArgs
	{
		#region Members

		private string m_NotificationName;
		private object m_NotificationData;

		#endregion
		
		#region Constructor

		/// <summary>
		/// Leaves both the name and the data null.
		/// </summary>
		public NotificationArgs() : base()
		{
			// Constructor
		}

		public NotificationArgs( string NotificationName, object NotificationData )
		{
			m_NotificationName = NotificationName;
			m_NotificationData = NotificationData;
		}

		#endregion
		
		#region Properties

		public string NotificationName { get { return m_NotificationName; } }

		public object NotificationData { get { return m_NotificationData; } }

		#endregion
	}
}
