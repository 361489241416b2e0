/*
 * Builds pick lists for ledger screens. Adjustment codes are read from ARAJCD and filtered by
 * their source, and messages are fetched through the unmanaged ledger lookup and formatted as
 * code|description strings.
 */
using System;
using System.Data;
using TALVEREL.API.Exception;

using TALVEREL.Unmanaged.Prototypes;
using TALVEREL.Unmanaged.Structures;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	public class List
	{
		/// <summary>
		/// Returns a leading empty entry followed by each code whose Adj_From equals SearchValue or
		/// is blank; for example, 3 fetched rows with 2 matches give {"", code1, code2}.
		/// </summary>
		public static string[] AdjustmentCodes(string SearchValue, int MaxNumRecords)
		{
			int i = 1;
			DataRowset dt = new DataRowset("ARAJCD");
			object[] searchValues = new object[] {"A",""};
			string[] AllValues, Values;
			int x;

			dt.GetRecordsByKey(4, searchValues, MaxNumRecords, ReadDirection.Forward);

			AllValues = new string[dt.Count+1];
			AllValues[0]="";

			foreach (DataRow dr in dt.Tables["ARAJCD"].Rows)
				if (dr["Adj_From"].ToString()==SearchValue || dr["Adj_From"].ToString().Length==0)
				{
					AllValues[i] = dr["Adj_Code"].ToString();
					i++;
				}

			// The result is cut to i, the slots used, since non-matching rows leave the tail of
			// AllValues empty.
			Values = new string[i];
			for (x=0;x<i;x++)
				Values[x]=AllValues[x];

			return Values;
		}

		public static string[] Messages()
		{
			int ret = 0;
			int count = 0;
			tvbPerror udtError = new tvbPerror();
			tvbLedgerMSGResult[] lookupinfoResult = new tvbLedgerMSGResult[1];

			ret = MBLedger.MB_Lookup_Message(ref lookupinfoResult, ref count, ref udtError);
			// Any nonzero result throws a PPError with no detail, while a count of 0 gives an
			// empty array.
			if (ret!=0)
				throw new PPError();

			string[] lookupinfo;
			if (count>0)
			{
				lookupinfo = new string[count];
				for (int i=0;i<count;i++)
					lookupinfo[i] = new string(lookupinfoResult[i].Code).Trim() + '|' + new string(lookupinfoResult[i].Description).Trim();
			}
			else
				lookupinfo = new string[0];
				
			
			return lookupinfo;
		}
	}
}
