using System.Windows.Forms;
using TALVEREL.API.Exception;

namespace TALVEREL.API.BusinessRulesLedger.UIData {
#region Notifications

/// <summary>
/// Signature of data notifications.
/// </summary>
/// <param name="sender">The calling object.</param>
/// <param name="e">The error information.</param>
public delegate  void NotificationDelegate  (object sender, NotificationArgs e );

/// <summary>
/// Encapsulates a Notification / an ABL Assign.
/// </summary>
/// <param name="sender">The calling object.</param>
/// <param name="e">The error information.</param>
public delegate  void ValidateDelegate   (object sender, ValidateArgs e  );

#endregion

#region Validation

/// <summary>
/// Signature of Change events and concrete validation error
/// delegate.
/// </summary>
/// <param name="sender">The calling object.</param>
/// <param name="e">The error information.</param>
public delegate  void ValidationErrorDelegate (object sender, ValidationErrors e);
#endregion

#region DataAccessor

/// <summary>
/// Invoked when there is a database transaction error.
/// </summary>
public delegate  void DataRowsetErrorDelegate (object sender, PPError e);
#endregion
}
