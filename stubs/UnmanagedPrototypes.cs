// Stand-in for TALVEREL.Unmanaged.Prototypes, the native ledger engine's DLLs: managed classes
// of the same names and signatures doing the engine's work on the stand-in database.
using System;
using System.Data;
using System.Globalization;
using ADODB;
using TALVEREL.Stubs;
using TALVEREL.Unmanaged.Structures;

namespace TALVEREL.Unmanaged.Prototypes
{
    public class PPApplogic
    {
        /// <summary>
        /// 0 when the patient is on the account (MRPT), else 3 with a message.
        /// </summary>
        public static int MB_IsValidAccount(int PTID, string AcctID, ref tvbPerror perror)
        {
            if (StandInDatabase.Query("SELECT PTID FROM MRPT WHERE PTID = @p0 AND Acct_ID = @p1", PTID, AcctID).Rows.Count > 0)
                return 0;
            perror.message = "Patient " + PTID + " is not on account " + AcctID + ".";
            return 3;
        }

        public static int MB_Get_ProcCodeDesc(string ProcCode, ref string Description, ref tvbPerror perror)
        {
            return Lookup("SELECT Proc_Desc FROM PPPROC WHERE Proc_Code = @p0", ProcCode, ref Description, ref perror);
        }

        public static int MB_Get_DiagCodeDesc(string DiagCode, ref string Description, ref tvbPerror perror)
        {
            return Lookup("SELECT Dx_Desc FROM DIAGNOSIS WHERE Dx_Code = @p0", DiagCode, ref Description, ref perror);
        }

        private static int Lookup(string sql, string code, ref string description, ref tvbPerror perror)
        {
            DataTable rows = StandInDatabase.Query(sql, code.Trim());
            if (rows.Rows.Count == 0)
            {
                perror.message = "No description for code " + code.Trim() + ".";
                return 1;
            }
            description = rows.Rows[0][0].ToString();
            return 0;
        }
    }

    public class MBLedger
    {
        private const string ChargeSelect = "SELECT c.*, x.Chrg_Note, x.Print_State, x.Print_Ins FROM ARCHRG c LEFT JOIN ARCHEX x " +
            "ON x.Acct_ID = c.Acct_ID AND x.N_Chrg = c.N_Chrg AND x.Chrg_Type = c.Chrg_Type AND x.N_Chrg_Seq = c.N_Chrg_Seq ";

        /// <summary>
        /// The account's charges (only those with a balance when ChrgBalFlag is set), at most
        /// MaxNumRecords.
        /// </summary>
        public static int MB_Read_Charge_For_PayAdj_Posting(ref tvbLedgerListConstraint Constraint, ref tvbLedgerCharge[] Charges, ref tvbPerror perror)
        {
            string where = "WHERE c.Acct_ID = @p0" + (Constraint.ChrgBalFlag != 0 ? " AND CAST(c.Chrg_Bal AS REAL) <> 0" : "");
            DataTable rows = StandInDatabase.Query(ChargeSelect + where + " ORDER BY c.N_Chrg, c.N_Chrg_Seq LIMIT @p1",
                new string(Charges[0].Acct_ID).Trim(), Constraint.MaxNumRecords);
            for (int i = 0; i < rows.Rows.Count; i++)
                Charges[i] = ToCharge(rows.Rows[i]);
            Constraint.NumReturnedChrgs = rows.Rows.Count;
            return 0;
        }

        /// <summary>
        /// One charge, by Acct_ID and N_Chrg.
        /// </summary>
        public static int MB_Single_Read_Ledger_Charge_Record(int Option, ref tvbLedgerCharge[] Charge, ref tvbPerror perror)
        {
            DataTable rows = StandInDatabase.Query(ChargeSelect + "WHERE c.Acct_ID = @p0 AND c.N_Chrg = @p1 ORDER BY c.N_Chrg_Seq LIMIT 1",
                new string(Charge[0].Acct_ID).Trim(), Charge[0].N_Chrg);
            if (rows.Rows.Count == 0)
            {
                perror.message = "Charge " + Charge[0].N_Chrg + " not found.";
                return 1;
            }
            Charge[0] = ToCharge(rows.Rows[0]);
            return 0;
        }

        /// <summary>
        /// Stores the records in ARPYAJ; each payment lowers its charge's balance.
        /// </summary>
        public static int MB_Post_Payments_Records(ref Recordset Records, ref tvbPerror perror)
        {
            DATAPASSAGELib.DataPassage.Insert("ARPYAJ", Records);
            for (Records.MoveFirst(); !Records.EOF; Records.MoveNext())
                if (Records.Fields["PayAdj_Type"].Value.ToString() == "P")
                    StandInDatabase.Execute("UPDATE ARCHRG SET Chrg_Bal = printf('%.2f', CAST(Chrg_Bal AS REAL) - @p0) " +
                        "WHERE Acct_ID = @p1 AND N_Chrg = @p2 AND Chrg_Bal <> ''",
                        Amount(Records.Fields["PayAdj_Amt"].Value), Records.Fields["Acct_ID"].Value, Records.Fields["N_Chrg"].Value);
            return 0;
        }

        /// <summary>
        /// Stores the charge lines in ARCHRG.
        /// </summary>
        public static int MB_Post_Charge_Records(ref Recordset Charges, ref Recordset Records2, ref Recordset Records3,
            ref Recordset Records4, ref Recordset Records5, ref tvbPerror perror)
        {
            DATAPASSAGELib.DataPassage.Insert("ARCHRG", Charges);
            return 0;
        }

        public static int MB_Add_Update_Audit(int Option, string AcctType, int Count, ref tvbLedgerCharge[] OldCharge,
            ref tvbLedgerCharge[] NewCharge, ref tvbLedgerPayment[] OldPayment, ref tvbLedgerPayment[] NewPayment, ref tvbPerror perror)
        {
            return Log("LEDGER_AUDIT", AcctType, OldCharge[0], NewCharge[0]);
        }

        public static int MB_Add_Update_Transaction(int Option, string AcctType, string Description, int Count,
            ref tvbLedgerCharge[] OldCharge, ref tvbLedgerCharge[] NewCharge, ref tvbLedgerPayment[] OldPayment,
            ref tvbLedgerPayment[] NewPayment, ref tvbPerror perror)
        {
            return Log("LEDGER_TRANSACTION", AcctType, OldCharge[0], NewCharge[0]);
        }

        private static int Log(string table, string acctType, tvbLedgerCharge oldCharge, tvbLedgerCharge newCharge)
        {
            StandInDatabase.Execute("INSERT INTO " + table + " VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                new string(newCharge.Acct_ID).Trim(), newCharge.N_Chrg, newCharge.N_Chrg_Seq, acctType,
                oldCharge.D_Start_PatAging, newCharge.D_Start_PatAging, new string(newCharge.Audit_Note).Trim());
            return 0;
        }

        /// <summary>
        /// The approved amount last posted for the charge; 1 when there is none.
        /// </summary>
        public static int MB_getaprvd(ref tvbLedgerGAPRV Question, ref tvbPerror perror)
        {
            DataTable rows = StandInDatabase.Query("SELECT Approved_Amt FROM ARPYAJ WHERE Acct_ID = @p0 AND N_Chrg = @p1 " +
                "AND Approved_Amt <> '' ORDER BY rowid DESC LIMIT 1", new string(Question.Acct_ID).Trim(), Question.N_Chrg);
            if (rows.Rows.Count == 0)
            {
                perror.message = "No approved amount for charge " + Question.N_Chrg + ".";
                return 1;
            }
            Question.approved = Amount(rows.Rows[0][0]);
            return 0;
        }

        /// <summary>
        /// With nothing applied yet, applies the approved amount, at most the remainder.
        /// </summary>
        public static int MB_getapply(ref tvbLedgerGAPLYStruct Apply, ref tvbPerror perror)
        {
            if (Apply.applied == 0)
                Apply.applied = Math.Min(Apply.approved, Apply.remndr);
            return 0;
        }

        /// <summary>
        /// Every message of the message table, the array grown to fit.
        /// </summary>
        public static int MB_Lookup_Message(ref tvbLedgerMSGResult[] Results, ref int Count, ref tvbPerror perror)
        {
            DataTable rows = StandInDatabase.Query("SELECT Msg_Code, Msg_Desc FROM LEDGER_MESSAGE ORDER BY Msg_Code");
            Count = rows.Rows.Count;
            if (Results.Length < Count)
                Array.Resize(ref Results, Count);
            for (int i = 0; i < Count; i++)
            {
                Results[i].Code = Chars(rows.Rows[i][0], 10);
                Results[i].Description = Chars(rows.Rows[i][1], 60);
            }
            return 0;
        }

        private static tvbLedgerCharge ToCharge(DataRow row)
        {
            tvbLedgerCharge c = new tvbLedgerCharge();
            c.N_Chrg = (int)row["N_Chrg"];
            c.N_Chrg_Seq = (int)row["N_Chrg_Seq"];
            c.PTID = (int)row["PTID"];
            c.GTID = (int)row["GTID"];
            c.OPID = row["OPID"] as int? ?? 0;
            c.N_Encounter = row["N_Encounter"] as int? ?? 0;
            c.D_Start_PatAging = row["D_Start_PatAging"] as int? ?? 0;
            c.Chrg_Units = row["Chrg_Units"] as short? ?? 0;
            c.Acct_ID = Chars(row["Acct_ID"], 11);
            c.Chrg_Type = Letter(row["Chrg_Type"]);
            c.AR_Type = Letter(row["AR_Type"]);
            c.Chrg_Statement = Letter(row["Chrg_Statement"]);
            c.Chrg_Ins_Bill1 = Letter(row["Chrg_Ins_Bill1"]);
            c.Chrg_Ins_Bill2 = Letter(row["Chrg_Ins_Bill2"]);
            c.Chrg_Ins_Bill3 = Letter(row["Chrg_Ins_Bill3"]);
            c.Chrg_Ins_Bill4 = Letter(row["Chrg_Ins_Bill4"]);
            c.Rel_Plan1 = Letter(row["Rel_Plan1"]);
            c.Rel_Plan2 = Letter(row["Rel_Plan2"]);
            c.Rel_Plan3 = Letter(row["Rel_Plan3"]);
            c.Rel_Plan4 = Letter(row["Rel_Plan4"]);
            c.Chrg_COB = Letter(row["Chrg_COB"]);
            c.Chrg_EPSDT = Letter(row["Chrg_EPSDT"]);
            c.Chrg_EMG = Letter(row["Chrg_EMG"]);
            c.Cross_Over = Letter(row["Cross_Over"]);
            c.Print_State = Letter(row["Print_State"]);
            c.Print_Ins = Letter(row["Print_Ins"]);
            c.Proc_Code = Chars(row["Proc_Code"], 11);
            c.Acct_Plan1 = Chars(row["Acct_Plan1"], 20);
            c.Acct_Plan2 = Chars(row["Acct_Plan2"], 20);
            c.Acct_Plan3 = Chars(row["Acct_Plan3"], 20);
            c.Acct_Plan4 = Chars(row["Acct_Plan4"], 20);
            c.Dx_Code1 = Chars(row["Dx_Code1"], 10);
            c.Dx_Code2 = Chars(row["Dx_Code2"], 10);
            c.Dx_Code3 = Chars(row["Dx_Code3"], 10);
            c.Dx_Code4 = Chars(row["Dx_Code4"], 10);
            c.Modifier1 = Chars(row["Modifier1"], 2);
            c.Modifier2 = Chars(row["Modifier2"], 2);
            c.Modifier3 = Chars(row["Modifier3"], 2);
            c.Modifier4 = Chars(row["Modifier4"], 2);
            c.Case_ID = Chars(row["Case_ID"], 20);
            c.Batch_ID = Chars(row["Batch_ID"], 10);
            c.Practice = Chars(row["Practice_ID"], 10);
            c.Chrg_PVID = Chars(row["Chrg_PVID"], 6);
            c.Place_Of_Service = Chars(row["Place_Of_Service"], 4);
            c.Prov_Specialty = Chars(row["Prov_Specialty"], 10);
            c.Chrg_User_Flag = Chars(row["Chrg_User_Flag"], 2);
            c.Chrg_Note = Chars(row["Chrg_Note"], 200);
            c.Chrg_Amt = Chars(row["Chrg_Amt"], 10);
            c.Chrg_Bal = Chars(row["Chrg_Bal"], 10);
            c.Chrg_Paid = Chars(row["Chrg_Paid"], 10);
            c.Pat_Portion = Chars(row["Pat_Portion"], 10);
            c.Pat_Paid = Chars(row["Pat_Paid"], 10);
            c.Pat_Adj = Chars(row["Pat_Adj"], 10);
            c.Ins_Paid = Chars(row["Ins_Paid"], 10);
            c.Ins_Adj = Chars(row["Ins_Adj"], 10);
            c.D_Posting = Date(row["D_Posting"]);
            c.D_ServiceFrom = Date(row["D_ServiceFrom"]);
            c.D_ServiceTo = Date(row["D_ServiceTo"]);
            c.D_Pat_Billed = Date(row["D_Pat_Billed"]);
            c.D_Ins_Billed = Date(row["D_Ins_Billed"]);
            // The patient portion's balance: what the patient still owes of it.
            double portion;
            if (double.TryParse(row["Pat_Portion"].ToString(), out portion))
                c.Pat_Portion_Bal = Chars((portion - Amount(row["Pat_Paid"]) - Amount(row["Pat_Adj"])).ToString("0.00", CultureInfo.InvariantCulture), 10);
            c.P1234 = Chars("" + c.Chrg_Statement + c.Chrg_Ins_Bill1 + c.Chrg_Ins_Bill2 + c.Chrg_Ins_Bill3 + c.Chrg_Ins_Bill4, 6);
            return c;
        }

        private static double Amount(object value)
        {
            double amount;
            return double.TryParse(value.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out amount) ? amount : 0;
        }

        private static char Letter(object value)
        {
            string text = value.ToString();
            return text.Length > 0 ? text[0] : ' ';
        }

        /// <summary>
        /// A Julian day number as MM/dd/yy; blank for 0, no date.
        /// </summary>
        private static char[] Date(object julian)
        {
            int day = julian as int? ?? 0;
            return Chars(day == 0 ? "" : new DateTime(1, 1, 1).AddDays(day - 1721426).ToString("MM/dd/yy", CultureInfo.InvariantCulture), 8);
        }

        internal static char[] Chars(object value, int width)
        {
            string text = value.ToString().PadRight(width);
            return text.Substring(0, width).ToCharArray();
        }
    }

    public class UwareDLL
    {
        /// <summary>
        /// 1 when the lock is already held, else takes it and returns 0; locks live in the
        /// database, so another process sees them.
        /// </summary>
        public static int MB_Lock(int LockObject, string AcctID, int GTID, int PTID, int Mode, ref tvbPerror perror)
        {
            if (StandInDatabase.Query("SELECT Lock_Mode FROM RECORD_LOCK WHERE Lock_Object = @p0 AND Acct_ID = @p1 AND GTID = @p2 " +
                "AND PTID = @p3 AND Lock_Mode = @p4", LockObject, AcctID, GTID, PTID, Mode).Rows.Count > 0)
            {
                perror.message = "Record is locked.";
                return 1;
            }
            StandInDatabase.Execute("INSERT INTO RECORD_LOCK VALUES (@p0, @p1, @p2, @p3, @p4)", LockObject, AcctID, GTID, PTID, Mode);
            return 0;
        }

        /// <summary>
        /// Releases the lock; mode 0 releases it in every mode.
        /// </summary>
        public static int MB_Unlock(int LockObject, string AcctID, int GTID, int PTID, int Mode, ref tvbPerror perror)
        {
            StandInDatabase.Execute("DELETE FROM RECORD_LOCK WHERE Lock_Object = @p0 AND Acct_ID = @p1 AND GTID = @p2 AND PTID = @p3 " +
                "AND (Lock_Mode = @p4 OR @p4 = 0)", LockObject, AcctID, GTID, PTID, Mode);
            return 0;
        }
    }

    public class PPUtilities
    {
        /// <summary>
        /// The table's next number from PPSQ; seq -99 when the table has no PPSQ record.
        /// </summary>
        public static int MB_IncrementPPSQ(string TableName, ref int Seq, ref tpError perror)
        {
            if (StandInDatabase.Execute("UPDATE PPSQ SET Seq_Value = Seq_Value + 1 WHERE Seq_Name = @p0", TableName) == 0)
            {
                Seq = -99;
                return 0;
            }
            Seq = (int)StandInDatabase.Query("SELECT Seq_Value FROM PPSQ WHERE Seq_Name = @p0", TableName).Rows[0][0];
            return 0;
        }
    }
}
