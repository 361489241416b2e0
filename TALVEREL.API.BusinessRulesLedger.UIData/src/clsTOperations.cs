using System;

namespace TALVEREL.API.BusinessRulesLedger.UIData {
/// <summary>
/// Arguments of validation events.
/// </summary>
public class ValidateArgs : EventArgs {
  #region methods

  /// <summary>
  /// Leaves FieldName null until the setter assigns one.
  /// </summary>
  public ValidateArgs (){}

  /// <param name="SourceColumnName">
  /// Name of the Source column in error.
  /// (For use with validation functions.)
  /// </param>
  public ValidateArgs (string SourceColumnName) {
    // The name is stored as given; a null or empty value is kept without a check.
    m_sFieldName = SourceColumnName;
  }
  #endregion

  #region internal
  private string m_sFieldName;
  public string FieldName {get{ return m_sFieldName; } set{ m_sFieldName = value; } }
  #endregion
}

/// <summary>
/// Structure in support of metadata summary strings.
/// </summary>
public class MetaDataTableSummary {
  public string TableName;
  public string Validators;
  public string Triggers;
  /// <summary>
  /// One entry per field of TableName; may be null when no field summary was built.
  /// </summary>
  public MetaDataSummary []Fields;
}

/// <summary>
/// Structure in support of metadata summary strings.
/// </summary>
public class MetaDataSummary  {
  public string Name;
  public string FriendlyName;
  /// <summary>
  /// TriState keeps Undefined (0) apart from False (1), so a default-initialized summary reads as
  /// not set rather than false.
  /// </summary>
  public TriState AutoNumber;
  public TriState Required;
  public int MaxStringLength;
  public int MinNumericValue;
  public int MaxNumericValue;
  public string MinDateValue;
  public string MaxDateValue;
  public string ValueInList;
  public TriState ComboBox;
  public TriState Financial;
  public TriState Editable;
  public string Validators;
  public string Triggers;
}

/// <summary>
/// Lockable objects.
/// </summary>
public enum Locks   {
// all lockable objects which conform to critical constraints:
  	fACTV_CHARGE				= 	0,
    fACTV_PAYMENT               = 	1,
    fACTV_ADJUSTMENT            = 	2,
    fACTV_EEFCHARGE				=	3,
    fACTV_LEDGERNOTES			=	4,
    fACTV_STMTINSURANCE			=	5,
    fACTV_GUARANTOR             =	6,
    fACTV_GUARANTORNOTES		=	7,
    fACTV_INSURANCE				=	8,
    fACTV_PATIENT				=	9,
    fACTV_PATIENTNOTES			=	10,
    fACTV_AUTHORIZATIONS		=	11,
    fACTV_CASES					=	12,
    fACTV_RECALLS				=	13,
    fACTV_ORDERENTRY			=	14,
    fACTV_ENCOUNTERFORMS		=	15,
    fACTV_MRAT					=	16,
    fACTV_DEFPROCNOTES			=	17,
    fACTV_DEFPROCMOD			=	18,
    fACTV_BATCHREPORT			=	19,
    fACTV_PPPRAC				=	20,
    fACTV_PPPROV				=	21,
    fACTV_ARATYP                =	22,
    fACTV_ARLGGR				=	23,// main object in SIMPLE QUERY
  	/// <summary>
  	/// Simple-query objects start at 1110, apart from the 0 to 23 range of the main objects, so the
  	/// two sets cannot collide.
  	/// </summary>
  	fACTV_PPSQ_ARLGGR           =	1110,// objects in SIMPLE QUERY
    fACTV_PPSQ_ARBAHD           =	1111
}
/// <summary>
/// Database modification modes.
/// </summary>
public enum LockMode {
	/// <summary>
	/// Numbering starts at 1, so a default LockMode of 0 matches no named mode.
	/// </summary>
	fMODE_NEW					= 1,
    fMODE_EDIT					= 2,
    fMODE_DELETE				= 3,
    fMODE_VIEW					= 4 }

/// <summary>
/// Dataset record's read direction.
/// </summary>
public enum ReadDirection {
  Forward = 1,
  Reverse = 2
}

/// <summary>
/// Mode when loading the data stream
/// </summary>
public enum DataRowsetModes {
	/// <summary>
	/// Suppress is negative and View is 0, so a default DataRowsetModes value means View.
	/// </summary>
	Suppress		= -1,
	View			= 0,
    Edit			= 1,
    New				= 2 }

/// <summary>
/// tri-state for tables schema, excludes 'Inherit'
/// </summary>
public enum TriState {
  Undefined = 0,
  False = 1,
  True = 2
}

/// <summary>
/// Possible wildcards for numeric values
/// </summary>
public enum NumericWildcards {
  LongMin = -2147483648,
  LongMax = 2147483647,
  ShortMin = -32768,
  /// <summary>
  /// ShortMax is 32768, one above the largest short (32767), unlike ShortMin which is the exact
  /// short minimum.
  /// </summary>
  ShortMax = 32768
}

/// <summary>
/// the possible validation results
/// </summary>
public enum ValidationResults {
  Success,
  Information,
  Failure
}

/// <summary>
/// Whether a device call is successful or not
/// </summary>
public enum APIResult {
  SUCCESS = 0,
  FAIL = 1,
  /// <summary>
  /// There is no value 2; casting 2 to APIResult yields an unnamed value.
  /// </summary>
  INFO = 3
}
}
