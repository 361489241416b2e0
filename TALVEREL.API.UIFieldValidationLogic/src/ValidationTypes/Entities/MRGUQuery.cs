/*
 * Selects the MRGU row whose GTID equals the guarantor id, which is inserted unquoted.
 */
namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Entities
{
    internal class MRGUQuery : Base.QueryBase
    {
        public MRGUQuery(int guarantorId)
            : base(string.Format("SELECT * FROM {0} WHERE GTID = {1}", ValidationTypes.Base.Constants.guarantorTable, guarantorId))
        {
        }
    }
}
