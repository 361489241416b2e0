// Stand-in for DATAPASSAGELib and the COM data passages "Datapassage.<TABLE>": one class a table,
// found by its ProgId, reading and writing that table of the stand-in database through ADO
// recordsets, by the keys that the callers pass.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ADODB;
using TALVEREL.Stubs;

namespace DATAPASSAGELib
{
    public enum dpPreemptiveReleaseEnum
    {
        dpPreemptiveReleaseNone = 0,
        dpPreemptiveReleaseBeforeStrongReference = 1
    }

    public interface PPSQ
    {
        Recordset CreateEmptyRecordSet(object Flag);
        Recordset GetRecordsByKey1(object Seq_Name, int MaxRecords, int Direction, ref Recordset EmptyRecordset);
        void PutRecords(ref Recordset Records);
        void UpdateRecords(int KeyNumber, ref int RecsAffected, ref Recordset Records);
    }

    public class DataPassage
    {
        private readonly string m_table;
        private readonly string[][] m_keys;
        private int m_lastKeyNumber;
        private object[] m_lastKey;

        /// <summary>
        /// keys[0] holds the columns of key 1, keys[1] those of key 2, and so on.
        /// </summary>
        protected DataPassage(string table, params string[][] keys)
        {
            m_table = table;
            m_keys = keys;
        }

        protected static string[] K(params string[] columns)
        {
            return columns;
        }

        public Recordset CreateEmptyRecordSet(object Flag)
        {
            return ToRecordset(StandInDatabase.Query("SELECT * FROM " + m_table + " WHERE 0"));
        }

        public void SetPreemptiveReleaseState(dpPreemptiveReleaseEnum State)
        {
        }

        // The key values, then MaxRecords, the direction (1 forward, 2 reverse) and an empty
        // recordset.
        public Recordset GetRecordsByKey1(params object[] Arguments) { return ByKey(1, Arguments); }
        public Recordset GetRecordsByKey2(params object[] Arguments) { return ByKey(2, Arguments); }
        public Recordset GetRecordsByKey3(params object[] Arguments) { return ByKey(3, Arguments); }
        public Recordset GetRecordsByKey4(params object[] Arguments) { return ByKey(4, Arguments); }

        /// <summary>
        /// In key order, at most MaxRecords records whose key parts equal all the values but the
        /// last, and whose next part is at or after the last value (at or before it in reverse).
        /// </summary>
        private Recordset ByKey(int keyNumber, object[] arguments)
        {
            string[] key = m_keys[keyNumber - 1];
            int n = arguments.Length - 3;
            bool reverse = Convert.ToInt32(arguments[n + 1]) == 2;
            string where = "";
            for (int i = 0; i < n; i++)
                where += (i == 0 ? " WHERE " : " AND ") + key[i] + (i < n - 1 ? " = " : reverse ? " <= " : " >= ") + "@p" + i;
            object[] values = arguments.Take(n).Concat(new object[] { Convert.ToInt32(arguments[n]) }).ToArray();
            return Read(keyNumber, where + OrderBy(key, reverse) + " LIMIT @p" + n, values);
        }

        /// <summary>
        /// The record with the search record's key (posStatus 1), else the nearest one before it
        /// (2), else none (0).
        /// </summary>
        public Recordset GetRecord(int KeyNumber, ref int posStatus, Recordset SearchBy)
        {
            string[] key = m_keys[KeyNumber - 1];
            SearchBy.MoveFirst();
            object[] values = key.Select(column => SearchBy.Fields[column].Value).ToArray();
            Recordset rs = Read(KeyNumber, " WHERE " + Tuple(key) + " = " + Parameters(key.Length) + " LIMIT 1", values);
            posStatus = 1;
            if (rs.RecordCount == 0)
            {
                rs = Read(KeyNumber, " WHERE " + Tuple(key) + " < " + Parameters(key.Length) + OrderBy(key, true) + " LIMIT 1", values);
                posStatus = rs.RecordCount == 0 ? 0 : 2;
            }
            return rs;
        }

        public Recordset GetPrevRecord(int KeyNumber)
        {
            return Step(KeyNumber, " < ", true);
        }

        public Recordset GetNextRecord(int KeyNumber)
        {
            return Step(KeyNumber, " > ", false);
        }

        private Recordset Step(int keyNumber, string comparison, bool reverse)
        {
            if (m_lastKey == null || keyNumber != m_lastKeyNumber)
                return CreateEmptyRecordSet(true);
            string[] key = m_keys[keyNumber - 1];
            return Read(keyNumber, " WHERE " + Tuple(key) + comparison + Parameters(key.Length) + OrderBy(key, reverse) + " LIMIT 1", m_lastKey);
        }

        /// <summary>
        /// One blank record (texts empty, numbers 0), to be filled in as search criteria.
        /// </summary>
        public Recordset GetRecordForNoKeySearch()
        {
            Recordset rs = CreateEmptyRecordSet(true);
            rs.AddNew(Missing.Value, Missing.Value);
            foreach (Field field in rs.Fields)
                field.Value = field.Type == DataTypeEnum.adVarChar ? (object)"" : 0;
            return rs;
        }

        public void PutRecords(ref Recordset Records)
        {
            Insert(m_table, Records);
        }

        /// <summary>
        /// Rewrites each record found by key 1.
        /// </summary>
        public void UpdateRecords(int KeyNumber, ref int RecsAffected, ref Recordset Records)
        {
            string[] key = m_keys[0];
            List<string> columns = FieldNames(Records);
            string set = string.Join(", ", columns.Select((c, i) => c + " = @p" + i));
            string where = string.Join(" AND ", key.Select((c, i) => c + " = @p" + (columns.Count + i)));
            for (Records.MoveFirst(); !Records.EOF; Records.MoveNext())
            {
                Recordset rs = Records;
                object[] values = columns.Concat(key).Select(c => rs.Fields[c].Value).ToArray();
                RecsAffected += StandInDatabase.Execute("UPDATE " + m_table + " SET " + set + " WHERE " + where, values);
            }
        }

        /// <summary>
        /// Deletes each record found by key 1.
        /// </summary>
        public void DeleteRecords(ref Recordset Records)
        {
            string[] key = m_keys[0];
            string where = string.Join(" AND ", key.Select((c, i) => c + " = @p" + i));
            for (Records.MoveFirst(); !Records.EOF; Records.MoveNext())
            {
                Recordset rs = Records;
                StandInDatabase.Execute("DELETE FROM " + m_table + " WHERE " + where, key.Select(c => rs.Fields[c].Value).ToArray());
            }
        }

        internal static void Insert(string table, Recordset records)
        {
            List<string> columns = FieldNames(records);
            string sql = "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")";
            if (records.RecordCount == 0)
                return;
            for (records.MoveFirst(); !records.EOF; records.MoveNext())
            {
                Recordset rs = records;
                StandInDatabase.Execute(sql, columns.Select(c => rs.Fields[c].Value).ToArray());
            }
        }

        private Recordset Read(int keyNumber, string whereOrderLimit, object[] values)
        {
            DataTable rows = StandInDatabase.Query("SELECT * FROM " + m_table + whereOrderLimit, values);
            if (rows.Rows.Count > 0)
            {
                m_lastKeyNumber = keyNumber;
                m_lastKey = m_keys[keyNumber - 1].Select(c => rows.Rows[rows.Rows.Count - 1][c]).ToArray();
            }
            return ToRecordset(rows);
        }

        /// <summary>
        /// The rows as a recordset positioned on the first; the columns of key 1 are key fields.
        /// </summary>
        private Recordset ToRecordset(DataTable rows)
        {
            Recordset rs = new Recordset();
            foreach (DataColumn column in rows.Columns)
            {
                FieldAttributeEnum attributes = FieldAttributeEnum.adFldIsNullable;
                if (m_keys.Length > 0 && m_keys[0].Contains(column.ColumnName))
                    attributes |= FieldAttributeEnum.adFldKeyColumn;
                rs.Fields.Append(column.ColumnName, AdoType(column.DataType), -1, attributes, Missing.Value);
            }
            rs.Open(Missing.Value, Missing.Value, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic, -1);
            foreach (DataRow row in rows.Rows)
                rs.AddNew(rows.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray(), row.ItemArray);
            if (rs.RecordCount > 0)
                rs.MoveFirst();
            return rs;
        }

        private static DataTypeEnum AdoType(Type type)
        {
            if (type == typeof(int)) return DataTypeEnum.adInteger;
            if (type == typeof(short)) return DataTypeEnum.adSmallInt;
            if (type == typeof(long)) return DataTypeEnum.adBigInt;
            if (type == typeof(double)) return DataTypeEnum.adDouble;
            if (type == typeof(float)) return DataTypeEnum.adSingle;
            if (type == typeof(bool)) return DataTypeEnum.adBoolean;
            return DataTypeEnum.adVarChar;
        }

        private static List<string> FieldNames(Recordset records)
        {
            return records.Fields.Cast<Field>().Select(f => f.Name).ToList();
        }

        private static string Tuple(string[] key)
        {
            return "(" + string.Join(", ", key) + ")";
        }

        private static string Parameters(int count)
        {
            return "(" + string.Join(", ", Enumerable.Range(0, count).Select(i => "@p" + i)) + ")";
        }

        private static string OrderBy(string[] key, bool reverse)
        {
            return " ORDER BY " + string.Join(", ", key.Select(c => c + (reverse ? " DESC" : "")));
        }
    }

    [ProgId("Datapassage.PPSQ")]
    public class PPSQClass : DataPassage, PPSQ
    {
        public PPSQClass() : base("PPSQ", K("Seq_Name")) { }

        Recordset PPSQ.GetRecordsByKey1(object Seq_Name, int MaxRecords, int Direction, ref Recordset EmptyRecordset)
        {
            return GetRecordsByKey1(Seq_Name, MaxRecords, Direction, EmptyRecordset);
        }
    }

    [ProgId("Datapassage.MRAT")] public class MRATClass : DataPassage { public MRATClass() : base("MRAT", K("Acct_ID")) { } }
    [ProgId("Datapassage.ARCLMS")] public class ARCLMSClass : DataPassage { public ARCLMSClass() : base("ARCLMS", K("Acct_ID", "Claim_ID")) { } }
    [ProgId("Datapassage.ARCLLK")] public class ARCLLKClass : DataPassage { public ARCLLKClass() : base("ARCLLK", K("Acct_ID", "Claim_ID", "N_Chrg")) { } }
    [ProgId("Datapassage.ARBAHD")] public class ARBAHDClass : DataPassage { public ARBAHDClass() : base("ARBAHD", K("Uid_Batch_Header")) { } }
    [ProgId("Datapassage.ARBADT")] public class ARBADTClass : DataPassage { public ARBADTClass() : base("ARBADT", K("Uid_Batch_Header", "Detail_Sequence")) { } }
    [ProgId("Datapassage.ARCHRG")] public class ARCHRGClass : DataPassage { public ARCHRGClass() : base("ARCHRG", K("Acct_ID", "N_Chrg", "AR_Type", "N_Chrg_Seq")) { } }
    [ProgId("Datapassage.ARCHEX")] public class ARCHEXClass : DataPassage { public ARCHEXClass() : base("ARCHEX", K("Acct_ID", "N_Chrg", "Chrg_Type", "N_Chrg_Seq")) { } }
    [ProgId("Datapassage.MRGB")] public class MRGBClass : DataPassage { public MRGBClass() : base("MRGB", K("GTID", "Acct_ID")) { } }
    [ProgId("Datapassage.MRPT")] public class MRPTClass : DataPassage { public MRPTClass() : base("MRPT", K("PTID", "Acct_ID", "Bill_Order")) { } }
    [ProgId("Datapassage.MRPA")] public class MRPAClass : DataPassage { public MRPAClass() : base("MRPA", K("PTID")) { } }
    [ProgId("Datapassage.MRGU")] public class MRGUClass : DataPassage { public MRGUClass() : base("MRGU", K("GTID")) { } }
    [ProgId("Datapassage.PPCARR")] public class PPCARRClass : DataPassage { public PPCARRClass() : base("PPCARR", K("Carrier_ID")) { } }
    [ProgId("Datapassage.PPPLAN")] public class PPPLANClass : DataPassage { public PPPLANClass() : base("PPPLAN", K("Carrier_ID", "Plan_ID")) { } }
    [ProgId("Datapassage.PPPROC")] public class PPPROCClass : DataPassage { public PPPROCClass() : base("PPPROC", K("Proc_Code")) { } }
    [ProgId("Datapassage.ARFSCH")] public class ARFSCHClass : DataPassage { public ARFSCHClass() : base("ARFSCH", K("Fee_UID")) { } }
    [ProgId("Datapassage.ARSFDB")] public class ARSFDBClass : DataPassage { public ARSFDBClass() : base("ARSFDB", K("SlideFeeDB_UID")) { } }
    [ProgId("Datapassage.ARAJCD")] public class ARAJCDClass : DataPassage { public ARAJCDClass() : base("ARAJCD", K("AdjCode_UID"), K("Adj_Code"), K("Adj_Type", "Adj_Code"), K("Adj_Type", "Adj_Code")) { } }
    [ProgId("Datapassage.ARPYCD")] public class ARPYCDClass : DataPassage { public ARPYCDClass() : base("ARPYCD", K("PayCode_UID"), K("Pay_Code")) { } }
    [ProgId("Datapassage.PPACTP")] public class PPACTPClass : DataPassage { public PPACTPClass() : base("PPACTP", K("Acct_Type"), K("Acct_Type")) { } }
    [ProgId("Datapassage.ARSFSC")] public class ARSFSCClass : DataPassage { public ARSFSCClass() : base("ARSFSC", K("SlideFee_UID"), K("SlideFee_Default")) { } }
    [ProgId("Datapassage.ARSFIR")] public class ARSFIRClass : DataPassage { public ARSFIRClass() : base("ARSFIR", K("SlideFee_UID", "SFIR_FamilySize", "Income_Low"), K("SlideFee_UID", "SFIR_FamilySize", "Income_Low"), K("SlideFee_UID", "SFIR_FamilySize", "Income_Low")) { } }
    [ProgId("Datapassage.ARPYAJ")] public class ARPYAJClass : DataPassage { public ARPYAJClass() : base("ARPYAJ") { } }
    [ProgId("Datapassage.ARLGGR")] public class ARLGGRClass : DataPassage { public ARLGGRClass() : base("ARLGGR", K("Uid_Group")) { } }
}
