using System.IO;
using System.Data;
using System.Windows.Forms;
using TALVEREL.Data;
using System.Runtime.InteropServices;
using TALVEREL.Networking.Server;

namespace TALVEREL.API.UIFieldValidationLogic
{
    /// <summary>
    /// The interface is COM-visible, so its member signatures form a binary contract with COM
    /// clients.
    /// </summary>
    [ComVisibleAttribute(true)]
    public interface IPPFieldValidate
    {
        //patient fields
        string IsRequired(string strFieldType, string strField);
        string IsRequired(string strFieldType, string strField, string strCarrier, string strCarGroup);
        string IsRequiredQuickreg(string strFieldType, string strField);
        string IsRequiredQuickreg(string strFieldType, string strField, string strCarrier, string strCarGroup);
        string IsFormatRequired(string strFieldType, string strField, string strCarrier, string strCarGroup);
        string GetMask(string strFieldType, string strField, string strCarrier, string strCarGroup);
        bool GetFieldValidationData();
    }

    /// <summary>
    /// Encapsulated all logic relating to the handling 
    /// of the database patient validation logic.
    /// </summary>
    [ProgIdAttribute("TALVEREL_API_UIFieldValidationLogic.PatientValidate")]
    [GuidAttribute("2AC255D8-068B-4ac8-9D4C-D641615979E5")]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public class PPFieldValidate : IPPFieldValidate
    {
        private DataTable dtValidate;
        /// <summary>
        /// When true, every lookup reports not required or an empty mask, and the PPFV table is
        /// never loaded.
        /// </summary>
        private bool TransferToPortableMode = false;

        /// <summary>
        /// Default constructor for PPFieldValidate class.
        /// </summary>
        public PPFieldValidate()
        {
            try
            {
                // The path is the server directory plus the file name joined directly, so the
                // directory value must end with a separator.
                StreamReader objReader = new StreamReader(TALVEREL.Networking.Server.Utilities.getMRPathDirectory() + "mrconfig.fl");
                string line = objReader.ReadLine();
                objReader.Close();
                // Only character 276 of the first line is read. A missing file, a null line or a
                // shorter line throws and leaves portable mode off.
                if (line[276] == 'Y')
                    TransferToPortableMode = true;
            }
            catch (System.Exception)
            {
                TransferToPortableMode = false;
            }
        }

        /// <summary>
        /// Determines whether the specified field of the specified field validation 
        /// type is required or not. 
        /// </summary>
        /// <param name="strValidationType">Read only. Required.</param>
        /// <param name="strField">Read only. Required.</param>
        /// <returns>True if the specified field of the specifed field validation type is required. False otherwise.</returns>
        public string IsRequired(string strValidationType, string strField)
        {
            // Needs GetFieldValidationData to have run first; otherwise dtValidate is null and
            // Select throws.
            if (TransferToPortableMode)
                return "N";

            // Arguments are not escaped here, so a quote in a field name breaks the filter. The
            // first matching row wins, whatever its carrier scope.
            DataRow[] rules = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType + "'");

            if (rules.Length > 0)
                return rules[0]["Required"].ToString().Trim();
            else
                return "N";
        }

        /// <summary>
        /// Determines whether the specified field of the 
        /// specified field validation type, carrier, and  carrier group is required or not. 
        /// </summary>
        /// <param name="strValidationType">Read only. Required.</param>
        /// <param name="strField">Read only. Required.</param>
        /// <param name="strCarrier">Read only. Required.</param>
        /// <param name="strCarGroup">Read only. Required.</param>
        /// <returns>True if the specified field of the specifed field validation type is required. False otherwise.</returns>
        public string IsRequired(string strValidationType, string strField, string strCarrier, string strCarGroup)
        {
            // Rules are checked in order of priority: a carrier-specific rule, then a
            // carrier-group rule, then the default rule with a blank carrier and group. If none
            // matches, the result is "N".
            string isRequired = "N";
            bool found = false;
            try
            {
                if (TransferToPortableMode)
                    return "N";

                DataRow[] dr;
                //rule for carrierID in Data Validation
                if (strCarrier != null && strCarrier.Trim().Length > 0 && strCarrier.Trim() != " " && found == false)
                {
                    // Escapes the value before it goes into the DataTable filter expression.
                    strCarrier = returnSQLText(strCarrier);
                    dr = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_ID = '" + strCarrier.Trim() + "'");
                    if (dr.Length > 0)
                    {
                        isRequired = dr[0]["Required"].ToString().Trim();
                        found = true;
                    }
                }
                if (strCarGroup != null && strCarGroup.Trim().Length > 0 && strCarGroup.Trim() != " " && found == false)
                {
                    //rule for Carrier Group in Data Validation
                    strCarGroup = returnSQLText(strCarGroup);

                    DataRow[] dr2;
                    dr2 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group = '" + strCarGroup + "'");
                    if (dr2.Length > 0)
                    {
                        isRequired = dr2[0]["Required"].ToString().Trim();
                        found = true;
                    }
                }
                if (found == false)
                {
                    // Default rules store a single space, not an empty value, in both carrier
                    // columns.
                    DataRow[] dr3 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group=' ' and Carrier_ID = ' '");
                    if (dr3.Length > 0)
                    {
                        found = true;
                        isRequired = dr3[0]["Required"].ToString().Trim();
                    }
                }
            }
            catch (System.Exception exp)
            {
                // Errors are shown to the user and the default "N" is returned; nothing is thrown
                // to the caller.
                MessageBox.Show(exp.Message, "GetMask Exception");
            }
            return (isRequired);
        }

        /// <summary>
        /// Determines whether the specified field of the specified 
        /// field validation type is required or not during quickreg. 
        /// </summary>
        /// <param name="strValidationType">Read only. Required.</param>
        /// <param name="strField">Read only. Required.</param>
        /// <returns>True if the specified field of the specifed field validation type is required during quickreg. False otherwise.</returns>
        public string IsRequiredQuickreg(string strValidationType, string strField)
        {
            if (TransferToPortableMode)
                return "N";

            // Same lookup as IsRequired, but it reads the Required_Quickreg column.
            DataRow[] rules = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType + "'");

            if (rules.Length > 0)
                return rules[0]["Required_Quickreg"].ToString().Trim();
            else
                return "N";
        }
        
        /// <summary>
        /// Determines whether the specified field of the 
        /// specified field validation type, carrier, and  carrier group is 
        /// required or not during quickreg. 
        /// </summary>
        /// <param name="strValidationType">Read only. Required.</param>
        /// <param name="strField">Read only. Required.</param>
        /// <param name="strCarrier">Read only. Required.</param>
        /// <param name="strCarGroup">Read only. Required.</param>
        /// <returns>True if the specified field of the specifed field validation type is required during quickreg. False otherwise.</returns>
        public string IsRequiredQuickreg(string strValidationType, string strField, string strCarrier, string strCarGroup)
        {
            // Same three-level priority as IsRequired, applied to the Required_Quickreg column.
            string isRequired = "N";
            bool found = false;
            try
            {
                if (TransferToPortableMode)
                    return "N";

                DataRow[] dr;
                //rule for carrierID in Data Validation
                if (strCarrier != null && strCarrier.Trim().Length > 0 && strCarrier.Trim() != " " && found == false)
                {
                    strCarrier = returnSQLText(strCarrier);
                    dr = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_ID = '" + strCarrier.Trim() + "'");
                    if (dr.Length > 0)
                    {
                        isRequired = dr[0]["Required_Quickreg"].ToString().Trim();
                        found = true;
                    }
                }
                if (strCarGroup != null && strCarGroup.Trim().Length > 0 && strCarGroup.Trim() != " " && found == false)
                {
                    //rule for Carrier Group in Data Validation
                    strCarGroup = returnSQLText(strCarGroup);

                    DataRow[] dr2;
                    dr2 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group = '" + strCarGroup + "'");
                    if (dr2.Length > 0)
                    {
                        isRequired = dr2[0]["Required_Quickreg"].ToString().Trim();
                        found = true;
                    }
                }
                if (found == false)
                {
                    DataRow[] dr3 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group=' ' and Carrier_ID = ' '");
                    if (dr3.Length > 0)
                    {
                        found = true;
                        isRequired = dr3[0]["Required_Quickreg"].ToString().Trim();
                    }
                }
            }
            catch (System.Exception exp)
            {
                MessageBox.Show(exp.Message, "GetMask Exception");
            }
            return (isRequired);
        }

        /// <summary>
        /// Determines if a specific field requires a specific format. Search criteria is supplied as parameters. 
        /// </summary>
        /// <param name="strValidationType">Read only. Required.</param>
        /// <param name="strField">Read only. Required.</param>
        /// <param name="strCarrier">Read only. Required.</param>
        /// <param name="strCarGroup">Read only. Required.</param>
        /// <returns>The specified field's required format.</returns>
        public string IsFormatRequired(string strValidationType, string strField, string strCarrier, string strCarGroup)
        {
            // Same three-level priority, applied to the Format_Required column. The result is "N"
            // when no rule exists.
            string isRequired = "N";
            bool found = false;
            try
            {
                if (TransferToPortableMode)
                    return "N";

                DataRow[] dr;
                //rule for carrierID in Data Validation
                if (strCarrier != null && strCarrier.Trim().Length > 0 && strCarrier.Trim() != " " && found == false)
                {
                    strCarrier = returnSQLText(strCarrier);
                    dr = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_ID = '" + strCarrier.Trim() + "'");
                    if (dr.Length > 0)
                    {
                        isRequired = dr[0]["Format_Required"].ToString().Trim();
                        found = true;
                    }
                }
                if (strCarGroup != null && strCarGroup.Trim().Length > 0 && strCarGroup.Trim() != " " && found == false)
                {
                    //rule for Carrier Group in Data Validation
                    strCarGroup = returnSQLText(strCarGroup);

                    DataRow[] dr2;
                    dr2 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group = '" + strCarGroup + "'");
                    if (dr2.Length > 0)
                    {
                        isRequired = dr2[0]["Format_Required"].ToString().Trim();
                        found = true;
                    }
                }
                if (found == false)
                {
                    DataRow[] dr3 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group=' ' and Carrier_ID = ' '");
                    if (dr3.Length > 0)
                    {
                        found = true;
                        isRequired = dr3[0]["Format_Required"].ToString().Trim();
                    }
                }
            }
            catch (System.Exception exp)
            {
                MessageBox.Show(exp.Message, "GetMask Exception");
            }
            return (isRequired);
        }

        /// <summary>
        /// Determines a specific masking required for a specific field.  Search criteria is supplied as parameters. 
        /// </summary>
        /// <param name="strValidationType">Read only. Required.</param>
        /// <param name="strField">Read only. Required.</param>
        /// <param name="strCarrier">Read only. Required.</param>
        /// <param name="strCarGroup">Read only. Required.</param>
        /// <returns>The specified field's required mask.</returns>
        public string GetMask(string strValidationType, string strField, string strCarrier, string strCarGroup)
        {
            // Returns the Format column with the same three-level priority. An empty string means
            // there is no mask.
            string mask = "";
            bool found = false;
            try
            {
                if (TransferToPortableMode)
                    return "";

                DataRow[] dr;
                //rule for carrierID in Data Validation
                if (strCarrier != null && strCarrier.Trim().Length > 0 && strCarrier.Trim() != " " && found == false)
                {
                    strCarrier = returnSQLText(strCarrier);
                    dr = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_ID = '" + strCarrier.Trim() + "'");
                    if (dr.Length > 0)
                    {
                        mask = dr[0]["Format"].ToString().Trim();
                        found = true;
                    }
                }
                if (strCarGroup != null && strCarGroup.Trim().Length > 0 && strCarGroup.Trim() != " " && found == false)
                {
                    //rule for Carrier Group in Data Validation
                    strCarGroup = returnSQLText(strCarGroup);

                    DataRow[] dr2;
                    dr2 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group = '" + strCarGroup + "'");
                    if (dr2.Length > 0)
                    {
                        mask = dr2[0]["Format"].ToString().Trim();
                        found = true;
                    }
                }
                if (found == false)
                {
                    DataRow[] dr3 = dtValidate.Select("Field = '" + strField + "' and Validation_Type = '" + strValidationType
                        + "' and Carrier_Group=' ' and Carrier_ID = ' '");
                    if (dr3.Length > 0)
                    {
                        found = true;
                        mask = dr3[0]["Format"].ToString().Trim();
                    }
                }
            }
            catch (System.Exception exp)
            {
                MessageBox.Show(exp.Message, "GetMask Exception");
            }
            return (mask);
        }
        
        /// <summary>
        /// Retrieves all field validation data (PPFV records) for the administrator. 
        /// </summary>
        /// <returns>True if the operation is successful, false otherwise.</returns>
        public bool GetFieldValidationData()
        {
            //This will load the current field information using a dataset,
            //regardless of whether the user is using the program in local mode or in WAN mode.
            TALVERELDataAdapter talverelDataAdapt = new TALVERELDataAdapter();
            // Reset before the portable-mode check, so portable mode leaves an empty table with no
            // columns. The lookups return early before they use it.
            dtValidate = new DataTable();
                        
            string sqltext = "Select * From PPFV";
            if (TransferToPortableMode)
                return true;
            try
            {
                talverelDataAdapt.SelectCommand = new TALVERELCommand(sqltext);
                DataSet dtset = new DataSet();
                talverelDataAdapt.Fill(dtset);
                // Assumes the adapter names the result table "PPFV". Any other name leaves
                // dtValidate null and later lookups throw.
                dtValidate = dtset.Tables["PPFV"];
            }
            catch (System.Exception exp)
            {
                // A load failure is reported here and returned as false, not thrown.
                MessageBox.Show("An error occured loading field validation data.  The TALVEREL Data Server could not be reached, " +
                    "make sure it is running and accessible." + "\n\n" + "Error Detail: " + exp.Message.ToString(),
                    "Error Loading Form", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Returns a SQL-safe text.
        /// </summary>
        private string returnSQLText(string text)
        {
            char breturn = '\r';
            char bquote = '\'';
            // Character 130 is turned into an ordinary comma.
            char bComma = (char)130;
            if (text != "")
            {
                // Carriage returns become spaces and single quotes are doubled, e.g. A'B becomes
                // A''B.
                string val = text.Replace(breturn.ToString(), " ");
                val = val.Replace(bquote.ToString(), "''");
                val = val.Replace(bComma.ToString(), ",");
                return val;
            }
            return "";
        }
    }
}
