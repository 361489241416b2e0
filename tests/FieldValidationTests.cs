/*
 * Checks field-validation lookups against rules written straight into the PPFV table through a
 * TestServer. Each test seeds rules, builds a PPFieldValidate and calls GetFieldValidationData
 * before any lookup. After changing mrconfig.fl, a test builds a new instance and loads it again.
 * The last test checks PPFieldValidateAgainstDatabase, which counts required fields left blank in
 * patient, guarantor and plan records.
 */
using System.IO;
using TALVEREL.API.UIFieldValidationLogic;
using Xunit;

namespace TALVEREL.Tests
{
    public class FieldValidationTests
    {
        /// <summary>
        /// The assertions read the columns in this order: field, record type, carrier, group,
        /// required, required in quick registration, format required and mask. Rows with a
        /// single-space carrier or group match any carrier or group in the lookups below.
        /// </summary>
        private const string Insert = "INSERT INTO PPFV VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)";

        private static void AddRules(TestServer server)
        {
            // Zip: a default rule, a group rule and a carrier rule, each with its own answers.
            server.Sql(Insert, "Zip", "Patient", " ", " ", "N", "N", "N", "");
            server.Sql(Insert, "Zip", "Patient", " ", "GRP1", "Y", "N", "Y", "99999");
            // O'NEIL holds an apostrophe, so this carrier rule matches only if the lookups handle
            // quoting of that value.
            server.Sql(Insert, "Zip", "Patient", "O'NEIL", " ", "Y", "Y", "Y", "99999-9999");
        }

        [Fact]
        public void CarrierRuleBeatsGroupRuleWhichBeatsDefault()
        {
            using (TestServer server = new TestServer())
            {
                AddRules(server);
                PPFieldValidate fv = new PPFieldValidate();
                Assert.True(fv.GetFieldValidationData());

                // Carrier and group both match here, and every answer comes from the carrier row:
                // the quick-registration Y and the longer mask exist only there.
                Assert.Equal("Y", fv.IsRequired("Patient", "Zip", "O'NEIL", "GRP1"));
                Assert.Equal("Y", fv.IsRequiredQuickreg("Patient", "Zip", "O'NEIL", "GRP1"));
                Assert.Equal("99999-9999", fv.GetMask("Patient", "Zip", "O'NEIL", "GRP1"));

                // An unmatched carrier falls back to the group row. The empty and null carriers
                // below get the same answers.
                Assert.Equal("Y", fv.IsRequired("Patient", "Zip", "OTHER", "GRP1"));
                Assert.Equal("N", fv.IsRequiredQuickreg("Patient", "Zip", "OTHER", "GRP1"));
                Assert.Equal("Y", fv.IsFormatRequired("Patient", "Zip", "", "GRP1"));
                Assert.Equal("99999", fv.GetMask("Patient", "Zip", null, "GRP1"));

                // With neither carrier nor group matching, the blank default row answers, so the
                // results are N and an empty mask.
                Assert.Equal("N", fv.IsRequired("Patient", "Zip", " ", " "));
                Assert.Equal("N", fv.IsFormatRequired("Patient", "Zip", "OTHER", "OTHER"));
                Assert.Equal("", fv.GetMask("Patient", "Zip", "", ""));

                // No rule at all for the field.
                Assert.Equal("N", fv.IsRequired("Patient", "City", "O'NEIL", "GRP1"));
                Assert.Equal("N", fv.IsRequiredQuickreg("Patient", "City", "", ""));
                // Zip has rules only under Patient, so Guarantor gets N: record type is part of
                // the match.
                Assert.Equal("N", fv.IsFormatRequired("Guarantor", "Zip", "", ""));
                Assert.Equal("", fv.GetMask("Patient", "City", "", ""));
            }
        }

        [Fact]
        public void TwoArgumentFormsTakeTheFirstRuleForFieldAndType()
        {
            using (TestServer server = new TestServer())
            {
                server.Sql(Insert, "Sex", "Patient", " ", " ", "Y", "N", "N", "");
                server.Sql(Insert, "Sex", "Patient", "C1", " ", "N", "Y", "N", "");
                PPFieldValidate fv = new PPFieldValidate();
                fv.GetFieldValidationData();

                // The Y and N expected here come from the blank-carrier row inserted first, not
                // from the C1 row, so the two-argument forms do not look at carrier.
                Assert.Equal("Y", fv.IsRequired("Patient", "Sex"));
                Assert.Equal("N", fv.IsRequiredQuickreg("Patient", "Sex"));
                // There is no Guarantor rule and no DOB rule, and each missing rule gives N.
                Assert.Equal("N", fv.IsRequired("Guarantor", "Sex"));
                Assert.Equal("N", fv.IsRequiredQuickreg("Patient", "DOB"));
            }
        }

        [Fact]
        public void UnreachableServerWarnsAndReturnsFalse()
        {
            using (TestServer server = new TestServer())
            {
                // Points the server directory at a path that does not exist, so loading cannot
                // read the rules.
                System.Environment.SetEnvironmentVariable("TALVEREL_SERVER_DIR", Path.Combine(server.Dir, "missing"));
                bool loaded = true;
                // CloseMessageBoxes runs the call, dismisses the message box it raises and returns
                // the text shown. The load must return false and show the form-loading error.
                string shown = TestServer.CloseMessageBoxes(() => loaded = new PPFieldValidate().GetFieldValidationData());
                Assert.False(loaded);
                Assert.Equal("Error Loading Form\n", shown);
            }
        }

        [Fact]
        public void PortableModeAnswersNotRequiredWithoutReadingRules()
        {
            using (TestServer server = new TestServer())
            {
                AddRules(server);
                // Index 276 of the line holds the flag, and 276 spaces put the Y exactly there.
                // With the flag set, every answer is N or empty despite the seeded rules.
                File.WriteAllText(Path.Combine(server.Dir, "mrconfig.fl"), new string(' ', 276) + "Y\n");
                PPFieldValidate fv = new PPFieldValidate();
                Assert.True(fv.GetFieldValidationData());
                Assert.Equal("N", fv.IsRequired("Patient", "Zip"));
                Assert.Equal("N", fv.IsRequiredQuickreg("Patient", "Zip", "O'NEIL", ""));
                Assert.Equal("N", fv.IsFormatRequired("Patient", "Zip", "O'NEIL", ""));
                Assert.Equal("", fv.GetMask("Patient", "Zip", "O'NEIL", ""));

                // A line too short to hold index 276 leaves portable mode off.
                File.WriteAllText(Path.Combine(server.Dir, "mrconfig.fl"), "Y\n");
                fv = new PPFieldValidate();
                fv.GetFieldValidationData();
                // With the flag off, the carrier rule applies again.
                Assert.Equal("Y", fv.IsRequired("Patient", "Zip", "O'NEIL", ""));
            }
        }

        [Fact]
        public void CountsRequiredFieldsThatAreEmptyZeroOrNul()
        {
            using (TestServer server = new TestServer())
            {
                // Five Patient fields get a required default rule, and State is seeded as not
                // required.
                foreach (string field in new[] { "Address", "City", "DOB", "Zip", "Sex" })
                    server.Sql(Insert, field, "Patient", " ", " ", "Y", "N", "N", "");
                server.Sql(Insert, "State", "Patient", " ", " ", "N", "N", "N", "");
                // This Guarantor field is required, yet the guarantor count stays 0 because no
                // guarantor record is seeded in this test.
                server.Sql(Insert, "City", "Guarantor", " ", " ", "Y", "N", "N", "");
                server.Sql(Insert, "Insured ID", "Account Plan", " ", " ", "Y", "N", "N", "");
                server.Sql(Insert, "Override Insured ID", "Account Plan", " ", " ", "Y", "N", "N", "");

                // Patient: empty address, DOB 0, NUL sex count; city and zip are filled; the empty
                // state is not required.
                server.Sql("INSERT INTO MRPA (PTID, Pat_Address1, Pat_City, D_Birth, Pat_Sex, Pat_State, Pat_Postal) " +
                           "VALUES (7, ' ', 'Springfield', 0, @p0, '', '12345')", "\0");
                // No guarantor row: nothing is added.
                server.Sql("INSERT INTO MRIN (Acct_ID, Acct_Plan, Ins_ID) VALUES ('O''B1', 'PLAN A', '')");
                // The doubled apostrophe stores the account id as O'B1. The override insured id X1
                // is filled, so only the empty Ins_ID in MRIN counts toward the plan.
                server.Sql("INSERT INTO MRPT (PTID, Acct_ID, Bill_Order, Pat_OverRide_InsID) VALUES (7, 'O''B1', 1, 'X1')");

                int patient = -1, guarantor = -1, plan = -1;
                // 7 is the PTID of the MRPA row and 1 is the Bill_Order in MRPT. The account id
                // arrives padded with spaces, yet a plan count of 1 needs the MRIN row for O'B1 to
                // be found.
                PPFieldValidateAgainstDatabase check = new PPFieldValidateAgainstDatabase(7, 9, " O'B1 ", "PLAN A", 1);
                Assert.True(check.GetMissingRequiredFieldCount(ref patient, ref guarantor, ref plan));
                // Blank address, DOB of 0 and a sex holding NUL give 3 missing fields, since city
                // and zip are filled.
                Assert.Equal(3, patient);
                Assert.Equal(0, guarantor);
                Assert.Equal(1, plan);
            }
        }
    }
}
