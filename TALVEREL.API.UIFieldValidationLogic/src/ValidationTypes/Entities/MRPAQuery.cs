/*
 * Selects the MRPA row whose PTID equals the patient id, inserted unquoted.
 */
namespace TALVEREL.API.UIFieldValidationLogic.ValidationTypes.Entities
{
    internal class MRPAQuery : Base.QueryBase
    {
        public MRPAQuery(int patientId)
            : base(string.Format("SELECT * FROM {0} WHERE PTID = {1}", ValidationTypes.Base.Constants.patientTable, patientId))
        {
        }
    }
}
