// Stand-in for System.Data.OleDb.OleDbDataAdapter's fill from an ADO recordset, which Mono does
// not implement. Kept in stubs/ but compiled into TALVEREL.API.BusinessRulesLedger.UIData, where
// it takes precedence over Mono's class of the same name.
using System;
using System.Collections.Generic;
using System.Data;
using ADODB;

namespace System.Data.OleDb
{
    internal class OleDbDataAdapter
    {
        public MissingSchemaAction MissingSchemaAction { get; set; }

        public int Fill(DataSet dataSet, object ADODBRecordSet, string srcTable)
        {
            DataTable table = dataSet.Tables[srcTable] ?? dataSet.Tables.Add(srcTable);
            return Fill(table, ADODBRecordSet);
        }

        /// <summary>
        /// Adds the recordset's missing fields as columns, with AddWithKey its key fields as the
        /// primary key, then loads every record: a record whose key is already in the table
        /// overwrites that row. Loaded rows are unchanged.
        /// </summary>
        public int Fill(DataTable dataTable, object ADODBRecordSet)
        {
            Recordset rs = (Recordset)ADODBRecordSet;
            List<DataColumn> key = new List<DataColumn>();
            foreach (Field field in rs.Fields)
            {
                DataColumn column = dataTable.Columns[field.Name];
                if (column == null)
                    column = dataTable.Columns.Add(field.Name, ClrType(field.Type));
                if ((field.Attributes & (int)FieldAttributeEnum.adFldKeyColumn) != 0)
                {
                    // As in a native record, a new row's key starts blank (0 or empty), not null.
                    if (column.DefaultValue == DBNull.Value)
                        column.DefaultValue = column.DataType == typeof(string) ? (object)"" : Activator.CreateInstance(column.DataType);
                    key.Add(column);
                }
            }
            if (MissingSchemaAction == MissingSchemaAction.AddWithKey && dataTable.PrimaryKey.Length == 0 && key.Count > 0)
                dataTable.PrimaryKey = key.ToArray();

            int count = 0;
            if (rs.RecordCount == 0)
                return count;
            for (rs.MoveFirst(); !rs.EOF; rs.MoveNext(), count++)
            {
                object[] values = new object[dataTable.Columns.Count];
                foreach (Field field in rs.Fields)
                    values[dataTable.Columns[field.Name].Ordinal] = field.Value;
                dataTable.LoadDataRow(values, true);
            }
            return count;
        }

        private static Type ClrType(DataTypeEnum type)
        {
            switch (type)
            {
                case DataTypeEnum.adTinyInt: return typeof(sbyte);
                case DataTypeEnum.adBoolean: return typeof(bool);
                case DataTypeEnum.adSmallInt: return typeof(short);
                case DataTypeEnum.adInteger: return typeof(int);
                case DataTypeEnum.adBigInt: return typeof(long);
                case DataTypeEnum.adSingle: return typeof(float);
                case DataTypeEnum.adDouble: return typeof(double);
                case DataTypeEnum.adDecimal: return typeof(decimal);
                case DataTypeEnum.adDate: return typeof(DateTime);
                case DataTypeEnum.adGUID: return typeof(Guid);
                case DataTypeEnum.adBinary: return typeof(byte[]);
                default: return typeof(string);
            }
        }
    }
}
