namespace TALVEREL.API.BusinessRulesLedger.UIData
{
    /// <summary>
    /// Comma-separated method names on the validator class, filled per table by ValidateRows.
    /// </summary>
    public class MetaDataTableSummary
    {
        public string Validators;
        public string Triggers;
    }
}
