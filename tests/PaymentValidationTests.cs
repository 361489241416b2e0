/*
 * Tests for the payment and adjustment rules of the ledger batch, run by entering values into a
 * loaded charge row through BatchSession.Enter. The tests then check the row's remainder, bill
 * status letters and column errors, the session's errors, results and notifications, and the
 * ARBADT detail rows. Most tests do their work inside the disposable scope returned by
 * LedgerData.Seed(), and each builds a fresh session so that no errors or notifications carry
 * over. The last three tests read metadata summaries or call a validator directly instead of going
 * through Enter.
 */
using System.Data;
using System.Linq;
using TALVEREL.API.BusinessRulesLedger.UIData;
using Xunit;

namespace TALVEREL.Tests
{
    public class PaymentValidationTests
    {
        /// <summary>
        /// Returns the first charge row that LoadCharges gives for the named payer from the
        /// session's batch, so each test edits a single row.
        /// </summary>
        private static LedgerItems.PayAdjRow Loaded(BatchSession session, string from)
        {
            return LedgerData.LoadCharges(session.Batch, 5, from)[0];
        }

        [Fact]
        public void InsurancePaymentUpdatesRemainderTotalsStatusesAndDetail()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                LedgerItems.PayAdjRow row = Loaded(session, "BLUE PLAN");
                // A payment of 40 against this charge leaves 60, so the charge's balance is 100,
                // the same base the patient tests rely on.
                BatchSession.Enter(row, "PayAdjAmount", "40");

                Assert.Empty(session.RowsetErrors);
                Assert.Empty(session.Errors);
                Assert.Equal("60", row.Remainder);
                // Only the last Totals notification counts, because each entry raises a new one
                // with the running figures.
                object[] totals = (object[])session.Notifications.Last(n => n.NotificationName == "Totals").NotificationData;
                Assert.Equal(new object[] { 1L, 40.0, 0.0, 0.0, 0.0 }, totals);
                // The expected P1234 value includes two trailing spaces and must match exactly.
                Assert.Equal(("P", "U", "HPU  "), (row.InsBilled1, row.InsBilled2, row.P1234));
                Assert.True(row.UpdateCharge);
                // A detail row is written for each bill status field that changed, in the order
                // they changed.
                Assert.Equal(new[] { "InsBilled1:P", "InsBilled2:U" },
                    session.Batch.Tables["ARBADT"].Rows.Cast<System.Data.DataRow>().Select(d => d["Field_Name"] + ":" + d["Field_Value"]));
                // Detail sequence numbers start at 1 and rise with each row that is added.
                Assert.Equal(new[] { 1, 2 }, session.Batch.Tables["ARBADT"].Rows.Cast<System.Data.DataRow>().Select(d => (int)d["Detail_Sequence"]));

                // Credits lower the remainder, debits raise it, tracking counts 0.
                BatchSession.Enter(row, "AdjustCode1", "WO");
                // Trace: 60 less the WO credit of 10 gives 50.
                BatchSession.Enter(row, "Adjustment1", "10");
                Assert.Equal("50", row.Remainder);
                totals = (object[])session.Notifications.Last(n => n.NotificationName == "Totals").NotificationData;
                // The credit adjustment shows up in the third totals slot, which was 0 after the
                // payment alone.
                Assert.Equal(10.0, totals[2]);
                BatchSession.Enter(row, "AdjustCode2", "DEB");
                BatchSession.Enter(row, "Adjustment2", "5");
                BatchSession.Enter(row, "AdjustCode3", "TRK");
                BatchSession.Enter(row, "Adjustment3", "7");
                // Trace: 50 plus the DEB debit of 5 gives 55, and the TRK amount of 7 leaves it at
                // 55.
                Assert.Equal("55", row.Remainder);
            }
        }

        [Fact]
        public void SuppressDetailAddsNoDetailRow()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                LedgerItems.PayAdjRow row = Loaded(session, "BLUE PLAN");
                // The flag is set before the entry, and it stops only the detail rows: the status
                // letter still changes.
                row.SuppressDetail = true;
                BatchSession.Enter(row, "PayAdjAmount", "40");
                Assert.Equal("P", row.InsBilled1);
                Assert.Empty(session.Batch.Tables["ARBADT"].Rows);
            }
        }

        /// <summary>
        /// In every case the entered value is kept and the problem is reported as Information, not
        /// as a rejection.
        /// </summary>
        [Theory]
        [InlineData("BLUE PLAN", "U", "40", "Cannot apply insurance payment to unbilled charge.")]
        [InlineData("PATIENT", "B", "150", "The total payment amount cannot exceed the balance of the charge.")]
        [InlineData("PATIENT", "B", "-10", "Negative payment amounts can not be greater than previously applied amounts.")]
        public void DoubtfulPaymentsAreReportedAsInformation(string from, string billed, string amount, string message)
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                LedgerItems.PayAdjRow row = Loaded(session, from);
                row.InsBilled1 = billed;
                // Clearing the errors lets the assertion see only what this entry adds.
                session.Errors.Clear();
                BatchSession.Enter(row, "PayAdjAmount", amount);
                Assert.Equal(new[] { message }, session.Errors);
                Assert.Equal(ValidationResults.Information, session.Results.Single());
                Assert.Equal(message, row.GetColumnError("PayAdjAmount"));
                Assert.Equal(amount, row.PayAdjAmount);
                Assert.Contains(session.Notifications, n => n.NotificationName == "CheckBackColor");
            }
        }

        [Fact]
        public void NegativeBalanceIsAcceptedWhenPermitted()
        {
            using (LedgerData.Seed())
            {
                // This flag allows an overpayment: 100 - 150 leaves -50 with no error.
                BatchSession session = new BatchSession(DataRowsetModes.Edit, new TestApplication { PermitNegBalances = true });
                LedgerItems.PayAdjRow row = Loaded(session, "PATIENT");
                BatchSession.Enter(row, "PayAdjAmount", "150");
                Assert.Empty(session.Errors);
                Assert.Equal("-50", row.Remainder);
            }
        }

        [Fact]
        public void AdjustmentCodeSetsTypeAndPatientPortionFlag()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                LedgerItems.PayAdjRow row = Loaded(session, "BLUE PLAN");
                BatchSession.Enter(row, "AdjustCode1", "DEB");
                Assert.Equal(("D", "Y"), (row.AdjustType1, row.AdjustPatPort1));
                BatchSession.Enter(row, "AdjustCode2", "TRK");
                Assert.Equal(("T", "N"), (row.AdjustType2, row.AdjustPatPort2));
                // An empty code clears the adjustment type and is not treated as an invalid code.
                BatchSession.Enter(row, "AdjustCode1", "");
                Assert.Equal("", row.AdjustType1);
                Assert.Empty(session.Errors);

                // An unknown code is reported and leaves the type blank.
                BatchSession.Enter(row, "AdjustCode3", "ZZ");
                Assert.Equal(new[] { "Invalid Adjustment Code." }, session.Errors);
                Assert.Equal("", row.AdjustType3);
            }
        }

        [Fact]
        public void PatientPortionAndStatusLettersAreChecked()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                LedgerItems.PayAdjRow row = Loaded(session, "PATIENT");
                BatchSession.Enter(row, "PatientPortion", "-5");
                BatchSession.Enter(row, "PatientPortion", "101");
                Assert.Equal(2, session.Errors.Count(e => e == "The patient portion must be >= to 0 and <= the total amount of the charge."));
                // Neither out-of-range portion marks the charge for update, so the flag stays
                // null.
                Assert.True(row.IsUpdateChargeNull());

                // Hold is a valid statement only while there is no patient portion.
                row.PatientPortion = "";
                // With an empty portion, H passes the status check.
                BatchSession.Enter(row, "PatientStatement", "H");
                Assert.Empty(session.Errors.Where(e => e == "Invalid Status"));
                BatchSession.Enter(row, "PatientPortion", "20");
                Assert.True(row.UpdateCharge);
                // With a portion of 20, H fails. Z and Q then fail as well, which makes three
                // "Invalid Status" errors.
                BatchSession.Enter(row, "PatientStatement", "H");
                BatchSession.Enter(row, "PatientStatement", "Z");
                BatchSession.Enter(row, "InsBilled1", "Q");
                Assert.Equal(3, session.Errors.Count(e => e == "Invalid Status"));
                // A blank status letter is accepted and adds no error.
                BatchSession.Enter(row, "InsBilled1", " ");
                Assert.Equal(3, session.Errors.Count(e => e == "Invalid Status"));
            }
        }

        [Fact]
        public void MetaDataSummaryListsEachFieldsValidatorsAndTriggers()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                MetaDataTableSummary summary = session.Batch.GetMetaDataSummary("PayAdj");
                Assert.Equal("PayAdj", summary.TableName);
                MetaDataSummary amount = summary.Fields.Single(f => f.Name == "PayAdjAmount");
                Assert.Equal("Validate_PayAdjAmount", amount.Validators);
                // Triggers are joined with commas, with no spaces, in the order they are listed.
                Assert.Equal("Trigger_Update_Remainder,Trigger_Update_Totals,Trigger_Update_BillStatus", amount.Triggers);
                Assert.Equal(16, summary.Fields.Single(f => f.Name == "CreditCardNumber").MaxStringLength);

                MetaDataSummary account = session.Batch.GetMetaDataSummary("ARBAHD").Fields.Single(f => f.Name == "Acct_ID");
                Assert.Equal(("Account ID", TriState.True), (account.FriendlyName, account.Required));
                // ARBADT gives null Fields, not an empty list.
                Assert.Null(session.Batch.GetMetaDataSummary("ARBADT").Fields);

                // With no mode metadata loaded, the edit mode's fields still make the summary.
                DataRowset suppressed = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                Assert.Contains(suppressed.GetMetaDataSummary("PayAdj").Fields, f => f.Name == "PayAdjAmount");
            }
        }

        [Fact]
        public void MetaDataSurvivesRemovalsAndTablesWithoutFields()
        {
            MetaData edit = new MetaData();
            edit.ReadXml(typeof(DataRowset).Assembly.GetManifestResourceStream("TALVEREL.API.BusinessRulesLedger.UIData.MetaDataXml.EditModeMetaData.xml"));
            edit.dbTables.Rows.Add("Empty");
            MetaDataTableSummary summary = new MetaDataTableSummary();
            // A table row with no field rows gives an empty Fields list, not null.
            new Validator().GetMetaDataTableSummary("Empty", edit, new MetaData(), summary);
            Assert.Empty(summary.Fields);

            // The relation is dropped first because a DataSet will not remove a table that is
            // still part of a relation.
            edit.Relations.RemoveAt(0);
            edit.Tables.Remove("dbFields");
            Assert.Equal(3, edit.dbTables.Rows.Count);
            // Once dbTables has been removed from the set, its property still answers and shows no
            // rows.
            edit.Tables.Remove(edit.dbTables);
            Assert.Empty(edit.dbTables.Rows);
        }

        [Fact]
        public void EachAdjustmentIsCheckedAgainstTheOthersOnly()
        {
            using (LedgerData.Seed())
            {
                DataRowset batch = LedgerData.Batch(new TestApplication(), DataRowsetModes.Suppress);
                LedgerItems.PayAdjRow row = LedgerData.LoadCharges(batch, 5, "PATIENT")[0];
                // Two patient-portion credits of 10 total 20, which is within the portion of 25.
                // The test expects this to pass, so no slot's own amount is counted a second time.
                row.PatientPortion = "25";
                foreach (int slot in new[] { 1, 2 })
                {
                    row["Adjustment" + slot] = "10";
                    row["AdjustType" + slot] = "C";
                    row["AdjustPatPort" + slot] = "Y";
                }
                // A change outside the slots checks all three, each against the other two.
                ValidationErrors errors = new ValidationErrors();
                DataColumnChangeEventArgs args = new DataColumnChangeEventArgs(row, row.Table.Columns["PatientPortion"], "25");
                // The validator is called directly with the Suppress-mode batch, so the result
                // does not depend on any session.
                Assert.True(new PaymentValidator().Validate_AdjustmentAmount(batch, args, errors));
                Assert.Empty(errors.Errors);
            }
        }
    }
}
