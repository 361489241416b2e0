/*
 * Exercises LedgerAPI against the fixture built by LedgerData.Seed. It covers account and claim id
 * parsing, account checks, loading open charges, and posting payments, adjustments and charge
 * updates back to the AR tables. Each test opens a freshly seeded server in a using block. The
 * posting tests build a batch with LedgerData.Batch and fill it with LedgerData.LoadCharges. They
 * edit the typed PayAdj rows as a user would, call the API, then read the stored rows back with
 * LedgerData.Query.
 */
using System.Data;
using System.Windows.Forms;
using TALVEREL.API.BusinessRulesLedger.UIData;
using TALVEREL.API.Exception;
using Xunit;

namespace TALVEREL.Tests
{
    public class LedgerApiTests
    {
        private static ProgressBar Progress()
        {
            // The posting calls take a ProgressBar, so each call gets a new one whose range is 0
            // to 1000.
            return new ProgressBar { Maximum = 1000 };
        }

        [Fact]
        public void ValidatesAndParsesAccountClaimIds()
        {
            using (LedgerData.Seed())
            {
                string account = "acct1";
                // ValidateAcctID upper-cases the id through the ref argument and accepts ACCT1
                // because it is in MRAT. ACCT2 is not seeded there, so it fails.
                Assert.True(LedgerAPI.ValidateAcctID(ref account));
                Assert.Equal("ACCT1", account);
                account = "ACCT2";
                Assert.False(LedgerAPI.ValidateAcctID(ref account));

                string acct = null;
                int claim = -1;
                // The part after the last separator is read as a base-36 number. In A-B-1Z, 1Z =
                // 1×36 + 35 = 71, and the account keeps its own hyphen.
                LedgerAPI.ParseAcctClaimID("ACCT1-5", ref acct, ref claim, "-");
                Assert.Equal(("ACCT1", 5), (acct, claim));
                LedgerAPI.ParseAcctClaimID("A-B-1Z", ref acct, ref claim, "-");
                Assert.Equal(("A-B", 71), (acct, claim));
                LedgerAPI.ParseAcctClaimID("acct1", ref acct, ref claim, "-");
                Assert.Equal(("ACCT1", 0), (acct, claim));
                // With no separator, SMITH1000010 splits into SMITH1 and 000010, which is 36 in
                // base 36.
                LedgerAPI.ParseAcctClaimID("SMITH1000010", ref acct, ref claim, "-");
                Assert.Equal(("SMITH1", 36), (acct, claim));
                // BAD and AB-$$ hold no readable claim, so the whole text stays as the account and
                // the claim is 0. Lowercase input is upper-cased even when there is no claim.
                LedgerAPI.ParseAcctClaimID("BAD", ref acct, ref claim, "-");
                Assert.Equal(("BAD", 0), (acct, claim));
                LedgerAPI.ParseAcctClaimID("AB-$$", ref acct, ref claim, "-");
                Assert.Equal(("AB-$$", 0), (acct, claim));
                // The claim 2E1 is 2×1296 + 14×36 + 1 = 3097.
                LedgerAPI.ParseAcctClaimID("KOV100-2E1", ref acct, ref claim, "-");
                Assert.Equal(("KOV100", 3097), (acct, claim));
                // ZZZZZZZ is 36^7 − 1 and ZZZZZZ is 36^6 − 1 = 2,176,782,335, and both are above
                // int.MaxValue. The expected result therefore treats them as no claim and keeps
                // the full text.
                LedgerAPI.ParseAcctClaimID("KOV100-ZZZZZZZ", ref acct, ref claim, "-");
                Assert.Equal(("KOV100-ZZZZZZZ", 0), (acct, claim));
                LedgerAPI.ParseAcctClaimID("SMITH1ZZZZZZ", ref acct, ref claim, "-");
                Assert.Equal(("SMITH1ZZZZZZ", 0), (acct, claim));
            }
        }

        [Fact]
        public void ChecksThePatientIsOnTheAccount()
        {
            using (LedgerData.Seed())
            {
                // Patient 7 has an MRPT row on ACCT1. Patient 8 has none, so the call shows a Data
                // Error box and returns false.
                Assert.True(LedgerAPI.IsValidAccount(7, "ACCT1"));
                bool valid = true;
                Assert.Equal("Data Error\n", TestServer.CloseMessageBoxes(() => valid = LedgerAPI.IsValidAccount(8, "ACCT1")));
                Assert.False(valid);
            }
        }

        [Fact]
        public void ReadsOpenChargesWithDescriptions()
        {
            using (LedgerData.Seed())
            {
                // Charges 100 and 200 have open balances, while 300 is paid, so two rows come
                // back. Descriptions are joined from PPPROC and DIAGNOSIS, and the note from
                // ARCHEX.
                LedgerItems all = LedgerAPI.GetChargesForPayAdj(1, "ACCT1", 0, 3);
                Assert.Equal(2, all.PayAdj.Rows.Count);
                LedgerItems.PayAdjRow first = all.PayAdj[0];
                Assert.Equal(100, first.ReferenceNumber);
                Assert.Equal("ACCT1", first.AccountID);
                Assert.Equal("99213", first.ProcedureCode);
                Assert.Equal("Office visit", first.ProcedureDesc);
                Assert.Equal("250.00", first.Diagnosis1);
                Assert.Equal("Diabetes", first.DiagDesc1);
                Assert.Equal("First visit", first.ChargeNote);
                // Remainder shows the 100.00 balance as 100.
                Assert.Equal("100", first.Remainder);
                Assert.Equal(1, first.Uid_Batch_Header);

                // Claim 5 links only charge 100, through ARCLLK.
                LedgerItems claim = LedgerAPI.GetChargesForPayAdj(1, "ACCT1", 5, 3);
                Assert.Single(claim.PayAdj.Rows);
                Assert.Equal(100, claim.PayAdj[0].ReferenceNumber);
            }
        }

        [Fact]
        public void RefreshKeepsWhatWasTyped()
        {
            using (LedgerData.Seed())
            {
                DataRowset batch = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow row = LedgerData.LoadCharges(batch, 5, "BLUE PLAN")[0];
                // These typed values must survive the refresh.
                row.PayAdjAmount = "25";
                row.Note = "typed";
                // Changes the stored balance and statement behind the loaded row.
                LedgerData.Query("UPDATE ARCHRG SET Chrg_Bal = '80.00', Chrg_Statement = 'U' WHERE N_Chrg = 100");
                LedgerAPI.RefreshChargeData(row);
                // Stored fields are reread while the typed note survives, and the batch mode is
                // left as it was.
                Assert.Equal("80.00", row.ChargeBal);
                Assert.Equal("U", row.PatientStatement);
                Assert.Equal("typed", row.Note);
                Assert.Equal(DataRowsetModes.Suppress, batch.Mode);

                row.ReferenceNumber = 0;
                // No charge 0 exists, so the refresh throws PPError.
                Assert.Throws<PPError>(() => LedgerAPI.RefreshChargeData(row));
            }
        }

        [Fact]
        public void PostsPaymentsWithSourceTypeGroupAndAccountTotal()
        {
            using (LedgerData.Seed())
            {
                DataRowset batch = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow[] rows = LedgerData.LoadCharges(batch, 0, "BLUE PLAN");
                // Row 0 keeps From = BLUE PLAN from LoadCharges, so it posts as an insurance
                // payment by check.
                rows[0].PayAdjAmount = "40";
                rows[0].PaymentCode = "CHK";
                rows[0].By = "Check";
                rows[0].CheckNumber = "1234";
                // Row 1 becomes a patient payment by credit card.
                rows[1].From = "PATIENT";
                rows[1].PayAdjAmount = "10";
                rows[1].PaymentCode = "CASH";
                rows[1].By = "Credit Card";
                rows[1].CreditCardNumber = "4111";
                // This is a copy of row 1 with amount 0. LedgerPaymentsZero is off in this batch,
                // so the row must not post.
                LedgerItems.PayAdjRow zero = (LedgerItems.PayAdjRow)batch.Tables["PayAdj"].Rows.Add(rows[1].ItemArray);
                zero.PayAdjAmount = "0";

                Assert.True(LedgerAPI.PostPayments(batch, Progress()));

                DataTable posted = LedgerData.Query("SELECT * FROM ARPYAJ ORDER BY N_Chrg");
                // Two rows come back because the zero row was skipped.
                Assert.Equal(2, posted.Rows.Count);
                DataRow insurance = posted.Rows[0], patient = posted.Rows[1];
                Assert.Equal(("P", "I", "BLUE PLAN", "BC", "C", "1234"), ((string)insurance["PayAdj_Type"], (string)insurance["Pay_From"],
                    (string)insurance["Acct_Plan"], (string)insurance["Carrier_ID"], (string)insurance["Pay_Type"], (string)insurance["Check_Number"]));
                // 2 is the ARPYCD uid of CHK, and 77 is the Batch_ID of batch header 1.
                Assert.Equal(2, insurance["AdjPayCode_UID"]);
                Assert.Equal("77", insurance["Batch_ID"]);
                // Full_Amt holds the account total for the batch: 40 + 10 = 50.
                Assert.Equal("50", insurance["Full_Amt"]);
                // The posting date is the application's CurrentPostDate.
                Assert.Equal(LedgerData.Julian(2026, 12, 10), insurance["D_Posting"]);
                // Credit Card is stored as Pay_Type P, and a patient payment carries no plan.
                Assert.Equal(("P", "", "P", "4111"), ((string)patient["Pay_From"], (string)patient["Acct_Plan"], (string)patient["Pay_Type"], (string)patient["Credit_Card"]));
                // Charge 100 drops from 100.00 by the 40 insurance payment.
                Assert.Equal("60.00", LedgerData.Query("SELECT Chrg_Bal FROM ARCHRG WHERE N_Chrg = 100").Rows[0][0]);

                // An unknown pay code stops the whole post.
                rows[1].PaymentCode = "NONE";
                Assert.Throws<PPError>(() => LedgerAPI.PostPayments(batch, Progress()));
                // The count stays at 2, so no row of this second attempt reached ARPYAJ.
                Assert.Equal(2, LedgerData.Query("SELECT * FROM ARPYAJ").Rows.Count);
            }
        }

        [Fact]
        public void ZeroPaymentsPostOnlyWhenTheSettingAllows()
        {
            using (LedgerData.Seed())
            {
                // With LedgerPaymentsZero on, a zero payment is posted, and By = Cash is stored as
                // Pay_Type M.
                DataRowset batch = LedgerData.Batch(new TestApplication { LedgerPaymentsZero = true }, DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow row = LedgerData.LoadCharges(batch, 5, "PATIENT")[0];
                row.PayAdjAmount = "0";
                row.PaymentCode = "CASH";
                row.By = "Cash";
                Assert.True(LedgerAPI.PostPayments(batch, Progress()));
                Assert.Equal("M", LedgerData.Query("SELECT Pay_Type FROM ARPYAJ").Rows[0][0]);
            }
        }

        [Fact]
        public void PostsAdjustmentsByType()
        {
            using (LedgerData.Seed())
            {
                DataRowset batch = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow row = LedgerData.LoadCharges(batch, 5, "BLUE PLAN")[0];
                // Adjustment 1 is a credit of 5 under WO (uid 11), adjustment 2 is a debit of 3
                // under DEB, and adjustment 3 is zero.
                row.Adjustment1 = "5";
                row.AdjustCode1 = "WO";
                row.AdjustType1 = "C";
                row.Adjustment2 = "3";
                row.AdjustCode2 = "DEB";
                row.AdjustType2 = "D";
                row.Adjustment3 = "0";
                row.AdjustCode3 = "TRK";
                row.AdjustType3 = "T";

                Assert.True(LedgerAPI.PostAdjustments(batch, Progress()));

                DataTable adjustments = LedgerData.Query("SELECT * FROM ARPYAJ");
                // Only the credit reaches ARPYAJ, and the zero tracking adjustment posts nothing.
                Assert.Single(adjustments.Rows);
                Assert.Equal(("A", "WO", "5.00", 11, "77"), ((string)adjustments.Rows[0]["PayAdj_Type"], (string)adjustments.Rows[0]["PayAdj_Code"],
                    (string)adjustments.Rows[0]["PayAdj_Amt"], (int)adjustments.Rows[0]["AdjPayCode_UID"], (string)adjustments.Rows[0]["Batch_ID"]));
                // The debit becomes a new ARCHRG line under the same charge number instead. That
                // line has an empty AR_Type, Chrg_Type S and the DEB uid 13.
                DataRow line = LedgerData.Query("SELECT * FROM ARCHRG WHERE N_Chrg = 100 AND AR_Type = ''").Rows[0];
                Assert.Equal(("DEB", "3.00", "S", 13), ((string)line["Proc_Code"], (string)line["Chrg_Amt"], (string)line["Chrg_Type"], (int)line["AdjCode_UID"]));
            }
        }

        [Fact]
        public void UpdatesMarkedChargesAndLogsAgingChanges()
        {
            using (LedgerData.Seed())
            {
                DataRowset batch = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow[] rows = LedgerData.LoadCharges(batch, 0, "BLUE PLAN");
                foreach (LedgerItems.PayAdjRow row in rows)
                {
                    // Every loaded row gets the same edits, then row 1 is unmarked so only charge
                    // 100 is written.
                    row.UpdateCharge = true;
                    row.PatientStatement = "U";
                    row.InsBilled1 = "P";
                    row.PatientPortion = "20";
                    row.DateStartAging = new System.DateTime(2026, 12, 1).ToShortDateString();
                    row.ChargeNote = "Note " + row.ReferenceNumber;
                }
                rows[1].UpdateCharge = false;

                Assert.True(LedgerAPI.UpdateCharges(batch, Progress()));

                DataRow charge = LedgerData.Query("SELECT * FROM ARCHRG WHERE N_Chrg = 100").Rows[0];
                // Charge 100 receives the statement, the billing flag, the portion as 20.00 and
                // the new aging start as a Julian date.
                Assert.Equal(("U", "P", "20.00", LedgerData.Julian(2026, 12, 1)), ((string)charge["Chrg_Statement"], (string)charge["Chrg_Ins_Bill1"],
                    (string)charge["Pat_Portion"], (int)charge["D_Start_PatAging"]));
                Assert.Equal("Note 100", LedgerData.Query("SELECT Chrg_Note FROM ARCHEX WHERE N_Chrg = 100").Rows[0][0]);
                // Charge 200 was not marked, so its seeded H stays.
                Assert.Equal("H", LedgerData.Query("SELECT Chrg_Statement FROM ARCHRG WHERE N_Chrg = 200").Rows[0][0]);
                // Charge 100 was posted on the current post date: the change is a transaction.
                DataRow logged = LedgerData.Query("SELECT * FROM LEDGER_TRANSACTION").Rows[0];
                // Every charge was seeded with an aging start of 11/01/26. The log entry records
                // the old and new dates and the MRGB account type SLIDE.
                Assert.Equal(("SLIDE", LedgerData.Julian(2026, 11, 1), LedgerData.Julian(2026, 12, 1), "RESP 11/01/26 12/01/26"),
                    ((string)logged["Acct_Type"], (int)logged["Old_Start_PatAging"], (int)logged["New_Start_PatAging"], (string)logged["Audit_Note"]));
                Assert.Empty(LedgerData.Query("SELECT * FROM LEDGER_AUDIT").Rows);

                // Charge 200, posted earlier, gets an audit entry, and a new ARCHEX note.
                rows[1].UpdateCharge = true;
                rows[0].UpdateCharge = false;
                LedgerAPI.UpdateCharges(batch, Progress());
                // Charge 200 was posted on 11/02, before the post date, so its change goes to
                // LEDGER_AUDIT. It had no ARCHEX row, so the note creates one.
                Assert.Single(LedgerData.Query("SELECT * FROM LEDGER_AUDIT WHERE N_Chrg = 200").Rows);
                Assert.Equal("Note 200", LedgerData.Query("SELECT Chrg_Note FROM ARCHEX WHERE N_Chrg = 200").Rows[0][0]);
            }
        }
    }
}
