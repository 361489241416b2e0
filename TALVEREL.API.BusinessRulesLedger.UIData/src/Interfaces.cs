using System.Windows.Forms;
using TALVEREL.API.Exception;

namespace TALVEREL.API.BusinessRulesLedger.UIData {
#region Validation
#endregion

#region Metrics
#endregion

#region Debugging
#endregion

#region DataAccessor
#endregion
}
