using System.Collections;
using System.Windows.Forms;
using ADODB;
using TALVEREL.API.Exception;
using TALVEREL;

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

/// <summary>
/// Optimization - static (class wide) hashes.
/// <p/>
/// Builds a Hashtable (a dictionary keeping key-pair values), 
/// where Keys are Table Names, and ending values are combined
/// concatenated Schemas of Fields, also represented as a Dictionary 
/// Hashtable (where Keys are Field Names also).
/// </summary>
internal class SchemaCache {
  /// <summary>
  /// Static and shared by every instance; nothing shown initializes it, so it is null until
  /// assigned elsewhere.
  /// </summary>
  internal static Hashtable FieldSchemas; // TALVEREL Mobile API Field Schema HashCollection      
  /// <summary>
  /// Hashtable allows many readers with one writer; concurrent writers need outside locking.
  /// </summary>
  internal static Hashtable TableSchemas; // TALVEREL Mobile API Table Schema HashCollection     
}
