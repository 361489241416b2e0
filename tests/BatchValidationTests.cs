/*
 * Checks a ledger batch DataRowset as the ledger UI drives it, judging it by what its events
 * report and what lands in the database. BatchSession builds the batch for a mode and subscribes
 * collectors to its ValidationError, Notification and DataRowsetError events. Values go in through
 * Enter, so each one passes BeginEdit and EndEdit. The tests then compare the collected messages,
 * results and notifications with the rows in the batch and in ARBAHD. Every test runs inside a
 * LedgerData.Seed() scope, so each starts from the seeded data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Data;
using TALVEREL.API.BusinessRulesLedger.UIData;
using Xunit;

namespace TALVEREL.Tests
{
    /// <summary>
    /// A batch set up as the ledger UI sets one up, recording what its events report.
    /// </summary>
    public class BatchSession
    {
        public readonly DataRowset Batch;
        public readonly List<string> Errors = new List<string>();
        public readonly List<ValidationResults> Results = new List<ValidationResults>();
        public readonly List<NotificationArgs> Notifications = new List<NotificationArgs>();
        public readonly List<string> RowsetErrors = new List<string>();

        /// <summary>
        /// Every test here passes no application, so each batch gets its own new TestApplication.
        /// </summary>
        public BatchSession(DataRowsetModes mode, TestApplication app = null)
        {
            Batch = LedgerData.Batch(app ?? new TestApplication(), mode);
            // Each ValidationError adds one entry to Results but one message per entry of
            // e.Errors, so one event can add several messages; the keys are dropped, so tests
            // compare message text only.
            Batch.ValidationError += (sender, e) =>
            {
                Results.Add(e.Result);
                foreach (DictionaryEntry error in e.Errors)
                    Errors.Add(error.Value.ToString());
            };
            Batch.Notification += (sender, e) => Notifications.Add(e);
            // Rowset errors are kept apart from validation errors, and tests assert this list is
            // empty to show a rejected value came back as a validation failure.
            Batch.DataRowsetError += (sender, e) => RowsetErrors.Add(e.Message);
        }

        /// <summary>
        /// Enters a value as a bound editor does: inside BeginEdit and EndEdit.
        /// </summary>
        public static void Enter(DataRow row, string column, object value)
        {
            // Tests read Errors right after Enter, so they rely on the events having been raised
            // by the time EndEdit returns.
            row.BeginEdit();
            row[column] = value;
            row.EndEdit();
        }

        public DataRow NewHeader(int group)
        {
            // Uid_Group goes in through Enter like any other value, so setting it can raise the
            // same events. Tests use 78 and 79 for claim headers and int.MinValue for charge
            // selection.
            DataRow header = Batch.AddRow();
            Enter(header, "Uid_Group", group);
            return header;
        }
    }

    public class BatchValidationTests
    {
        /// <summary>
        /// Seven characters, "12/2030", are accepted with no error. Eight are rejected with a
        /// single Failure result and no rowset error.
        /// </summary>
        [Fact]
        public void TooLongTextIsAFailure()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.Edit);
                LedgerItems.PayAdjRow row = LedgerData.LoadCharges(session.Batch, 5, "PATIENT")[0];
                BatchSession.Enter(row, "CreditCardExpire", "12/2030");
                Assert.Empty(session.Errors);
                BatchSession.Enter(row, "CreditCardExpire", "12/20300");
                Assert.Equal(new[] { "Maximum allowable length for Credit Card Expiration is 7 characters." }, session.Errors);
                Assert.Equal(ValidationResults.Failure, Assert.Single(session.Results));
                // The rejected "12/20300" never reaches the row; the last accepted value stands.
                Assert.Equal("12/2030", row.CreditCardExpire);
                Assert.Empty(session.RowsetErrors);
            }
        }

        /// <summary>
        /// A new header with only a group fails to save with the account message and adds nothing
        /// to ARBAHD, which still holds its one seeded row. Once Acct_ID is entered, the same Save
        /// succeeds and the stored header is numbered 3.
        /// </summary>
        [Fact]
        public void SavingAHeaderNumbersItAndRequiresTheAccount()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.New);
                DataRow header = session.NewHeader(78);
                Assert.False(session.Batch.Save("ARBAHD"));
                Assert.Equal(new[] { "Account ID is required." }, session.Errors);
                Assert.Single(LedgerData.Query("SELECT * FROM ARBAHD").Rows);

                BatchSession.Enter(header, "Acct_ID", "ACCT1");
                Assert.True(session.Batch.Save("ARBAHD"));
                Assert.Equal(3, LedgerData.Query("SELECT Uid_Batch_Header FROM ARBAHD WHERE Uid_Group = 78").Rows[0][0]);
            }
        }

        /// <summary>
        /// One entry typed in lower case as "acct1-5" is split into Acct_ID "ACCT1" and Claim_ID 5.
        /// The header is written to ARBAHD at once with Uid_Batch_Header 2, with no Save call, and
        /// the claim's single charge is loaded with its claim and plan fields.
        /// </summary>
        [Fact]
        public void AccountClaimEntrySavesTheHeaderAndLoadsTheClaimsCharges()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.New);
                DataRow header = session.NewHeader(78);
                BatchSession.Enter(header, "Header_UI_ID", "acct1-5");

                Assert.Empty(session.RowsetErrors);
                Assert.Empty(session.Errors);
                Assert.Equal(("ACCT1", 5, 2), ((string)header["Acct_ID"], (int)header["Claim_ID"], (int)header["Uid_Batch_Header"]));
                Assert.Equal(2, LedgerData.Query("SELECT Uid_Batch_Header FROM ARBAHD WHERE Claim_ID = 5 AND Uid_Group = 78").Rows[0][0]);
                LedgerItems.PayAdjRow charge = (LedgerItems.PayAdjRow)Assert.Single(session.Batch.Tables["PayAdj"].Rows);
                Assert.Equal((100, 2, 5, "BLUE PLAN", "BC", "P1"), (charge.ReferenceNumber, charge.Uid_Batch_Header, charge.ClaimID,
                    charge.From, charge.FromCarrier, charge.FromCarrierPlan));
                // The PayAdjLoaded notification carries the entry as typed, still in lower case.
                Assert.Contains(session.Notifications, n => n.NotificationName == "PayAdjLoaded" && (string)n.NotificationData == "acct1-5");
            }
        }

        /// <summary>
        /// An account without a claim, under group int.MinValue, loads both of the account's
        /// charges as PATIENT lines with ClaimID 0 and writes no header. Under group 79 the same
        /// "ACCT1" fails with "Invalid Claim ID" in BadAccountClaimEntriesFail, so in these tests
        /// the group is what makes the entry a charge selection.
        /// </summary>
        [Fact]
        public void ChargeSelectionLoadsTheAccountsChargesWithoutSaving()
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.New);
                DataRow header = session.NewHeader(int.MinValue);
                BatchSession.Enter(header, "Header_UI_ID", "ACCT1");

                Assert.Empty(session.Errors);
                Assert.Equal(2, session.Batch.Tables["PayAdj"].Rows.Count);
                Assert.Equal(("PATIENT", 0), (((LedgerItems.PayAdjRow)session.Batch.Tables["PayAdj"].Rows[0]).From,
                    ((LedgerItems.PayAdjRow)session.Batch.Tables["PayAdj"].Rows[0]).ClaimID));
                // ARBAHD keeps only its seeded row.
                Assert.Single(LedgerData.Query("SELECT * FROM ARBAHD").Rows);
            }
        }

        /// <summary>
        /// One case each: an unknown account, an account with no claim part, a claim the account
        /// lacks, and an account and claim already entered under another header.
        /// </summary>
        [Theory]
        [InlineData("NOACCT-5", "Invalid Account ID: NOACCT.\nPlease re-enter.")]
        [InlineData("ACCT1", "Invalid Claim ID")]
        [InlineData("ACCT1-6", "Invalid Claim ID: 6")]
        [InlineData("ACCT1-5", "Duplicate Account / Claim ID")]
        public void BadAccountClaimEntriesFail(string entry, string message)
        {
            using (LedgerData.Seed())
            {
                BatchSession session = new BatchSession(DataRowsetModes.New);
                // Only the duplicate case enters the pair first, under group 78. Clearing Errors
                // afterwards leaves only the message for the second header, under group 79.
                if (message.StartsWith("Duplicate"))
                    BatchSession.Enter(session.NewHeader(78), "Header_UI_ID", entry);
                session.Errors.Clear();
                BatchSession.Enter(session.NewHeader(79), "Header_UI_ID", entry);
                Assert.Equal(new[] { message }, session.Errors);
                // None of these entries may be reported as a mere Information result.
                Assert.DoesNotContain(ValidationResults.Information, session.Results);
            }
        }
    }
}
