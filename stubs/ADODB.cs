// Stand-in for ADODB, Microsoft's ActiveX Data Objects type library: an in-memory, client-side
// Recordset with the members that the ledger code and the other stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace ADODB
{
    public enum DataTypeEnum
    {
        adSmallInt = 2, adInteger = 3, adSingle = 4, adDouble = 5, adDate = 7, adBoolean = 11,
        adDecimal = 14, adTinyInt = 16, adBigInt = 20, adGUID = 72, adBinary = 128, adVarChar = 200,
        adLongVarChar = 201
    }

    [Flags]
    public enum FieldAttributeEnum { adFldIsNullable = 0x20, adFldKeyColumn = 0x8000 }

    public enum CursorLocationEnum { adUseServer = 2, adUseClient = 3 }

    public enum CursorTypeEnum { adOpenStatic = 3 }

    public enum LockTypeEnum { adLockBatchOptimistic = 4 }

    public enum AffectEnum { adAffectAll = 3 }

    public enum ObjectStateEnum { adStateClosed = 0, adStateOpen = 1 }

    public class Field
    {
        private readonly Recordset m_rs;
        private readonly int m_index;

        internal Field(Recordset rs, int index, string name, DataTypeEnum type, int size, FieldAttributeEnum attributes)
        {
            m_rs = rs;
            m_index = index;
            Name = name;
            Type = type;
            DefinedSize = size;
            Attributes = (int)attributes;
        }

        public string Name { get; private set; }
        public DataTypeEnum Type { get; private set; }
        public int DefinedSize { get; private set; }
        public int Attributes { get; private set; }

        /// <summary>
        /// The value in the current record; reading or writing with no current record fails, as
        /// in ADO.
        /// </summary>
        public object Value
        {
            get { return m_rs.CurrentRecord()[m_index]; }
            // Stores the value exactly as given, without the conversion to the field's Type that
            // ADO applies when a value is assigned.
            set { m_rs.CurrentRecord()[m_index] = value; }
        }
    }

    public class Fields : IEnumerable
    {
        private readonly Recordset m_rs;
        private readonly List<Field> m_fields = new List<Field>();

        internal Fields(Recordset rs)
        {
            m_rs = rs;
        }

        public int Count { get { return m_fields.Count; } }

        /// <summary>
        /// A field by position or by name (names ignore case, as in ADO).
        /// </summary>
        public Field this[object index]
        {
            get
            {
                if (index is string)
                {
                    Field found = m_fields.Find(f => string.Equals(f.Name, (string)index, StringComparison.OrdinalIgnoreCase));
                    if (found == null)
                        throw new IndexOutOfRangeException("Item cannot be found in the collection: " + index);
                    return found;
                }
                return m_fields[Convert.ToInt32(index)];
            }
        }

        public void Append(string Name, DataTypeEnum Type, int DefinedSize, FieldAttributeEnum Attrib, object FieldValue)
        {
            m_fields.Add(new Field(m_rs, m_fields.Count, Name, Type, DefinedSize, Attrib));
        }

        public IEnumerator GetEnumerator()
        {
            return m_fields.GetEnumerator();
        }
    }

    public class Recordset
    {
        private readonly List<object[]> m_records = new List<object[]>();
        private int m_position = -1;

        public Recordset()
        {
            Fields = new Fields(this);
        }

        public Fields Fields { get; private set; }
        public CursorLocationEnum CursorLocation { get; set; }
        public int State { get; private set; }
        public int RecordCount { get { return m_records.Count; } }
        public bool EOF { get { return m_position >= m_records.Count; } }

        /// <summary>
        /// Ignores every argument and only marks the recordset open, whereas ADO's Open runs Source
        /// against ActiveConnection when they are given.
        /// </summary>
        public void Open(object Source, object ActiveConnection, CursorTypeEnum CursorType, LockTypeEnum LockType, int Options)
        {
            State = (int)ObjectStateEnum.adStateOpen;
        }

        public void Close()
        {
            State = (int)ObjectStateEnum.adStateClosed;
        }

        /// <summary>
        /// Appends a record and makes it current; FieldList and Values name fields (one name or an
        /// array of names) and their values, or are left Missing.
        /// </summary>
        public void AddNew(object FieldList, object Values)
        {
            // Adds the record even when the recordset has not been opened, where ADO raises an
            // error on a closed recordset.
            object[] record = new object[Fields.Count];
            for (int i = 0; i < record.Length; i++)
                record[i] = DBNull.Value;
            m_records.Add(record);
            m_position = m_records.Count - 1;
            if (FieldList is Array)
            {
                Array names = (Array)FieldList, values = (Array)Values;
                for (int i = 0; i < names.Length; i++)
                    Fields[names.GetValue(i)].Value = values.GetValue(i);
            }
            else if (FieldList is string)
                Fields[FieldList].Value = Values;
        }

        /// <summary>
        /// Records live in memory, so the current record is already saved.
        /// </summary>
        public void Update(object Fields, object Values)
        {
        }

        /// <summary>
        /// Does nothing, where ADO would send the pending changes of the batch to the data source.
        /// </summary>
        public void UpdateBatch(AffectEnum AffectRecords)
        {
        }

        public void MoveFirst()
        {
            if (m_records.Count == 0)
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            m_position = 0;
        }

        public void MoveNext()
        {
            if (EOF)
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            m_position++;
        }

        internal object[] CurrentRecord()
        {
            if (m_position < 0 || m_position >= m_records.Count)
                throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            return m_records[m_position];
        }
    }
}
