/*
 * Validates rows and columns against two sets of table and field metadata, one for the current
 * mode and one for the edit mode. Each setting is read from the current mode first and falls back
 * to the edit mode when empty or missing. ValidateColumn checks a proposed string value against
 * its maximum length. ValidateRows walks added and modified rows, assigning auto numbers to added
 * rows and flagging empty required fields. Both build their metadata summaries through
 * GetMetaDataSummary or GetMetaDataTableSummary, which read values through the ReadMetaData
 * helpers.
 */
using System;
using System.Data;
using TALVEREL.API.Exception;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	public class Validator
	{
		#region Constructor
		public Validator()
		{
		}
		#endregion

		/// <summary>
		/// Summary is filled in place before use. The length check applies only to string columns,
		/// and a MaxStringLength of 0 means no limit. Example: with a limit of 10, a proposed
		/// 12-character value adds an error and returns false.
		/// </summary>
		public virtual bool ValidateColumn(DataRowset Caller,
			MetaData EditModeMetaData, MetaData ModeMetaData,
			System.Data.DataColumnChangeEventArgs Args,
			MetaDataSummary Summary, ValidationErrors ValErr)
		{
			bool blnReturn=true;

			GetMetaDataSummary(Args.Row.Table.TableName,Args.Column.ColumnName,
				EditModeMetaData, ModeMetaData, Summary);

			if (Args.Column.DataType.Name=="String")
			{
				if (Summary.MaxStringLength!=0)
				{
					if (Args.ProposedValue.ToString().Length >
						Summary.MaxStringLength)
					{
						ValErr.AddValidationError("Maximum allowable length for "
							+ Summary.FriendlyName + " is "
							+ Summary.MaxStringLength + " characters.",
							Summary.Name, ValidationResults.Failure);
						blnReturn=false;
					}
				}
			} 

			return blnReturn;
		}

		/// <summary>
		/// Rows are checked only when the caller has pending changes. A row can add one error per
		/// empty required field, and the method returns false if any row or field failed.
		/// </summary>
		public virtual bool ValidateRows(DataRowset Caller, string TableName,
			MetaData EditModeMetaData, MetaData ModeMetaData,
			MetaDataTableSummary Summary, ValidationErrors ValErr)
		{
			bool blnReturn=true;
			System.Data.DataRow drw;

			GetMetaDataTableSummary(TableName, EditModeMetaData, ModeMetaData,
				Summary);

			if (Caller.HasChanges())
			{
				for(int i=0;i<Caller.Tables[TableName].Rows.Count;i++)
				{
					drw=Caller.Tables[TableName].Rows[i];
					if (drw.RowState==DataRowState.Added ||
						drw.RowState==DataRowState.Modified)
					{
						for (int FieldCount=0;
							FieldCount<Summary.Fields.Length;FieldCount++)
						{
							// Only added rows reach here, because the enclosing check admits just
							// Added or Modified rows. Auto numbers are assigned before the
							// required check, so an auto-numbered required field is filled before
							// it is tested.
							if (drw.RowState != DataRowState.Modified)
							{
								if (Summary.Fields[FieldCount].AutoNumber ==
									TriState.True)
									drw[Summary.Fields[FieldCount].Name] =
										Common.IncrementPPSQ(TableName,
											Summary.Fields[FieldCount].Name);
							}

							// A DBNull value converts to an empty string, so null and blank values
							// both count as missing.
							if (Summary.Fields[FieldCount].Required ==
								TriState.True)
								if (drw[Summary.Fields[FieldCount].Name].
									ToString().Length==0)
								{
									ValErr.AddValidationError(
										Summary.Fields[FieldCount].FriendlyName
										+ " is required.",
										Summary.Fields[FieldCount].Name,
										ValidationResults.Failure);
									blnReturn = false;
								}
						}
					}
				}
			}

			return blnReturn;
		}

		/// <summary>
		/// Builds the field list as the union of the current mode's fields and the edit mode's
		/// fields, with current mode fields taking precedence for duplicate names. A table missing
		/// from either metadata set adds no fields from it.
		/// </summary>
		public void GetMetaDataTableSummary(string TableName,
			MetaData EditModeMetaData, MetaData ModeMetaData,
			MetaDataTableSummary stMetaDataTableSummary)
		{
			DataRow[] EditModeFieldRows,FieldRows;
			DataRow EditModeFieldMD=null, CurrentModeFieldMD=null;
			DataRow[] ChildRows;
			System.Collections.Hashtable htFields =
				new System.Collections.Hashtable();
			System.Collections.IEnumerator myEnumerator;
			MetaDataSummary stMetaDataSummary;
			int FieldCount=0;
			int FieldLoop=0;

			EditModeFieldRows = EditModeMetaData.dbTables.Select("Name = '" +
				TableName + "'");

			FieldRows = ModeMetaData.dbTables.Select("Name = '" +
				TableName + "'");

			if (EditModeFieldRows.Length > 0)
				EditModeFieldMD = EditModeFieldRows[0];

			if (FieldRows.Length > 0)
				CurrentModeFieldMD = FieldRows[0];

			stMetaDataTableSummary.TableName = TableName;
			// Triggers and Validators come from the table-level metadata row, not from a field
			// row.
			stMetaDataTableSummary.Triggers=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "Triggers");
			stMetaDataTableSummary.Validators=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "Validators");

			//Add field rows from the MetaDataRow that belongs to the actual
			//data table.

			ChildRows = CurrentModeFieldMD == null ? new DataRow[0] : CurrentModeFieldMD.GetChildRows(ModeMetaData.Relations[0]);
			for (FieldLoop=0;FieldLoop<ChildRows.Length;FieldLoop++)
			{
				htFields.Add(ChildRows[FieldLoop]["Name"].ToString(),null);
				FieldCount++;
			}

			//Get the rest of a mode's, fields from the EditMode MetaDataRow
			//that belongs to the actual table.

			ChildRows = EditModeFieldMD == null ? new DataRow[0] : EditModeFieldMD.GetChildRows(EditModeMetaData.Relations[0]);
			for (FieldLoop=0;FieldLoop<ChildRows.Length;FieldLoop++)
				if (!htFields.ContainsKey(ChildRows[FieldLoop]["Name"].ToString()))
				{
					htFields.Add(ChildRows[FieldLoop]["Name"].ToString(),null);
					FieldCount++;
				}

			// Hashtable key order is not insertion order, so Fields may come out in any order. An
			// empty field list gives an empty Fields array.
			myEnumerator = htFields.Keys.GetEnumerator();
			stMetaDataTableSummary.Fields=new MetaDataSummary[FieldCount];
			FieldLoop = 0;
			while (myEnumerator.MoveNext())
			{
				stMetaDataSummary=new MetaDataSummary();

				// Each field's summary is built by a fresh lookup in both metadata sets.
				GetMetaDataSummary(TableName,myEnumerator.Current.ToString(),
					EditModeMetaData, ModeMetaData,stMetaDataSummary);

				stMetaDataTableSummary.Fields[FieldLoop]=stMetaDataSummary;

				FieldLoop++;
			}
		}

		/// <summary>
		/// Finds the field row in each metadata set by scanning the child rows of the first table
		/// row with the given name; the first row whose Name matches wins. A set without the table
		/// or the field leaves its row null, and the ReadMetaData helpers then fall back to the
		/// other set or to an empty value.
		/// </summary>
		public void GetMetaDataSummary(string TableName, string FieldName,
			MetaData EditModeMetaData, MetaData ModeMetaData,
			MetaDataSummary stMetaDataSummary)
		{
			DataRow[] EditModeFieldRows, FieldRows;
			DataRow[] GrandChildRows;
			DataRow EditModeFieldMD=null, CurrentModeFieldMD=null;
			int FieldLoop;

			EditModeFieldRows = EditModeMetaData.dbTables.Select("Name = '" +
				TableName + "'");

			FieldRows = ModeMetaData.dbTables.Select("Name = '" +
				TableName + "'");

			if (EditModeFieldRows.Length > 0)
			{
				GrandChildRows = EditModeFieldRows[0].GetChildRows(
					EditModeMetaData.Relations[0]);

				for (FieldLoop=0;FieldLoop<GrandChildRows.Length;FieldLoop++)
					if (GrandChildRows[FieldLoop]["Name"].ToString()==
						FieldName)
					{
						EditModeFieldMD = GrandChildRows[FieldLoop];
						break;
					}
			}

			if (FieldRows.Length > 0)
			{
				GrandChildRows=FieldRows[0].GetChildRows(
					ModeMetaData.Relations[0]);
				for (FieldLoop=0;FieldLoop<GrandChildRows.Length;FieldLoop++)
					if (GrandChildRows[FieldLoop]["Name"].ToString()==
						FieldName)
					{
						CurrentModeFieldMD = GrandChildRows[FieldLoop];
						break;
					}
			}

			stMetaDataSummary.Name=FieldName;
			stMetaDataSummary.FriendlyName=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "FriendlyName");
			stMetaDataSummary.AutoNumber=ReadMetaDataBool(
				CurrentModeFieldMD, EditModeFieldMD, "AutoNumber");
			stMetaDataSummary.Required=ReadMetaDataBool(
				CurrentModeFieldMD, EditModeFieldMD, "Required");
			stMetaDataSummary.MaxStringLength=ReadMetaDataInt(
				CurrentModeFieldMD, EditModeFieldMD, "MaxStringLength");
			stMetaDataSummary.MinNumericValue=ReadMetaDataInt(
				CurrentModeFieldMD, EditModeFieldMD, "MinNumericVal");
			stMetaDataSummary.MaxNumericValue=ReadMetaDataInt(
				CurrentModeFieldMD, EditModeFieldMD, "MaxNumericVal");
			stMetaDataSummary.MinDateValue=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "MinDateValue");
			stMetaDataSummary.MaxDateValue=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "MaxDateValue");
			stMetaDataSummary.ValueInList=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "ValueInList");
			stMetaDataSummary.ComboBox=ReadMetaDataBool(
				CurrentModeFieldMD, EditModeFieldMD, "ComboBox");
			stMetaDataSummary.Financial=ReadMetaDataBool(
				CurrentModeFieldMD, EditModeFieldMD, "Financial");
			stMetaDataSummary.Editable=ReadMetaDataBool(
				CurrentModeFieldMD, EditModeFieldMD, "Editable");
			stMetaDataSummary.Validators=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "Validators");
			stMetaDataSummary.Triggers=ReadMetaDataString(
				CurrentModeFieldMD, EditModeFieldMD, "Triggers");

			// An empty FriendlyName falls back to the field name, so error messages always have a
			// label.
			if (stMetaDataSummary.FriendlyName.Length == 0)
				stMetaDataSummary.FriendlyName = stMetaDataSummary.Name;
		}

		/// <summary>
		/// Example: if the current mode row holds "" (or DBNull) and the edit mode row holds
		/// "Amount", the result is "Amount"; with both rows null it is "". The named column must
		/// exist in any non-null row, or the DataRow indexer throws.
		/// </summary>
		protected string ReadMetaDataString(DataRow CurrentModeFieldMD,
			DataRow EditModeFieldMD, string FieldName)
		{
			string sReturnValue="";

			//Current Mode MetaData Table Values take precedence over edit mode

			if (CurrentModeFieldMD != null)
				sReturnValue = CurrentModeFieldMD[FieldName].ToString();

			if (sReturnValue.Length == 0)
				if (EditModeFieldMD != null)
				sReturnValue = EditModeFieldMD[FieldName].ToString();

			return sReturnValue;
		}

		/// <summary>
		/// An empty setting gives 0, so an unset value and an explicit 0 look the same;
		/// ValidateColumn reads a MaxStringLength of 0 as no limit. Text that is not an integer
		/// makes int.Parse throw.
		/// </summary>
		protected int ReadMetaDataInt(DataRow CurrentModeFieldMD,
			DataRow EditModeFieldMD, string FieldName)
		{
			string sTemp="";
			int iReturnValue=0;

			sTemp=ReadMetaDataString(CurrentModeFieldMD,EditModeFieldMD,
				FieldName);
			if (sTemp.Length > 0)
				iReturnValue=int.Parse(sTemp);

			return iReturnValue;
		}

		/// <summary>
		/// An empty setting gives TriState.Undefined. Otherwise bool.Parse accepts "true" or
		/// "false" in any letter case, and other text throws FormatException.
		/// </summary>
		protected TriState ReadMetaDataBool(DataRow CurrentModeFieldMD,
			DataRow EditModeFieldMD, string FieldName)
		{
			string sTemp="";
			bool boolTemp=false;
			TriState TriStateValue = TriState.Undefined;

			sTemp=ReadMetaDataString(CurrentModeFieldMD,EditModeFieldMD,
				FieldName);
			if (sTemp.Length > 0)
			{
				boolTemp=bool.Parse(sTemp);
				if (boolTemp)
					TriStateValue = TriState.True;
				else
					TriStateValue = TriState.False;
			}

			return TriStateValue;
		}
	}
}
