namespace TALVEREL.API.BusinessRulesLedger.UIData
{
    /// <summary>
    /// Outcome reported by a validator; Failure rejects the change, Information lets it through but
    /// marks the row.
    /// </summary>
    public enum ValidationResults
    {
        Success,
	    Failure,
        Information
    }
}
