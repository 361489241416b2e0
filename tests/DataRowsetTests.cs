/*
 * Checks DataRowset against a TestServer holding four MRPA patients. The tests cover reading by
 * key and moving a cursor over the rows, finding one record and stepping from it, and saving
 * inserts, updates and deletes. They also cover refusing changes in view-only mode, throwing when
 * the server cannot be reached, and exporting to an ADO Recordset. Rows read by later calls merge
 * into the same MRPA table, so the tests check both cursor positions and the table's contents.
 * Each test disposes its server through a using block.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TALVEREL.API.BusinessRulesLedger.UIData;
using TALVEREL.API.Exception;
using Xunit;

namespace TALVEREL.Tests
{
    public class DataRowsetTests
    {
        /// <summary>
        /// Patients go in as 30, 10, 20, 40, out of key order. Results such as 20 then 30, or an
        /// export starting at 10, therefore show that reads follow PTID order rather than insertion
        /// order.
        /// </summary>
        private static TestServer ServerWithPatients()
        {
            TestServer server = new TestServer();
            foreach (int id in new[] { 30, 10, 20, 40 })
                server.Sql("INSERT INTO MRPA (PTID, Pat_Last_name) VALUES (@p0, @p1)", id, "Name" + id);
            return server;
        }

        [Fact]
        public void ReadsByKeyAndWalksTheRows()
        {
            using (ServerWithPatients())
            {
                DataRowset rs = new DataRowset("MRPA");
                // The constructor reads the schema from the server: PTID is the primary key and is
                // typed int, so Rows.Find and int comparisons on it work in the later tests.
                Assert.Equal("PTID", rs.Tables["MRPA"].PrimaryKey[0].ColumnName);
                Assert.Equal(typeof(int), rs.Tables["MRPA"].Columns["PTID"].DataType);

                // Forward from 20 with a limit of 2 reads 20 and 30. The cursor starts before the
                // first row, so BOF holds until MoveFirst.
                Assert.True(rs.GetRecordsByKey(1, new object[] { 20 }, 2, ReadDirection.Forward));
                Assert.Equal(2, rs.Count);
                Assert.True(rs.BOF);
                rs.MoveFirst();
                Assert.Equal(20, rs["PTID"]);
                rs.MoveNext();
                Assert.Equal("Name30", rs["Pat_Last_name"]);
                rs.MoveNext();
                Assert.True(rs.EOF);
                // Past the last row, both reading a field and moving further throw PPError, while
                // MovePrevious steps back onto 30.
                Assert.Throws<PPError>(() => rs["PTID"]);
                Assert.Throws<PPError>(() => rs.MoveNext());
                rs.MovePrevious();
                Assert.Equal(30, rs["PTID"]);

                // Reverse reads run down from the value, and a later read merges by key.
                rs.GetRecordsByKey(1, new object[] { 20 }, 5, ReadDirection.Reverse);
                // Reverse from 20 reads 20 and 10. Merged with the 20 and 30 already held, 20
                // counts once, giving 10, 20 and 30.
                Assert.Equal(3, rs.Count);
            }
        }

        [Fact]
        public void FindsARecordByKeyThenStepsFromIt()
        {
            using (ServerWithPatients())
            {
                DataRowset rs = new DataRowset("MRPA");
                // The wildcard table has a single row, whose PTID column carries the key to look
                // for.
                DataTable search = rs.GetWildCardRow();
                Assert.Single(search.Rows);
                search.Rows[0]["PTID"] = 25;
                int status = 0;
                // No record 25: the nearest one before it is read.
                Assert.True(rs.GetRecord(1, ref status, search));
                // The nearest-before read sets status 2, and the record read is 20.
                Assert.Equal(2, status);
                Assert.Equal(20, rs.Tables["MRPA"].Rows[0]["PTID"]);
                // Stepping forward reads 30 and then 40, and a third step past 40 returns false.
                // Stepping back then succeeds without adding a second row, since the table ends
                // with 20, 30 and 40 once each.
                Assert.True(rs.GetNextRecord(1));
                Assert.True(rs.GetNextRecord(1));
                Assert.False(rs.GetNextRecord(1));
                Assert.True(rs.GetPrevRecord(1));
                Assert.Equal(new[] { 20, 30, 40 }, Ids(rs));

                // 5 is below every PTID, so no record lies before it: a fresh rowset returns false
                // and sets status to 0.
                search.Rows[0]["PTID"] = 5;
                Assert.False(new DataRowset("MRPA").GetRecord(1, ref status, search));
                Assert.Equal(0, status);
            }
        }

        /// <summary>
        /// Sorting by PTID in Select makes the result independent of the order in which rows were
        /// merged into the table.
        /// </summary>
        private static int[] Ids(DataRowset rs)
        {
            DataRow[] rows = rs.Tables["MRPA"].Select("", "PTID");
            return System.Array.ConvertAll(rows, r => (int)r["PTID"]);
        }

        /// <summary>
        /// In Edit mode, a delete of 10, a change to 20 and a new 50 all go out in one Save. A
        /// fresh rowset then sees 20, 30, 40 and 50 with the new names.
        /// </summary>
        [Fact]
        public void SaveWritesInsertsUpdatesAndDeletes()
        {
            using (ServerWithPatients())
            {
                DataRowset rs = new DataRowset("MRPA");
                rs.Mode = DataRowsetModes.Edit;
                rs.GetRecordsByKey(1, new object[] { 10 }, 10, ReadDirection.Forward);
                rs.Tables["MRPA"].Rows.Find(10).Delete();
                rs.Tables["MRPA"].Rows.Find(20)["Pat_Last_name"] = "Changed";
                DataRow added = rs.AddRow();
                added["PTID"] = 50;
                added["Pat_Last_name"] = "New";
                Assert.True(rs.Save("MRPA"));

                DataRowset check = new DataRowset("MRPA");
                // Key 0 is below every PTID, so a forward read with limit 10 takes all rows.
                check.GetRecordsByKey(1, new object[] { 0 }, 10, ReadDirection.Forward);
                Assert.Equal(new[] { 20, 30, 40, 50 }, Ids(check));
                Assert.Equal("Changed", check.Tables["MRPA"].Rows.Find(20)["Pat_Last_name"]);
                Assert.Equal("New", check.Tables["MRPA"].Rows.Find(50)["Pat_Last_name"]);
            }
        }

        /// <summary>
        /// This rowset never has its Mode set, and the test expects it to act as view-only.
        /// </summary>
        [Fact]
        public void SaveInViewModeWritesNothingAndReportsIt()
        {
            using (ServerWithPatients())
            {
                DataRowset rs = new DataRowset("MRPA");
                ValidationErrors reported = null;
                rs.ValidationError += (sender, e) => reported = e;
                rs.GetRecordsByKey(1, new object[] { 10 }, 1, ReadDirection.Forward);
                rs.Tables["MRPA"].Rows[0]["Pat_Last_name"] = "Changed";
                // The change is undone at once and reported with the column name as the only error
                // key.
                Assert.Equal("Name10", rs.Tables["MRPA"].Rows[0]["Pat_Last_name"]);
                Assert.Equal("Pat_Last_name", reported.Errors.Keys.Cast<object>().Single());
                // Adding a row is still allowed, but Save writes nothing. Only the event is
                // checked, not Save's return value.
                rs.AddRow()["PTID"] = 60;
                rs.Save("MRPA");
                Assert.Equal(ValidationResults.Failure, reported.Result);
                Assert.Equal("MRPA DataRowset is in view-only mode.", reported.Message);

                DataRowset check = new DataRowset("MRPA");
                check.GetRecordsByKey(1, new object[] { 60 }, 1, ReadDirection.Forward);
                // PTID 60 is not on the server after the Save.
                Assert.Equal(0, check.Count);
            }
        }

        /// <summary>
        /// A record read and changed in Edit mode survives a run of failing calls. A read by key 9
        /// throws, and every server call throws while TALVEREL_SERVER_DIR names a folder that does
        /// not exist, the constructor included.
        /// </summary>
        [Fact]
        public void FailuresReachTheCallerAndLeaveTheDataPassageFree()
        {
            using (TestServer server = ServerWithPatients())
            {
                DataRowset rs = new DataRowset("MRPA");
                rs.Mode = DataRowsetModes.Edit;
                DataTable search = rs.GetWildCardRow();
                search.Rows[0]["PTID"] = 10;
                int status = 0;
                rs.GetRecord(1, ref status, search);
                rs.Tables["MRPA"].Rows[0]["Pat_Last_name"] = "Changed";
                Assert.ThrowsAny<Exception>(() => rs.GetRecordsByKey(9, new object[] { 10 }, 1, ReadDirection.Forward));

                // Pointing the variable at a missing "gone" folder makes the server unreachable.
                // It is set back before the save below.
                Environment.SetEnvironmentVariable("TALVEREL_SERVER_DIR", Path.Combine(server.Dir, "gone"));
                Assert.ThrowsAny<Exception>(() => new DataRowset("MRPA"));
                Assert.ThrowsAny<Exception>(() => rs.GetRecord(1, ref status, search));
                Assert.ThrowsAny<Exception>(() => rs.GetNextRecord(1));
                Assert.ThrowsAny<Exception>(() => rs.GetPrevRecord(1));
                Assert.ThrowsAny<Exception>(() => rs.Save("MRPA"));
                Environment.SetEnvironmentVariable("TALVEREL_SERVER_DIR", server.Dir);

                // Another thread gets through to the data passage, and the edit is still pending.
                Task<bool> save = Task.Run(() => rs.Save("MRPA"));
                // The 5000 ms wait turns a save that blocks into a failed test rather than a hang.
                // The value read back shows that the change made before the failures was written.
                Assert.True(save.Wait(5000) && save.Result);
                Assert.Equal("Changed", LedgerData.Query("SELECT Pat_Last_name FROM MRPA WHERE PTID = 10").Rows[0][0]);
            }
        }

        /// <summary>
        /// Both an empty data passage name and "MRPA" export all four rows, with the recordset on
        /// the first row, PTID 10, the lowest key.
        /// </summary>
        [Fact]
        public void ExportsEveryRowPositionedOnTheFirst()
        {
            using (ServerWithPatients())
            {
                DataRowset rs = new DataRowset("MRPA");
                rs.GetRecordsByKey(1, new object[] { 0 }, 10, ReadDirection.Forward);
                foreach (string dataPassage in new[] { "", "MRPA" })
                {
                    ADODB.Recordset exported = ExportAdoRecordset.Create(rs.Tables["MRPA"], DataRowVersion.Current, dataPassage);
                    Assert.Equal(4, exported.RecordCount);
                    Assert.Equal(10, exported.Fields["PTID"].Value);
                    // Fields can be read by position as well as by name.
                    Assert.Equal("Name10", exported.Fields[2].Value);
                }
                // A rowset that has read nothing exports null, not an empty recordset.
                Assert.Null(ExportAdoRecordset.Create(new DataRowset("MRPA").Tables["MRPA"], DataRowVersion.Current, ""));
            }
        }
    }
}
