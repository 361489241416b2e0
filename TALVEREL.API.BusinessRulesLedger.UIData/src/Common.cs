/*
 * Issues per-table sequence numbers through the unmanaged PPSQ increment call. When that call
 * fails, it rebuilds the PPSQ row from a value read through the target table's own COM data class,
 * then retries once. Recovery takes an edit lock on the sequence record only when that row already
 * exists, polling with the lock constants below, and a finally block releases both the lock and
 * the COM object. The remaining helpers map booleans to Y/N flags, find a class by ProgId, and
 * turn an exception chain into a PPError.
 */
using System;
using TALVEREL.API.Exception;
using System.Reflection;
using System.Threading;
using TALVEREL.Unmanaged.Structures;

using TALVEREL.Unmanaged.Prototypes;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	/// <summary>
	/// Common business rules, procedures and fucntions for LEDGER maintenace
	/// </summary>
	public class Common
	{

		#region Constants

		public static readonly char[] TrimChars = {' ','\0'};
		/// <summary>
		/// With 5 and 100 ms, a busy lock is retried up to 6 times after the first attempt (about
		/// 600 ms of sleeping) before recovery throws, because the limit check uses &gt; rather
		/// than &gt;=.
		/// </summary>
		public static readonly int MaxLockCalls = 5;
		public static readonly TimeSpan LockWaitingTime = new TimeSpan(0,0,0,0,100);

		public static readonly string ActionNewCharge = "NC";
		public static readonly string ActionEditValue = "EV";
		public static readonly string ActionNewNote = "NN";
		public static readonly string ActionNewPayment = "NP";

		public static readonly string ActionStatusNew = "N";
		public static readonly string ActionStatusSaved = "S";
		public static readonly string ActionStatusPosted = "P";

		#endregion Constants

		#region Public Methods

		/// <summary>
		/// Returns the next sequence number for TableName. If the call fails or yields -99, the
		/// sequence record is rebuilt once and the call retried; if that fails too, or recovery
		/// fails or throws, a PPError is thrown instead of a number.
		/// </summary>
		public static int IncrementPPSQ(string TableName, string FieldName)
		{
			tpError udtError = new tpError();
			int lSeq = 0;

			int lErrorCode = PPUtilities.MB_IncrementPPSQ(TableName,ref lSeq, ref udtError);
			// A sequence of -99 counts as failure even when the error code is 0.
			if (lErrorCode!=0 || lSeq==-99)
			{
				// If recovery returns false, lErrorCode and lSeq still hold the first failure, so
				// the check below throws; an exception thrown by recovery propagates unchanged.
				if (RecoverPPSQRecord(TableName,FieldName))
				{
					lErrorCode = PPUtilities.MB_IncrementPPSQ(TableName,ref lSeq, ref udtError);
				}
				if (lErrorCode!=0 || lSeq==-99)
					throw new PPError("Unable to Increment PPSQ Record for table: " + TableName, 0, "TALVEREL.API.BusinessRulesLedger.UIData.Common", "IncrementPPSQ", "");
				return lSeq;
			}
			return lSeq;
		}
		/// <summary>
		/// Rebuilds the PPSQ row for TableName and returns true once it is written, but only for
		/// ARLGGR and ARBAHD; any other table returns false with nothing changed. An existing row
		/// is updated under an edit lock, and a missing one is inserted without locking.
		/// </summary>
		public static bool RecoverPPSQRecord(string TableName, string FieldName)
		{
			tvbPerror udtError = new tvbPerror();
			int tableWAM = 0;
			int lockCalls = 0;
			DATAPASSAGELib.PPSQ odt = null;
			ADODB.Recordset odtRS;
			ADODB.Recordset odtRSPut;
			Object Instance;
			Type type;
			ADODB.Recordset odtResult;
			object[] Arguments;
			bool recordExists=false;
			int response = 1;
			int nextSeqNumber = 0;
			
			try
			{
				switch (TableName) 
				{
					case "ARLGGR":	tableWAM=(int)Locks.fACTV_PPSQ_ARLGGR; break;
					case "ARBAHD":  tableWAM=(int)Locks.fACTV_PPSQ_ARBAHD; break;
					default:		return false;
				}

				odt = new DATAPASSAGELib.PPSQClass();
				odtRS = odt.CreateEmptyRecordSet(1);
				odtRS=odt.GetRecordsByKey1(TableName.ToUpper(),1,1,ref odtRS);
				// The row counts as existing only when exactly one record comes back and its
				// Seq_Name matches TableName, ignoring case.
				if (odtRS.RecordCount==1)
					recordExists = odtRS.Fields["Seq_Name"].Value.ToString().ToUpper() == TableName.ToUpper();
				
				if (recordExists)
				{
					response = TALVEREL.Unmanaged.Prototypes.UwareDLL.MB_Lock(tableWAM,"",0,0,(int)LockMode.fMODE_EDIT,ref udtError);
					// Only a result of 1 is retried; any other result ends the wait and the update
					// goes ahead.
					if (response==1) 
						do 
						{
							if (lockCalls > MaxLockCalls) 
								throw new PPError("Unable to lock PPSQ Record for table: " + TableName, 0, "TALVEREL.API.BusinessRulesLedger.UIData.Common", "RecoverPPSQRecord", "");
							Thread.Sleep(LockWaitingTime);
							response = TALVEREL.Unmanaged.Prototypes.UwareDLL.MB_Lock(tableWAM,"",0,0,(int)LockMode.fMODE_EDIT,ref udtError);
							lockCalls++;
						} while (response==1);
				}
				
				type = GetTypeFromProgID("Datapassage."+TableName);
				Instance = Activator.CreateInstance(type);
				Arguments = new object[]{true};
				odtResult = (ADODB.Recordset)type.InvokeMember("CreateEmptyRecordSet",BindingFlags.InvokeMethod,null,Instance,Arguments);
				
				odtResult.AddNew(new object[]{FieldName},new object[]{Int32.MaxValue});
				
				Arguments = new object[]{1, nextSeqNumber, odtResult};
				odtResult = (ADODB.Recordset)type.InvokeMember("GetRecord",BindingFlags.InvokeMethod,null,Instance,Arguments);
				// GetRecord's status comes back in Arguments[1], where InvokeMember places by-ref
				// results. Only status 2 takes FieldName from the returned record; any other
				// status resets the sequence to 0.
				nextSeqNumber = (int)Arguments[1];
				
				if (nextSeqNumber==2) 
					nextSeqNumber = Int32.Parse(odtResult.Fields[FieldName].Value.ToString());
				else
					nextSeqNumber = 0;

				// An existing row is overwritten in place while the lock is held; otherwise a new
				// row carrying TableName is inserted.
				if (recordExists)
				{
					odtRS.Fields["Seq_Value"].Value = nextSeqNumber;
					odt.UpdateRecords(1,ref nextSeqNumber,ref odtRS);
					return true;
				}

				odtRSPut = odt.CreateEmptyRecordSet(1);
				odtRSPut.AddNew(new object[]{"Seq_Value","Seq_Name"},new object[]{nextSeqNumber,TableName});
				odt.PutRecords(ref odtRSPut);
				
				return true;
			}
			finally
			{
				// Unlock runs only on the update path, which is the only path that took the lock,
				// whether recovery returns or throws.
				if (recordExists && response != 1)
					TALVEREL.Unmanaged.Prototypes.UwareDLL.MB_Unlock(tableWAM,"",0,0,0,ref udtError);

				// odt is still null when the switch returns false, so nothing is released on that
				// path.
				if (odt != null && System.Runtime.InteropServices.Marshal.IsComObject(odt)) 
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(odt);
					odt = null;
				}
			}
		}
		/// <summary>
		/// The loaded class whose ProgId attribute is ProgID; else the registered COM class, as
		/// Type.GetTypeFromProgID finds it (which Mono does not implement).
		/// </summary>
		public static Type GetTypeFromProgID(string ProgID)
		{
			// Loaded assemblies are searched before the registry. A ReflectionTypeLoadException
			// still yields the types that did load, with nulls for the rest, hence the null check.
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = assembly.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type type in types)
					if (type != null && type.IsClass && Attribute.GetCustomAttribute(type, typeof(System.Runtime.InteropServices.ProgIdAttribute)) is System.Runtime.InteropServices.ProgIdAttribute progId && progId.Value == ProgID)
						return type;
			}
			// Passing true makes this throw, rather than return null, when no class is registered
			// under ProgID.
			return Type.GetTypeFromProgID(ProgID, true);
		}
		public static string BoolToString(bool Boolean)
		{
			if (Boolean)
				return "Y";
			else
				return "N";
		}
		/// <summary>
		/// The comparison is exact, so "y", "Yes" and null all give false.
		/// </summary>
		public static bool StringToBool(string Boolean)
		{
			return Boolean=="Y";
		}
		/// <summary>
		/// Walks to the innermost exception so the PPError carries the root message and that
		/// exception's stack trace.
		/// </summary>
		public static PPError ExcepToPPError(System.Exception excep)
		{
			System.Exception excepWW = excep;
			while (excepWW.InnerException != null) excepWW = excepWW.InnerException;

			return new PPError(excepWW.Message, 0, "", excepWW.StackTrace, "", "", 0, 1);
		}


		#endregion Public Methods

	}
}
