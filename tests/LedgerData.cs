/*
 * Builds the fixture shared by the ledger tests: an application object, a seeded database and
 * ready-made batches. Seed opens a TestServer and inserts one account with its patient, guarantor,
 * plan, claim, three charges and the code and sliding-fee tables. The caller owns the returned
 * server and disposes it. Batch creates a header rowset with empty PayAdj and ARBADT tables.
 * LoadCharges copies open charges from GetChargesForPayAdj into that batch, so Seed must come
 * first.
 */
using System;
using System.Data;
using TALVEREL.API.BusinessRulesLedger.UIData;
using TALVEREL.CommonProcs;
using TALVERELData;

namespace TALVEREL.Tests
{
    /// <summary>
    /// The host application's objects, as the practice application hands them to the ledger.
    /// </summary>
    public class TestApplication : IApplication, _LedgerSettings, _Operator
    {
        public string AcctIDClaimIDSeparator { get; set; } = "-";
        public bool LedgerPaymentsZero { get; set; }
        public bool PermitNegBalances { get; set; }
        public bool PermitNegBalancesWarning { get; set; }
        /// <summary>
        /// Operator 3 and practice MAIN reappear on rows added to a batch.
        /// </summary>
        public int OperatorID { get; set; } = 3;
        public string Provider { get; set; } = "";
        /// <summary>
        /// Charge 100 is seeded with this date as its posting date and 200 with an earlier one. The
        /// tests expect that difference to choose between transaction and audit logging.
        /// </summary>
        public DateTime CurrentPostDate { get; set; } = new DateTime(2026, 12, 10);
        public string CurrentPractice { get; set; } = "MAIN";
        /// <summary>
        /// Both interface properties return this object, so a property set on TestApplication is
        /// seen through either interface.
        /// </summary>
        public _LedgerSettings LedgerSettings { get { return this; } }
        public _Operator CurrentOperator { get { return this; } }
    }

    /// <summary>
    /// One account (ACCT1: patient 7, guarantor 9, plan BLUE PLAN of carrier BC) with three
    /// charges: 100 (claim 5, 100.00 open), 200 (50.00 open) and 300 (paid).
    /// </summary>
    public static class LedgerData
    {
        public static int Julian(int year, int month, int day)
        {
            // Turns a calendar date into the integer form the D_ columns hold, so assertions can
            // compare stored dates.
            return new TALVERELDateTime(new DateTime(year, month, day)).ToTALVERELJulian();
        }

        public static TestServer Seed()
        {
            TestServer s = new TestServer();
            // MRAT lists the valid account ids, and only ACCT1 is seeded.
            s.Sql("INSERT INTO MRAT VALUES ('ACCT1')");
            s.Sql("INSERT INTO MRPA (PTID, Pat_Ext_ID, Pat_Last_name, Pat_First_Name) VALUES (7, 'P7', 'Smith', 'Anna')");
            s.Sql("INSERT INTO MRGU (GTID, PVID) VALUES (9, 'DR9')");
            s.Sql("INSERT INTO MRPT (PTID, Acct_ID, Bill_Order, Acct_Plan, Carrier_ID, Plan_ID, Pat_Copay) VALUES (7, 'ACCT1', 1, 'BLUE PLAN', 'BC', 'P1', '')");
            // Guarantor 9 on ACCT1 gets account type SLIDE and the values 15000 and 3, which the
            // bracket rows of schedule 2 match.
            s.Sql("INSERT INTO MRGB VALUES (9, 'ACCT1', 'SLIDE', '15000', 3)");
            s.Sql("INSERT INTO PPCARR VALUES ('BC', '12.00')");
            s.Sql("INSERT INTO PPPLAN VALUES ('BC', 'P1', '')");
            s.Sql("INSERT INTO ARCLMS VALUES ('ACCT1', 5, 7, 'BLUE PLAN', 'BC', 'P1')");
            // Links claim 5 of ACCT1 to charge 100 only.
            s.Sql("INSERT INTO ARCLLK VALUES ('ACCT1', 5, 100)");
            Charge(s, 100, "99213", "100.00", "100.00", Julian(2026, 12, 10));
            Charge(s, 200, "99214", "50.00", "50.00", Julian(2026, 11, 2));
            // Charge 300 has a zero balance, so it is never returned as open.
            Charge(s, 300, "99214", "70.00", "0.00", Julian(2026, 11, 2));
            s.Sql("INSERT INTO ARCHEX VALUES ('ACCT1', 100, 'S', 0, 'First visit', 'Y', 'N')");
            s.Sql("INSERT INTO PPPROC VALUES ('99213', 'Office visit', 'Y')");
            s.Sql("INSERT INTO PPPROC VALUES ('99214', 'Long visit', 'N')");
            s.Sql("INSERT INTO DIAGNOSIS VALUES ('250.00', 'Diabetes')");
            s.Sql("INSERT INTO ARPYCD VALUES (1, 'CASH')");
            s.Sql("INSERT INTO ARPYCD VALUES (2, 'CHK')");
            s.Sql("INSERT INTO ARAJCD VALUES (11, 'A', 'WO', 'Write off', '', 'C', 'N', 'N', 'U')");
            s.Sql("INSERT INTO ARAJCD VALUES (12, 'A', 'TRK', 'Tracking', 'I', 'C', 'Y', 'N', 'U')");
            s.Sql("INSERT INTO ARAJCD VALUES (13, 'A', 'DEB', 'Debit', 'P', 'D', 'N', 'Y', 'U')");
            s.Sql("INSERT INTO ARAJCD VALUES (14, 'A', 'SLD', 'Sliding fee', '', 'C', 'N', 'Y', 'U')");
            s.Sql("INSERT INTO ARFSCH VALUES (1, 'N')");
            s.Sql("INSERT INTO PPACTP VALUES ('SLIDE', 2)");
            // Two brackets exist for schedule 2 and value 3, and only the second covers 15000,
            // leading to ARSFDB 30.
            s.Sql("INSERT INTO ARSFIR VALUES (2, 3, '0', '9999.99', 31)");
            s.Sql("INSERT INTO ARSFIR VALUES (2, 3, '10000', '20000', 30)");
            s.Sql("INSERT INTO ARSFDB VALUES (30, 40, 14)");
            // Batch header 1 has batch id 77 and belongs to ACCT1 claim 5.
            s.Sql("INSERT INTO ARBAHD VALUES (1, 77, 'ACCT1-5', 'ACCT1', 5)");
            return s;
        }

        private static void Charge(TestServer s, int number, string procedure, string amount, string balance, int posted)
        {
            // @p1 fills the posting, service and insurance-billed dates. Every charge starts
            // patient aging on 11/01/26 and has statement H.
            s.Sql("INSERT INTO ARCHRG (Acct_ID, N_Chrg, AR_Type, N_Chrg_Seq, PTID, GTID, OPID, D_Posting, D_ServiceFrom, D_ServiceTo, " +
                  "D_Pat_Billed, D_Ins_Billed, D_System, D_Last_Changed, N_Encounter, TPL_RBA, D_Start_PatAging, AdjCode_UID, Fee_UID, " +
                  "Chrg_Units, Chrg_Units_Req, Chrg_Type, Proc_Code, Dx_Code1, Acct_Plan1, Chrg_Statement, Chrg_Ins_Bill1, " +
                  "Chrg_Ins_Bill2, Chrg_Amt, Chrg_Bal, Pat_Portion, Chrg_PVID, Practice_ID) " +
                  "VALUES ('ACCT1', @p0, 'N', 0, 7, 9, 1, @p1, @p1, @p1, 0, @p1, 0, 0, 0, 0, @p2, 0, 1, 1, 1, 'S', @p3, '250.00', " +
                  "'BLUE PLAN', 'H', 'B', 'H', @p4, @p5, '', 'DR1', 'MAIN')", number, posted, Julian(2026, 11, 1), procedure, amount, balance);
        }

        /// <summary>
        /// A batch as the ledger UI sets one up: the header rowset with the PayAdj and ARBADT
        /// tables added.
        /// </summary>
        public static DataRowset Batch(TestApplication app, DataRowsetModes mode)
        {
            // AppObject carries the settings and operator that posting reads.
            DataRowset batch = new DataRowset("ARBAHD");
            batch.AppObject = app;
            batch.Mode = mode;
            // Clone copies only the table schema, so the PayAdj table starts empty.
            batch.AddTable(new LedgerItems().PayAdj.Clone());
            // Clone likewise copies only the ARBADT schema, so that table starts empty too.
            batch.AddTable(new DataRowset("ARBADT").Tables["ARBADT"].Clone());
            return batch;
        }

        /// <summary>
        /// The account's open charges, loaded into the batch as the header trigger loads them.
        /// </summary>
        public static LedgerItems.PayAdjRow[] LoadCharges(DataRowset batch, int claim, string from)
        {
            DataTable payAdj = batch.Tables["PayAdj"];
            // Rows are copied by ItemArray because a DataRow cannot be added to a second table.
            foreach (DataRow charge in LedgerAPI.GetChargesForPayAdj(1, "ACCT1", claim, 3).PayAdj)
            {
                // From, FromCarrier and ClaimID are set as the caller asks before the copy.
                charge["From"] = from;
                charge["FromCarrier"] = "BC";
                charge["ClaimID"] = claim;
                payAdj.Rows.Add(charge.ItemArray);
            }
            // Returns every row now in PayAdj, including rows from earlier calls on the same
            // batch. ToArray throws if any row is not a PayAdjRow.
            return (LedgerItems.PayAdjRow[])new System.Collections.ArrayList(payAdj.Rows).ToArray(typeof(LedgerItems.PayAdjRow));
        }

        public static DataTable Query(string sql, params object[] values)
        {
            // Runs the SQL with @p placeholders bound from values, so assertions see what the API
            // stored.
            return TALVEREL.Stubs.StandInDatabase.Query(sql, values);
        }
    }
}
