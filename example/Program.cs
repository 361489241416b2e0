/*
 * Runs the ledger and field-validation APIs against a freshly seeded database and prints each
 * result. Main first empties a temporary folder, points TALVEREL_SERVER_DIR at it and inserts
 * sample rows, all before any rowset is opened. It then checks the Patient Zip rule and counts
 * missing required fields for patient 7, guarantor 9 and plan BLUE PLAN. Next it opens a new batch
 * with a Practice object as its application, enters a claim header and pays 40.00 on the first
 * loaded charge. Finally it posts the payments and reads ARPYAJ and ARCHRG back.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using TALVEREL.API.BusinessRulesLedger.UIData;
using TALVEREL.API.UIFieldValidationLogic;
using TALVEREL.CommonProcs;
using TALVEREL.Stubs;
using TALVERELData;

namespace TALVEREL.Example
{
    /// <summary>
    /// The host application's objects that the ledger is handed.
    /// </summary>
    class Practice : IApplication, _LedgerSettings, _Operator
    {
        /// <summary>
        /// The header value "ACCT1-5" entered in Main uses this separator between the account and
        /// the claim number.
        /// </summary>
        public string AcctIDClaimIDSeparator { get { return "-"; } }
        public bool LedgerPaymentsZero { get { return false; } }
        public bool PermitNegBalances { get { return false; } }
        public bool PermitNegBalancesWarning { get { return false; } }
        public int OperatorID { get { return 1; } }
        public string Provider { get { return "DR1"; } }
        public DateTime CurrentPostDate { get { return DateTime.Today; } }
        public string CurrentPractice { get { return "MAIN"; } }
        /// <summary>
        /// Practice implements all three interfaces, so it hands back itself as the ledger settings
        /// and as the operator.
        /// </summary>
        public _LedgerSettings LedgerSettings { get { return this; } }
        public _Operator CurrentOperator { get { return this; } }
    }

    /// <summary>
    /// Calls both parts as the practice application does, printing each step's result.
    /// </summary>
    class Program
    {
        static void Main()
        {
            // Any folder left from an earlier run is deleted, so the inserts below never meet rows
            // that already exist.
            string server = Path.Combine(Path.GetTempPath(), "talverel-example");
            if (Directory.Exists(server))
                Directory.Delete(server, true);
            Directory.CreateDirectory(server);
            // Set before AddSampleRows and before any rowset is created, so every later read and
            // write sees this folder.
            Environment.SetEnvironmentVariable("TALVEREL_SERVER_DIR", server);
            AddSampleRows();

            // Registration field rules and what is missing for the patient.
            PPFieldValidate rules = new PPFieldValidate();
            Console.WriteLine("Field validation data loaded: " + rules.GetFieldValidationData());
            // Zip was seeded with the mask '99999', and the carrier and plan arguments match the '
            // ' codes on that row.
            Console.WriteLine("Patient Zip required: " + rules.IsRequired("Patient", "Zip", "BC", " "));
            Console.WriteLine("Patient Zip mask: " + rules.GetMask("Patient", "Zip", "BC", " "));
            int patient = 0, guarantor = 0, plan = 0;
            // The arguments match the seeded patient 7, guarantor 9, account ACCT1 and plan BLUE
            // PLAN. The patient's required home telephone was left empty.
            new PPFieldValidateAgainstDatabase(7, 9, "ACCT1", "BLUE PLAN", 1).GetMissingRequiredFieldCount(ref patient, ref guarantor, ref plan);
            Console.WriteLine("Missing required fields: patient " + patient + ", guarantor " + guarantor + ", account plan " + plan);

            // Ledger: a batch opened as the ledger UI opens it.
            DataRowset batch = new DataRowset("ARBAHD");
            batch.AppObject = new Practice();
            // The batch starts in New mode, so AddRow below creates a header rather than reading
            // one.
            batch.Mode = DataRowsetModes.New;
            batch.AddTable(new LedgerItems().PayAdj.Clone());
            batch.AddTable(new DataRowset("ARBADT").Tables["ARBADT"].Clone());
            // The Errors values are copied to an array so string.Join can list them.
            batch.ValidationError += (sender, e) => Console.WriteLine("Validation: " + e.Result + " " + string.Join("; ", new System.Collections.ArrayList(e.Errors.Values).ToArray()));
            batch.DataRowsetError += (sender, e) => Console.WriteLine("Error: " + e.Message);
            batch.Notification += (sender, e) => Console.WriteLine("Notification: " + e.NotificationName);

            DataRow header = batch.AddRow();
            Enter(header, "Uid_Group", 1);
            // Account ACCT1 has claim 5 in the seeded ARCLMS, and ARCLLK links charges 100 and 101
            // to that claim.
            Enter(header, "Header_UI_ID", "ACCT1-5");
            Console.WriteLine("Batch header " + header["Uid_Batch_Header"] + ": " + batch.Tables["PayAdj"].Rows.Count + " charge(s) loaded");

            // Reading row 0 assumes that entering the header loaded at least one charge into
            // PayAdj.
            LedgerItems.PayAdjRow charge = (LedgerItems.PayAdjRow)batch.Tables["PayAdj"].Rows[0];
            // The amount goes through Enter so the row's edit events fire, while the other fields
            // are set directly. CHK matches the seeded ARPYCD code.
            Enter(charge, "PayAdjAmount", "40.00");
            charge.PaymentCode = "CHK";
            charge.By = "Check";
            charge.CheckNumber = "1001";
            Console.WriteLine("Charge " + charge.ReferenceNumber + " remainder after payment: " + charge.Remainder);
            Console.WriteLine("Payments posted: " + LedgerAPI.PostPayments(batch, new ProgressBar { Maximum = 100 }));

            // Every ARPYAJ row is printed to show what the post left behind.
            foreach (DataRow payment in StandInDatabase.Query("SELECT Acct_ID, N_Chrg, PayAdj_Amt, Pay_From, Pay_Type FROM ARPYAJ").Rows)
                Console.WriteLine("ARPYAJ: account " + payment["Acct_ID"] + ", charge " + payment["N_Chrg"] + ", amount " + payment["PayAdj_Amt"]
                    + ", from " + payment["Pay_From"] + ", type " + payment["Pay_Type"]);
            DataRowset charges = new DataRowset("ARCHRG");
            // The key values follow the seeded ARCHRG columns Acct_ID, N_Chrg, AR_Type 'N' and
            // N_Chrg_Seq 0.
            charges.GetRecordsByKey(1, new object[] { "ACCT1", charge.ReferenceNumber, "N", 0 }, 1, ReadDirection.Forward);
            // The cursor is moved to the first row before charges["Chrg_Bal"] is read.
            charges.MoveFirst();
            Console.WriteLine("Charge " + charge.ReferenceNumber + " balance now: " + charges["Chrg_Bal"]);
        }

        /// <summary>
        /// Enters a value as a bound editor does.
        /// </summary>
        static void Enter(DataRow row, string column, object value)
        {
            // BeginEdit and EndEdit bracket the assignment, so the change is committed as a single
            // edit.
            row.BeginEdit();
            row[column] = value;
            row.EndEdit();
        }

        static void AddSampleRows()
        {
            // Today's date in TALVEREL's Julian form, used below as @p2 for every date column of
            // the charges.
            int today = new TALVERELDateTime(DateTime.Today).ToTALVERELJulian();
            StandInDatabase.Execute("INSERT INTO PPFV VALUES (@p0, @p1, ' ', ' ', 'Y', 'Y', 'Y', '99999')", "Zip", "Patient");
            StandInDatabase.Execute("INSERT INTO PPFV VALUES (@p0, @p1, ' ', ' ', 'Y', 'N', 'N', '')", "Home Tel#", "Patient");
            // The patient's home telephone, a required field, is left empty.
            StandInDatabase.Execute("INSERT INTO MRPA (PTID, Pat_Ext_ID, Pat_Last_name, Pat_First_Name, Pat_Postal, Pat_Home_Tel) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
                7, "P7", "Smith", "Anna", "12345", "");
            // Guarantor 9 gets provider DR1, the same value that Practice.Provider returns.
            StandInDatabase.Execute("INSERT INTO MRGU (GTID, PVID) VALUES (@p0, @p1)", 9, "DR1");
            StandInDatabase.Execute("INSERT INTO MRAT VALUES (@p0)", "ACCT1");
            StandInDatabase.Execute("INSERT INTO MRPT (PTID, Acct_ID, Bill_Order, Acct_Plan, Carrier_ID, Plan_ID) VALUES (@p0, @p1, 1, @p2, @p3, @p4)",
                7, "ACCT1", "BLUE PLAN", "BC", "P1");
            StandInDatabase.Execute("INSERT INTO MRIN (Acct_ID, Acct_Plan, Ins_ID) VALUES (@p0, @p1, @p2)", "ACCT1", "BLUE PLAN", "X123");
            StandInDatabase.Execute("INSERT INTO ARCLMS VALUES (@p0, 5, 7, @p1, @p2, @p3)", "ACCT1", "BLUE PLAN", "BC", "P1");
            StandInDatabase.Execute("INSERT INTO PPPROC VALUES (@p0, @p1, 'N')", "99213", "Office visit");
            StandInDatabase.Execute("INSERT INTO ARPYCD VALUES (1, @p0)", "CHK");
            // Both charges 100 and 101 are linked to claim 5, and each starts with Chrg_Amt and
            // Chrg_Bal at 100.00, so nothing has been paid yet.
            foreach (int number in new[] { 100, 101 })
            {
                StandInDatabase.Execute("INSERT INTO ARCLLK VALUES (@p0, 5, @p1)", "ACCT1", number);
                StandInDatabase.Execute("INSERT INTO ARCHRG (Acct_ID, N_Chrg, AR_Type, N_Chrg_Seq, PTID, GTID, OPID, D_Posting, D_ServiceFrom, " +
                    "D_ServiceTo, D_Pat_Billed, D_Ins_Billed, D_System, D_Last_Changed, N_Encounter, TPL_RBA, D_Start_PatAging, AdjCode_UID, " +
                    "Fee_UID, Chrg_Units, Chrg_Units_Req, Chrg_Type, Proc_Code, Acct_Plan1, Chrg_Statement, Chrg_Ins_Bill1, Chrg_Amt, Chrg_Bal) " +
                    "VALUES (@p0, @p1, 'N', 0, 7, 9, 1, @p2, @p2, @p2, 0, @p2, 0, 0, 0, 0, @p2, 0, 0, 1, 1, 'S', @p3, @p4, 'H', 'B', @p5, @p5)",
                    "ACCT1", number, today, "99213", "BLUE PLAN", "100.00");
            }
        }
    }
}
