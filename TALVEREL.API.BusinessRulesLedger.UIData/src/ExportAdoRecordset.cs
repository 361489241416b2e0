/*
 * Converts a DataTable into an ADODB Recordset, either by appending fields built from the table's
 * columns or by calling CreateEmptyRecordSet on a COM object whose ProgID is "Datapassage." plus
 * dpTableName. Rows are then copied field by field by position, taking each value from the
 * requested DataRowVersion, after which the batch is committed and the cursor moved back to the
 * first record. GetADOType and GetADOTypeSize turn each column's .NET type name into the ADO field
 * type and defined size passed to Append. Any exception, including a null dpTableName, makes
 * Create return null instead of a recordset.
 */
using System;
using System.Collections;
using System.Data;
using ADODB;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	/// <summary>
	/// Summary description for ExportAdoRecordset.
	/// </summary>
	public class ExportAdoRecordset
	{
		public static ADODB.Recordset Create(DataTable oDataTable, DataRowVersion RowVersion, string dpTableName)
		{
			ADODB.Recordset objRecordset=null;
			ADODB.Fields objFields=null;
			object objADO=null;
			string strActiveXType;
			Type typeADO;
			object[] args = new object[] {true};
			int i;

			try
			{
				// An empty name selects the locally built recordset; a null name throws here and
				// ends in the catch, returning null.
				if (dpTableName.Length==0)
				{	//create recordset from datatable here...
					objRecordset = new ADODB.Recordset();
					objFields=objRecordset.Fields;

					foreach (DataColumn oDataCol in oDataTable.Columns)
					{
						// Every field is appended as nullable so that DBNull values from the table
						// can be stored.
						objFields.Append(oDataCol.ColumnName, GetADOType(oDataCol.DataType.ToString()), GetADOTypeSize(oDataCol), FieldAttributeEnum.adFldIsNullable, System.Reflection.Missing.Value);
					}
				
					// A client-side cursor opened with no source gives a disconnected recordset;
					// batch optimistic locking lets the single UpdateBatch below commit all added
					// rows together.
					objRecordset.CursorLocation = ADODB.CursorLocationEnum.adUseClient;
					objRecordset.Open(System.Reflection.Missing.Value,System.Reflection.Missing.Value, CursorTypeEnum.adOpenStatic, LockTypeEnum.adLockBatchOptimistic, -1);
				
				}
				else
				{	//create datapassage recordset object...
					strActiveXType = "Datapassage." + dpTableName;
					typeADO = Common.GetTypeFromProgID(strActiveXType);
					objADO = Activator.CreateInstance(typeADO);

					objRecordset = (Recordset)typeADO.InvokeMember("CreateEmptyRecordSet"
						,System.Reflection.BindingFlags.InvokeMethod
						,null, objADO, args);// args
				}

				// Values are assigned by column index, so in the COM path the recordset's fields
				// must match the table's columns in order and count.
				for (int r = 0; r < oDataTable.Rows.Count; r++)
				{	//now put the data into the recordset...
					objRecordset.AddNew(System.Reflection.Missing.Value, System.Reflection.Missing.Value);
					string sCurrVal = "";

					int c = oDataTable.Columns.Count;
					for (i = 0; i < c; i++)
					{	//this is for nulls etc...
						// Source values in Guid columns are discarded; each added row gets a fresh
						// GUID wrapped in braces.
						if (oDataTable.Columns[i].DataType.ToString() == "System.Guid")
						{	//guid columns always get a newly generated guid
							sCurrVal = "{" + Guid.NewGuid().ToString() + "}";
							objRecordset.Fields[i].Value = sCurrVal;
						}
						else
						{
							// Asking for a version a row lacks, such as Original on an Added row,
							// throws, and Create returns null.
							objRecordset.Fields[i].Value = oDataTable.Rows[r][i, RowVersion];
						}
					}
				
					objRecordset.Update(System.Reflection.Missing.Value, System.Reflection.Missing.Value);			
				}
				objRecordset.UpdateBatch(ADODB.AffectEnum.adAffectAll);
                objRecordset.MoveFirst();

				return objRecordset;
			}
			catch(System.Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Maps the type name to an index through the table, then the index to an ADO type. For
		/// example, "System.String" gives 10 and then adLongVarChar. A null or unlisted name
		/// returns 0, which is adEmpty.
		/// </summary>
		private static DataTypeEnum GetADOType(string sType)
		{
			System.Collections.Hashtable oHash = new System.Collections.Hashtable(28, .5f);
			oHash.Add("System.SByte", 0);
			oHash.Add("System.Boolean", 1);
			oHash.Add("System.Int16", 2);
			oHash.Add("System.Int32", 3);
			oHash.Add("System.Int64", 4);
			oHash.Add("System.Single", 5);
			oHash.Add("System.Double", 6);
			oHash.Add("System.Decimal", 7);
			oHash.Add("System.DateTime", 8);
			oHash.Add("System.Guid", 9);
			oHash.Add("System.String", 10);
			oHash.Add("System.Byte[]", 11);

			object oIndex = (sType == null) ? null : oHash[sType];
			if (oIndex == null)
				return 0;

			switch((int)oIndex)
			{
				case 0://System.SByte
					return DataTypeEnum.adTinyInt;
				case 1://System.Boolean
					return DataTypeEnum.adBoolean;
				case 2://"System.Int16"
					return DataTypeEnum.adSmallInt;
				case 3://"System.Int32"
					return DataTypeEnum.adInteger;
				case 4://"System.Int64"
					return DataTypeEnum.adBigInt;
				case 5://"System.Single"
					return DataTypeEnum.adSingle;
				case 6://"System.Double"
					return DataTypeEnum.adDouble;
				case 7://"System.Decimal"
					return DataTypeEnum.adDecimal;
				case 8://"System.DateTime"
					return DataTypeEnum.adDate;
				case 9://"System.Guid"
					return DataTypeEnum.adGUID;
				case 10://"System.String"
					return DataTypeEnum.adLongVarChar;
				case 11://"System.Byte[]"
					return DataTypeEnum.adBinary;

				default:
					return 0;
			}

		}

		/// <summary>
		/// Uses the same name-to-index table as GetADOType. Fixed-size types return -1, strings and
		/// byte arrays return 32767, Guid returns the column's MaxLength (-1 unless it was set),
		/// and unlisted types return 1.
		/// </summary>
		private static int GetADOTypeSize(DataColumn col)
		{
			System.Collections.Hashtable oHash = new System.Collections.Hashtable(28, .5f);
			oHash.Add("System.SByte", 0);
			oHash.Add("System.Boolean", 1);
			oHash.Add("System.Int16", 2);
			oHash.Add("System.Int32", 3);
			oHash.Add("System.Int64", 4);
			oHash.Add("System.Single", 5);
			oHash.Add("System.Double", 6);
			oHash.Add("System.Decimal", 7);
			oHash.Add("System.DateTime", 8);
			oHash.Add("System.Guid", 9);
			oHash.Add("System.String", 10);
			oHash.Add("System.Byte[]", 11);

			string sType = col.DataType.ToString();
			if (sType == null)
				return -1;

			object oIndex = oHash[sType];
			if (oIndex == null)
				return 1;

			switch((int)oIndex)
			{
				case 0://System.SByte
					return -1;
				case 1://System.Boolean
					return -1;
				case 2://"System.Int16"
					return -1;
				case 3://"System.Int32"
					return -1;
				case 4://"System.Int64"
					return -1;
				case 5://"System.Single"
					return -1;
				case 6://"System.Double"
					return -1;
				case 7://"System.Decimal"
					return -1;
				case 8://"System.DateTime"
					return -1;
				case 9://"System.Guid"
					return col.MaxLength;
				case 10://"System.String"
					return 32767;
				case 11://"System.Byte[]"
					return 32767;

				default:
					return 1;
			}

		}
	}
}
