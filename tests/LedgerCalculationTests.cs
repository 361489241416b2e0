/*
 * Tests the LedgerAPI helpers that fill in a batch row before posting: approved amounts, autopost
 * spreading, sliding-fee discounts, account payment rows and copays. It also tests account locks,
 * code lists and the sequence record handled by Common. Each test starts from LedgerData.Seed.
 * Where a test needs rows, it loads the account's two open charges (100.00 and 50.00) as patient
 * payments through Rows. Lookups read the seeded tables, so a test steers the next call by
 * changing a table with s.Sql.
 */
using System.Data;
using TALVEREL.API.BusinessRulesLedger.UIData;
using TALVEREL.API.Exception;
using Xunit;

namespace TALVEREL.Tests
{
    public class LedgerCalculationTests
    {
        private static LedgerItems.PayAdjRow[] Rows(DataRowset batch)
        {
            // Loads both open charges of ACCT1 across all claims, with From set to PATIENT.
            return LedgerData.LoadCharges(batch, 0, "PATIENT");
        }

        [Fact]
        public void CalculateRowAppliesTheLastApprovedAmount()
        {
            using (TestServer s = LedgerData.Seed())
            {
                // Only the columns the lookup reads are filled.
                s.Sql("INSERT INTO ARPYAJ (Acct_ID, N_Chrg, Approved_Amt) VALUES ('ACCT1', 100, '80.00')");
                LedgerItems.PayAdjRow row = Rows(LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress))[0];
                LedgerAPI.CalculateRow(row);
                // The stored 80.00 is applied as 80 to both the payment and the approved field.
                Assert.Equal(("80", "80"), (row.PayAdjAmount, row.Approved));
                // Units comes from the seeded Chrg_Units of 1.
                Assert.Equal(1, row.Units);

                // No approved amount anywhere: nothing is applied.
                LedgerItems.PayAdjRow other = Rows(LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress))[1];
                LedgerAPI.CalculateRow(other);
                Assert.Equal("", other.PayAdjAmount);
            }
        }

        [Fact]
        public void AutopostFillsRowsInOrderOrInProportion()
        {
            using (LedgerData.Seed())
            {
                LedgerItems.PayAdjRow[] rows = Rows(LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress));
                // Order mode fills each balance in turn: 120 covers charge 100's 100 and leaves 20
                // for charge 200.
                LedgerAPI.ApplyAutopost(rows, 120, "O");
                Assert.Equal(("100", "20"), (rows[0].PayAdjAmount, rows[1].PayAdjAmount));

                rows = Rows(LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress));
                // Proportion mode splits by balance: 75 is half of the 150 total, so each charge
                // gets half, 50.00 and 25.00.
                LedgerAPI.ApplyAutopost(rows, 75, "P");
                Assert.Equal(("50.00", "25.00"), (rows[0].PayAdjAmount, rows[1].PayAdjAmount));

                rows = Rows(LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress));
                // An amount above the total only fills each balance, 100 and 50.
                LedgerAPI.ApplyAutopost(rows, 500, "P");
                Assert.Equal(("100", "50"), (rows[0].PayAdjAmount, rows[1].PayAdjAmount));

                // A row with an amount already entered refuses the whole autopost.
                rows[0].PayAdjAmount = "";
                rows[1].PayAdjAmount = "5";
                // Row 1 already holds 5, so a BatchPosting message is shown and neither row
                // changes.
                Assert.Equal("BatchPosting\n", TestServer.CloseMessageBoxes(() => LedgerAPI.ApplyAutopost(rows, 120, "O")));
                Assert.Equal(("", "5"), (rows[0].PayAdjAmount, rows[1].PayAdjAmount));
            }
        }

        [Fact]
        public void PaymentSlidePutsTheBracketDiscountInTheFirstFreeSlot()
        {
            using (TestServer s = LedgerData.Seed())
            {
                LedgerItems.PayAdjRow[] rows = Rows(LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress));
                rows[0].AdjustCode1 = "WO";
                // Slot 1 is taken, so the discount lands in slot 2 and slot 3 stays empty.
                LedgerAPI.ApplyPaymentSlide(rows[0]);
                // The MRGB values 15000 and 3 fall in the ARSFIR bracket 10000–20000 of schedule
                // 2. That bracket points to ARSFDB 30, whose code 14 is SLD, and the expected
                // amount on the 100.00 charge is 60.00.
                Assert.Equal(("SLD", "60.00", "C", "Sliding fee"), (rows[0].AdjustCode2, rows[0].Adjustment2, rows[0].AdjustType2, rows[0].AdjustDesc2));
                Assert.Equal("", rows[0].AdjustCode3);

                // Charge 200's procedure and fee schedule offer no discount.
                LedgerAPI.ApplyPaymentSlide(rows[1]);
                Assert.Equal("", rows[1].AdjustCode1);

                // An income outside every bracket gets none either.
                s.Sql("UPDATE MRGB SET Income = '30000'");
                // Slot 2 is cleared first, so any new discount would show there.
                rows[0].AdjustCode2 = "";
                LedgerAPI.ApplyPaymentSlide(rows[0]);
                Assert.Equal("", rows[0].AdjustCode2);
            }
        }

        [Fact]
        public void SlideDiscountNeedsIncomeFamilyAndSchedule()
        {
            using (TestServer s = LedgerData.Seed())
            {
                // Guarantor 9 has an income, and account type SLIDE maps to schedule 2.
                Assert.True(LedgerAPI.SlideDiscAvailable(9, "ACCT1"));
                s.Sql("UPDATE PPACTP SET SlideFee_UID = 0");
                Assert.False(LedgerAPI.SlideDiscAvailable(9, "ACCT1"));
                s.Sql("INSERT INTO ARSFSC VALUES (2, 'Y')");
                // With no schedule on the account type, an ARSFSC row for schedule 2 makes the
                // discount available again.
                Assert.True(LedgerAPI.SlideDiscAvailable(9, "ACCT1"));
                s.Sql("UPDATE MRGB SET Income = ''");
                // A blank income removes it.
                Assert.False(LedgerAPI.SlideDiscAvailable(9, "ACCT1"));
            }
        }

        [Fact]
        public void AddsAnAccountPaymentRowWithItsDetailRow()
        {
            using (LedgerData.Seed())
            {
                DataRowset batch = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow current = Rows(batch)[0];
                current.PayAdjAmount = "30";
                current.PaymentCode = "CHK";
                // The new row takes its provider from guarantor 9's PVID, its practice and
                // operator from TestApplication, and reference number 0.
                LedgerAPI.AddToAcctPayment(current, batch);

                LedgerItems.PayAdjRow added = (LedgerItems.PayAdjRow)batch.Tables["PayAdj"].Rows[2];
                Assert.Equal((0, "ACCT1", "30", "CHK", "DR9", "MAIN", "U", 3), (added.ReferenceNumber, added.AccountID, added.PayAdjAmount,
                    added.PaymentCode, added.Provider, added.Practice, added.PatientStatement, added.Operator));
                // A matching ARBADT detail row is added for batch header 1 with sequence 1 and
                // charge 0.
                DataRow detail = batch.Tables["ARBADT"].Rows[0];
                Assert.Equal((1, 1, 0, "NP", "N"), ((int)detail["Uid_Batch_Header"], (int)detail["Detail_Sequence"], (int)detail["N_Chrg"],
                    (string)detail["Action_Type"], (string)detail["Action_Status"]));

                // ClearPayAdjRow empties the row's amount and adjustment fields.
                LedgerAPI.ClearPayAdjRow(added);
                Assert.Equal(("", "", ""), (added.PayAdjAmount, added.Adjustment1, added.AdjustCode3));
            }
        }

        [Fact]
        public void CopayComesFromPatientPlanOrCarrier()
        {
            using (TestServer s = LedgerData.Seed())
            {
                string plan = null;
                // Patient and plan copays are blank, so the carrier's 12.00 is used, and the plan
                // name comes back through ref.
                Assert.Equal("$12.00", LedgerAPI.GetAcctPlanCoPay(7, "ACCT1", ref plan));
                Assert.Equal("BLUE PLAN", plan);
                // A plan copay takes precedence over the carrier's.
                s.Sql("UPDATE PPPLAN SET Plan_Copay = '20'");
                Assert.Equal("$20.00", LedgerAPI.GetAcctPlanCoPay(7, "ACCT1", ref plan));

                LedgerAPI.SetAcctPlanCoPay(7, "ACCT1", "15.50");
                // 15.50 is stored as 1550, without a decimal point. It is read back as $15.50,
                // ahead of the plan's 20.
                Assert.Equal("1550", LedgerData.Query("SELECT Pat_Copay FROM MRPT").Rows[0][0]);
                Assert.Equal("$15.50", LedgerAPI.GetAcctPlanCoPay(7, "ACCT1", ref plan));

                // Patient 8 has no plan, so the copay is $0.00 and the plan name is empty.
                // GetPatientName gives "last, first" or an empty string.
                Assert.Equal("$0.00", LedgerAPI.GetAcctPlanCoPay(8, "ACCT1", ref plan));
                Assert.Equal("", plan);
                Assert.Equal("Smith, Anna", LedgerAPI.GetPatientName(7));
                Assert.Equal("", LedgerAPI.GetPatientName(8));
            }
        }

        [Fact]
        public void LockedAccountCannotBeLockedAgainUntilReleased()
        {
            using (LedgerData.Seed())
            {
                Assert.True(LedgerAPI.LockAccount("ACCT1", 7, 9));
                // A second lock on the same account fails, while another account locks on its own.
                Assert.False(LedgerAPI.LockAccount("ACCT1", 7, 9));
                Assert.True(LedgerAPI.LockAccount("ACCT2", 7, 9));
                LedgerAPI.ReleaseLocks("ACCT1", 7, 9);
                // Releasing ACCT1 lets it be locked again.
                Assert.True(LedgerAPI.LockAccount("ACCT1", 7, 9));
            }
        }

        [Fact]
        public void ListsAdjustmentCodesAndMessages()
        {
            using (TestServer s = LedgerData.Seed())
            {
                // The list is sorted with a leading blank entry, and TRK is absent from both
                // lists. The second argument narrows the result to DEB alone at 1.
                Assert.Equal(new[] { "", "DEB", "SLD", "WO" }, List.AdjustmentCodes("P", 10));
                Assert.Equal(new[] { "", "DEB" }, List.AdjustmentCodes("P", 1));

                s.Sql("INSERT INTO LEDGER_MESSAGE VALUES ('M1', 'Claim denied')");
                s.Sql("INSERT INTO LEDGER_MESSAGE VALUES ('M2', 'Paid in full')");
                // Each message comes back as code|text.
                Assert.Equal(new[] { "M1|Claim denied", "M2|Paid in full" }, List.Messages());
            }
        }

        [Fact]
        public void SequenceRecordIsRebuiltFromTheTablesLastEntry()
        {
            using (TestServer s = LedgerData.Seed())
            {
                s.Sql("INSERT INTO ARBAHD (Uid_Batch_Header) VALUES (41)");
                // The highest stored uid is 41, so the next values are 42 and then 43.
                Assert.Equal(42, Common.IncrementPPSQ("ARBAHD", "Uid_Batch_Header"));
                Assert.Equal(43, Common.IncrementPPSQ("ARBAHD", "Uid_Batch_Header"));
                // The test expects PPError when asking for MRPA.PTID.
                Assert.Throws<PPError>(() => Common.IncrementPPSQ("MRPA", "PTID"));

                // A recovery that fails after locking the sequence record still unlocks it.
                Assert.ThrowsAny<System.Exception>(() => Common.RecoverPPSQRecord("ARBAHD", "No_Such_Field"));
                Assert.True(Common.RecoverPPSQRecord("ARBAHD", "Uid_Batch_Header"));
                // Recovery rebuilds the record from the highest stored value, 41, so 43 is dropped
                // and 42 comes again.
                Assert.Equal(42, Common.IncrementPPSQ("ARBAHD", "Uid_Batch_Header"));
            }
        }
    }
}
