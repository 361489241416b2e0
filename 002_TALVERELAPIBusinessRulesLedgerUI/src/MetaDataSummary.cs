namespace TALVEREL.API.BusinessRulesLedger.UIData
{
    /// <summary>
    /// Comma-separated method names on the validator class, filled per column by ValidateColumn.
    /// </summary>
    public class MetaDataSummary
    {
        public string Validators;
        public string Triggers;
    }
}
