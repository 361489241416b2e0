/*
 * Static helpers that carry account charges between the native ledger routines, the keyed record
 * tables read through DataRowset, and the PayAdj table of a LedgerItems batch used for payment and
 * adjustment entry. Charges come in through GetChargesForPayAdj or RefreshChargeData, and both
 * fill rows with CopyLedgerChargeToLedgerItemsRow. CalculateRow, ApplyAutopost and
 * ApplyPaymentSlide then fill in amounts and adjustment slots on those rows. PostPayments,
 * PostAdjustments and UpdateCharges walk the whole PayAdj table of a batch, hand new or changed
 * records to the native posting and save routines, and advance a caller's progress bar as they
 * visit rows. No static state is kept; data flows only through the rows and rowsets passed in, and
 * most native failures surface as PPError exceptions built from the returned error structure.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Collections;

using TALVEREL.CommonProcs;
using TALVEREL.Unmanaged.Structures;
using TALVEREL.Unmanaged.Prototypes;
using TALVEREL.API.Exception;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	/// <summary>
	/// All members are static. ReleaseLocks unlocks the same six lock type and mode pairs that
	/// LockAccount requests, given the same account, patient and guarantor IDs.
	/// </summary>
	public class LedgerAPI
	{
		/// <summary>
		/// Maps the native account check onto three outcomes. Status 0 returns true. Status 3 shows
		/// the native error text in a warning box and returns false. Any other status throws
		/// PPError with the native message, flag and call, so only that case reaches the caller as
		/// an exception.
		/// </summary>
		public static bool IsValidAccount(int PTID, string AcctID)
		{
			tvbPerror perror = new tvbPerror();
			// The initial 3 is overwritten by the native call before it is tested, so it has no
			// effect on the outcome.
			int retVal = 3;

			retVal = PPApplogic.MB_IsValidAccount(PTID, AcctID, ref perror);

			if(retVal == 0) //Valid
			{
				return true;
			}
			else if(retVal == 3) //Data Error
			{
				MessageBox.Show(perror.message, "Data Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return false;
			}
			else
			{
				throw new TALVEREL.API.Exception.PPError(perror.message, perror.flag, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
					"IsValidAccount", perror.call.ToString());
			}
		}

		
		//Get Charges
		public static LedgerItems GetChargesForPayAdj(int Uid_Batch_Header, string Acct_ID, int ClaimID, int OPID)
		{
			// Reads the account's charges with a nonzero balance in one native call and turns each
			// into a PayAdj row tied to the batch header. When a claim ID is given, it then keeps
			// only the charges linked to that claim in ARCLLK. In that case the returned
			// LedgerItems also carries the copied ARCLLK table and the N_Chrg relation; with
			// ClaimID 0 it holds just the PayAdj rows.
			LedgerItems ArrayOfCharges = new LedgerItems();
			DataRowset ARCLLK = new DataRowset("ARCLLK");
			tvbLedgerListConstraint ListConstraint = new tvbLedgerListConstraint();
			// The array is sized to match MaxNumRecords (500). After the call, only the first
			// NumReturnedChrgs elements are read back.
			tvbLedgerCharge[] Charge = new tvbLedgerCharge[500];
			tvbPerror pError = new tvbPerror();
			int x;

			// Trailing spaces are appended and the whole padded string is copied into the
			// fixed-width Acct_ID field, so the account ID reaches the native read blank-filled
			// rather than ending at its last character.
			string PaddedID = Acct_ID + "           ";

			try
			{
				// Only one read is issued, so these start flags and the 500-record cap fix what
				// this call can return. NumReturnedChrgs, set by the call, bounds the conversion
				// loop below.
				ListConstraint.FirstTimeChrg = 1;
				ListConstraint.FirstTimePay = 1;
				ListConstraint.FirstTimeNote = 1;
				ListConstraint.Direction = 'N';
				ListConstraint.MaxNumRecords = 500;
				ListConstraint.MoreChrgRecord = 1;
				ListConstraint.MorePayRecord = 1;
				ListConstraint.MoreNoteRecord = 1;
				ListConstraint.NoTrackOnly = 1;
				ListConstraint.ChrgBalFlag = 1; //Only Charges that have balances (ChrgBal != 0.0)

				Charge[0].Acct_ID = PaddedID.ToCharArray(0, PaddedID.Length);
				// Only element 0 carries input, the account and the operator. The native routine
				// writes its results back over the array passed by reference.
				Charge[0].OPID = OPID; //For ClaimView only charges for the Operator opening the claim will be posted

				x = MBLedger.MB_Read_Charge_For_PayAdj_Posting(ref ListConstraint, ref Charge, ref pError);

				// Rows are built only after a zero status. Any other status throws before a single
				// row is added, so no partial result is returned.
				if(x == 0)
				{
					for(int i=0;i<ListConstraint.NumReturnedChrgs;i++)
					{
						LedgerChargeToLedgerItems(Charge[i], ArrayOfCharges, Uid_Batch_Header); //Add Record to the LedgerItems object
					}
				}
				else
				{
					throw new PPError(pError.message, pError.flag, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
						"GetChargesForPayAdj", pError.call.ToString());
				}
				// Claim filtering reads every ARCLLK link for the account and claim, starting at
				// the lowest third key part (int.MinValue) with no practical record limit. It
				// copies the links into the result so that a relation can join
				// PayAdj.ReferenceNumber to ARCLLK.N_Chrg. The relation is created without
				// constraints (last argument false), so PayAdj rows with no matching link raise no
				// error; they show up by their empty child list.
				if(ClaimID != 0)
				{
					object[] keys = {Acct_ID, ClaimID, int.MinValue}; 
					ARCLLK.GetRecordsByKey(1, keys, int.MaxValue, ReadDirection.Forward);
					
					ArrayOfCharges.Tables.Add(ARCLLK.Tables["ARCLLK"].Copy());
					
					// Create Relationship to remove charges
					ArrayOfCharges.Relations.Add("N_Chrg", ArrayOfCharges.Tables["PayAdj"].Columns["ReferenceNumber"], ArrayOfCharges.Tables["ARCLLK"].Columns["N_Chrg"], false);

					// Remove ALL NON CLAIM charges from the batch.
					for (int m = 0; m < ArrayOfCharges.Tables["PayAdj"].Rows.Count; m++)
					{
						// Rows added through AddPayAdjRow are still in the Added state, so Delete
						// removes them from the collection at once. m is stepped back so that the
						// row sliding into index m is tested next. Example: with rows A, B, C and
						// B unlinked, deleting B at m=1 moves C to index 1, and the decrement
						// makes the loop check it.
						DataRow objRow = ArrayOfCharges.Tables["PayAdj"].Rows[m];
						
						// Check for at least one child row.
						if (objRow.GetChildRows("N_Chrg").Length == 0)
						{
							objRow.Delete();
							m -= 1;
						}
					}
				}
			}
			finally
			{
				// ARCLLK is disposed on every exit, including the PPError paths. The result keeps
				// its own table, made with Copy above.
				if ( null != ARCLLK )
				{
					((IDisposable) (ARCLLK)).Dispose();
					ARCLLK = null;
				}
			}

			return ArrayOfCharges;
		}


		/// <summary>
		/// Builds a complete PayAdj row, payment-entry fields included, because the copy is not
		/// restricted to charge fields. It stamps the row with the batch header UID before adding
		/// it; the copy itself does not set Uid_Batch_Header.
		/// </summary>
		public static void LedgerChargeToLedgerItems(tvbLedgerCharge LedgerCharge, LedgerItems objLedgerItems, int Uid_Batch_Header)
		{
			LedgerItems.PayAdjRow objLedgerItemsRow;

			objLedgerItemsRow = objLedgerItems.PayAdj.NewPayAdjRow();

			CopyLedgerChargeToLedgerItemsRow(LedgerCharge, objLedgerItemsRow, false);

			objLedgerItemsRow.Uid_Batch_Header = Uid_Batch_Header;
			
			objLedgerItems.PayAdj.AddPayAdjRow(objLedgerItemsRow);
		}


		/// <summary>
		/// Rereads one charge by account and charge number and overwrites the charge-side fields of
		/// an existing row. The row must belong to a DataRowset, because the cast of its DataSet
		/// throws InvalidCastException otherwise. A row with no account ID or with reference number
		/// 0 is rejected with PPError before any native call.
		/// </summary>
		public static void RefreshChargeData(LedgerItems.PayAdjRow objLedgerItemsRow)
		{
			tvbLedgerCharge[] charge = new tvbLedgerCharge[1];
			tvbPerror perror = new tvbPerror();
			// Blank padding is appended after the account ID below, so the fixed-width Acct_ID
			// field is space-filled.
			string strAcctID = "           ";
			int retVal = -1;
			DataRowset dsLedgerItems;
			DataRowsetModes mode;

			dsLedgerItems = (DataRowset)objLedgerItemsRow.Table.DataSet;

			if(objLedgerItemsRow.IsAccountIDNull() || objLedgerItemsRow.AccountID.Length == 0
				|| objLedgerItemsRow.IsReferenceNumberNull() || objLedgerItemsRow.ReferenceNumber == 0)
			{
				throw new PPError("Key fields not populated.", 0, "TALVEREL.API.BusinessRulesLedger.UIData",
					"RefreshChargeData", "");
			}

			strAcctID = objLedgerItemsRow.AccountID + strAcctID;
			charge[0].Acct_ID = strAcctID.ToCharArray(0, strAcctID.Length);
			charge[0].N_Chrg = objLedgerItemsRow.ReferenceNumber;

			// The account and N_Chrg set just above are the only fields filled in before this
			// single-record read. On status 0, charge[0] holds the record that is copied into the
			// row.
			retVal = MBLedger.MB_Single_Read_Ledger_Charge_Record(0, ref charge, ref perror);

			if (retVal == 0) // Successful
			{
				// Dont broadcast changes.
				mode = dsLedgerItems.Mode;
				// Broadcasting is turned off while the row is overwritten, and the previous mode
				// is restored afterwards, even if the copy throws.
				dsLedgerItems.Mode = DataRowsetModes.Suppress;

				try
				{
					// Passing true skips bank, check, card, payer (From), payment code and note,
					// so a refresh keeps what the user entered for the payment being built.
					CopyLedgerChargeToLedgerItemsRow(charge[0], objLedgerItemsRow, true);
				}
				finally
				{
					// Restore broadcast changes.
					dsLedgerItems.Mode = mode;
				}
			}
			else
			{
				throw new PPError(perror.message, perror.flag, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
					"RefreshChargeData", perror.call.ToString());
			}
		}


		/// <summary>
		/// Converts the fixed-width char fields of the native charge into trimmed strings, and
		/// single-character flags into one-character strings. Columns with no source are reset to
		/// empty on every call, refreshes included: the three adjustment slots and codes, Applied,
		/// ARAmount and PayAdjAmount. Any amounts a user already typed there are therefore cleared.
		/// </summary>
		public static void CopyLedgerChargeToLedgerItemsRow(tvbLedgerCharge LedgerCharge, LedgerItems.PayAdjRow objLedgerItemsRow, bool bOnlyChrgFields)
		{
			if(!bOnlyChrgFields)
			{
				objLedgerItemsRow.BankNumber = "";
				objLedgerItemsRow.By = "";
				objLedgerItemsRow.CheckNumber = "";
				objLedgerItemsRow.CreditCardExpire = "";
				objLedgerItemsRow.CreditCardNumber = "";
				objLedgerItemsRow.From = new string(LedgerCharge.Chrg_Type, 1);
				objLedgerItemsRow.PaymentCode = "";
				objLedgerItemsRow.Note = "";				
			}
			// Common.TrimChars decides what is stripped from both ends of each char-array field
			// below. The source arrays are fixed width, so without the trim their padding would
			// end up in the row.
			objLedgerItemsRow.AccountID = new string(LedgerCharge.Acct_ID).Trim(Common.TrimChars);
			objLedgerItemsRow.GuarantorID = LedgerCharge.GTID;
			objLedgerItemsRow.PatientID = LedgerCharge.PTID;
									
			objLedgerItemsRow.Adjustment1 = "";
			objLedgerItemsRow.AdjustCode1 = "";
			objLedgerItemsRow.Adjustment2 = "";
			objLedgerItemsRow.AdjustCode2 = "";
			objLedgerItemsRow.Adjustment3 = "";
			objLedgerItemsRow.AdjustCode3 = "";
			objLedgerItemsRow.ProcedureCode = new string(LedgerCharge.Proc_Code).Trim(Common.TrimChars);
			// Descriptions are looked up only for real procedures. Charge type 'U', or a procedure
			// code equal to "Prev.Bal" in any letter case (the third Compare argument ignores
			// case), keeps the stored description as is. For other charges, GetProcDescription
			// uses a non-blank stored description and otherwise asks the native lookup.
			if(LedgerCharge.Chrg_Type != 'U' && string.Compare(objLedgerItemsRow.ProcedureCode, "Prev.Bal", true) != 0)
				objLedgerItemsRow.ProcedureDesc = GetProcDescription(objLedgerItemsRow.ProcedureCode, 
					new string(LedgerCharge.Proc_Desc).Trim(Common.TrimChars));
			else //Previouse Balance Pseudo charge
				objLedgerItemsRow.ProcedureDesc = new string(LedgerCharge.Proc_Desc).Trim(Common.TrimChars);
			objLedgerItemsRow.AcctPlanName1 = new string(LedgerCharge.Acct_Plan1).Trim(Common.TrimChars);
			objLedgerItemsRow.AcctPlanName2 = new string(LedgerCharge.Acct_Plan2).Trim(Common.TrimChars);
			objLedgerItemsRow.AcctPlanName3 = new string(LedgerCharge.Acct_Plan3).Trim(Common.TrimChars);
			objLedgerItemsRow.AcctPlanName4 = new string(LedgerCharge.Acct_Plan4).Trim(Common.TrimChars);
			objLedgerItemsRow.Amount = new string(LedgerCharge.Amount).Trim(Common.TrimChars);
			objLedgerItemsRow.Applied = "";
			objLedgerItemsRow.ARAmount = "";
			objLedgerItemsRow.ARType = new string(LedgerCharge.AR_Type, 1);
			objLedgerItemsRow.Balance = new string(LedgerCharge.Activity_Bal).Trim(Common.TrimChars);  
			objLedgerItemsRow.BeginNewClaim = "";
			objLedgerItemsRow.Case = new string(LedgerCharge.Case_ID).Trim(Common.TrimChars);  
			objLedgerItemsRow.ChargeAmount = new string(LedgerCharge.Chrg_Amt).Trim(Common.TrimChars);  
			objLedgerItemsRow.ChargeBal = new string(LedgerCharge.Chrg_Bal).Trim(Common.TrimChars);
			objLedgerItemsRow.ChargeBatch = new string(LedgerCharge.Batch_ID).Trim(Common.TrimChars);  
			objLedgerItemsRow.ChargeNote = new string(LedgerCharge.Chrg_Note).Trim(Common.TrimChars);  
			objLedgerItemsRow.ChargePaid = new string(LedgerCharge.Chrg_Paid).Trim(Common.TrimChars);  
			objLedgerItemsRow.COB = new string(LedgerCharge.Chrg_COB, 1);  
			objLedgerItemsRow.ControlNumber = LedgerCharge.N_Encounter;  
			objLedgerItemsRow.CrossOver = new string(LedgerCharge.Cross_Over, 1);  
			objLedgerItemsRow.DateInsBilled = new string(LedgerCharge.D_Ins_Billed).Trim(Common.TrimChars);  
			objLedgerItemsRow.DatePatBilled = new string(LedgerCharge.D_Pat_Billed).Trim(Common.TrimChars);
			// The aging start arrives as a number and is rendered through TALVERELDateTime as a
			// short date string. UpdateCharges later parses this same column back with
			// DateTime.Parse, so the text written here has to stay parseable.
			objLedgerItemsRow.DateStartAging = new TALVERELDateTime(LedgerCharge.D_Start_PatAging).ToShortDateString();
			objLedgerItemsRow.Diagnosis1 = new string(LedgerCharge.Dx_Code1).Trim(Common.TrimChars);  
			// Each diagnosis description uses the stored text when there is one and otherwise the
			// native lookup. An empty code yields an empty description, and so does a failed
			// lookup, instead of an error.
			objLedgerItemsRow.DiagDesc1 = GetDiagDescription(objLedgerItemsRow.Diagnosis1.ToString(), 
				new string(LedgerCharge.Dx1_Desc).Trim(Common.TrimChars)); 
			objLedgerItemsRow.Diagnosis2 = new string(LedgerCharge.Dx_Code2).Trim(Common.TrimChars);  
			objLedgerItemsRow.DiagDesc2 = GetDiagDescription(objLedgerItemsRow.Diagnosis2.ToString(), 
				new string(LedgerCharge.Dx2_Desc).Trim(Common.TrimChars));
			objLedgerItemsRow.Diagnosis3 = new string(LedgerCharge.Dx_Code3).Trim(Common.TrimChars);  
			objLedgerItemsRow.DiagDesc3 = GetDiagDescription(objLedgerItemsRow.Diagnosis3.ToString(), 
				new string(LedgerCharge.Dx3_Desc).Trim(Common.TrimChars));
			objLedgerItemsRow.Diagnosis4 = new string(LedgerCharge.Dx_Code4).Trim(Common.TrimChars);  
			objLedgerItemsRow.DiagDesc4 = GetDiagDescription(objLedgerItemsRow.Diagnosis4.ToString(), 
				new string(LedgerCharge.Dx4_Desc).Trim(Common.TrimChars));  
			objLedgerItemsRow.Emg = new string(LedgerCharge.Chrg_EMG, 1);  
			objLedgerItemsRow.EPSDT = new string(LedgerCharge.Chrg_EPSDT, 1);  
			objLedgerItemsRow.Facility = "";
			objLedgerItemsRow.Flag = new string(LedgerCharge.Chrg_User_Flag).Trim(Common.TrimChars);  
			objLedgerItemsRow.FromDate = new string(LedgerCharge.D_ServiceFrom).Trim(Common.TrimChars);  
			objLedgerItemsRow.FromPostDate = new string(LedgerCharge.D_ServiceFrom).Trim(Common.TrimChars);  
			objLedgerItemsRow.FullAmount = new string(LedgerCharge.Chrg_Amt).Trim(Common.TrimChars);  
			objLedgerItemsRow.GuarantorNum = "";  
			objLedgerItemsRow.InsBilled1 = new string(LedgerCharge.Chrg_Ins_Bill1, 1);  
			objLedgerItemsRow.InsBilled2 = new string(LedgerCharge.Chrg_Ins_Bill2, 1);  
			objLedgerItemsRow.InsBilled3 = new string(LedgerCharge.Chrg_Ins_Bill3, 1);  
			objLedgerItemsRow.InsBilled4 = new string(LedgerCharge.Chrg_Ins_Bill4, 1);  
			objLedgerItemsRow.InsId1 = new string(LedgerCharge.Ins_ID1).Trim(Common.TrimChars);  
			objLedgerItemsRow.InsId2 = new string(LedgerCharge.Ins_ID2).Trim(Common.TrimChars);  
			objLedgerItemsRow.InsId3 = new string(LedgerCharge.Ins_ID3).Trim(Common.TrimChars);  
			objLedgerItemsRow.InsId4 = new string(LedgerCharge.Ins_ID4).Trim(Common.TrimChars);  
			objLedgerItemsRow.InsAdj = new string(LedgerCharge.Ins_Adj).Trim(Common.TrimChars);  
			objLedgerItemsRow.InsPaid = new string(LedgerCharge.Ins_Paid).Trim(Common.TrimChars);  
			objLedgerItemsRow.PatAdj = new string(LedgerCharge.Pat_Adj).Trim(Common.TrimChars);  
			objLedgerItemsRow.PatPaid = new string(LedgerCharge.Pat_Paid).Trim(Common.TrimChars);  
			objLedgerItemsRow.InsurancePortion = new string(LedgerCharge.Ins_Paid).Trim(Common.TrimChars);  
			objLedgerItemsRow.LedgerCode = "";  
			objLedgerItemsRow.Modifier1 = new string(LedgerCharge.Modifier1).Trim(Common.TrimChars);  
			objLedgerItemsRow.Modifier2 = new string(LedgerCharge.Modifier2).Trim(Common.TrimChars);  
			objLedgerItemsRow.Modifier3 = new string(LedgerCharge.Modifier3).Trim(Common.TrimChars);  
			objLedgerItemsRow.Modifier4 = new string(LedgerCharge.Modifier4).Trim(Common.TrimChars);  
			objLedgerItemsRow.Operator = LedgerCharge.OPID;  
			objLedgerItemsRow.P1234 = new string(LedgerCharge.P1234).Trim(Common.TrimChars);  
			objLedgerItemsRow.PatientName = new string(LedgerCharge.PatPayment).Trim(Common.TrimChars);  
			objLedgerItemsRow.PatientPayment = new string(LedgerCharge.PatPayment).Trim(Common.TrimChars);  
			objLedgerItemsRow.PatientPortion = new string(LedgerCharge.Pat_Portion).Trim(Common.TrimChars);  
			string tmpPatBal = new string(LedgerCharge.Pat_Portion_Bal).Trim(Common.TrimChars);  
			// PatientPortionBal is kept only when the balance is a positive number and
			// PatientPortion is numeric. A non-numeric PatientPortion empties the balance whatever
			// the balance field holds.
			if(StringContents.IsPositiveNumber(tmpPatBal) &&  StringContents.IsNumeric(objLedgerItemsRow.PatientPortion))
				objLedgerItemsRow.PatientPortionBal = tmpPatBal;
			else objLedgerItemsRow.PatientPortionBal = "";  
			objLedgerItemsRow.PatientStatement = new string(LedgerCharge.Chrg_Statement, 1);  
			objLedgerItemsRow.PayAdjAmount = "";  
			objLedgerItemsRow.PlaceOfService = new string(LedgerCharge.Place_Of_Service).Trim(Common.TrimChars);  
			objLedgerItemsRow.PostDate = new string(LedgerCharge.D_Posting).Trim(Common.TrimChars);  
			objLedgerItemsRow.Practice = new string(LedgerCharge.Practice).Trim(Common.TrimChars);  
			objLedgerItemsRow.ProcIns = new string(LedgerCharge.ProcIns).Trim(Common.TrimChars);  
			objLedgerItemsRow.ProcPay = new string(LedgerCharge.ProcPayment).Trim(Common.TrimChars);  
			objLedgerItemsRow.Provider = new string(LedgerCharge.Chrg_PVID).Trim(Common.TrimChars);  
			objLedgerItemsRow.ProvSpecialty = new string(LedgerCharge.Prov_Specialty).Trim(Common.TrimChars);  
			objLedgerItemsRow.PrintInsNote = new string(LedgerCharge.Print_Ins, 1);  
			objLedgerItemsRow.PrintStmtNote = new string(LedgerCharge.Print_State, 1);
			// ReferenceNumber and ReferenceNumber_Seq hold the charge number and sequence.
			// Together with AccountID, they are the lookup keys that RefreshChargeData,
			// UpdateCharges and ApplyPaymentSlide use later.
			objLedgerItemsRow.ReferenceNumber = LedgerCharge.N_Chrg;  
			objLedgerItemsRow.ReferenceNumber_Seq = LedgerCharge.N_Chrg_Seq; 
			objLedgerItemsRow.ReferringSource = "";  
			objLedgerItemsRow.RelPlan1 = new string(LedgerCharge.Rel_Plan1, 1);  
			objLedgerItemsRow.RelPlan2 = new string(LedgerCharge.Rel_Plan2, 1);  
			objLedgerItemsRow.RelPlan3 = new string(LedgerCharge.Rel_Plan3, 1);  
			objLedgerItemsRow.RelPlan4 = new string(LedgerCharge.Rel_Plan4, 1);  
			// Remainder is computed from the row as it stands here, after the amount and balance
			// columns above have been set. It is stored as the text of the returned value.
			objLedgerItemsRow.Remainder = PaymentValidator.CalculateChargeBalance(
				objLedgerItemsRow).ToString();  
			objLedgerItemsRow.ServiceDate = new string(LedgerCharge.D_ServiceFrom).Trim(Common.TrimChars);  
			objLedgerItemsRow.ToDate = new string(LedgerCharge.D_ServiceTo).Trim(Common.TrimChars);  
			objLedgerItemsRow.TrackAmount = new string(LedgerCharge.Chrg_Bal).Trim(Common.TrimChars);  
			objLedgerItemsRow.TrackFlag = "";  
			objLedgerItemsRow.Units = LedgerCharge.Chrg_Units;
		}


		/// <summary>
		/// Returns "" for a blank code without any lookup, and the trimmed stored description when
		/// one is supplied. Otherwise it fills a 60-space buffer through the native lookup, sending
		/// the code right-padded to 10 characters; for example "ABC" is sent as "ABC" plus seven
		/// spaces. A native status of 1 throws PPError. Any other status returns the buffer
		/// trimmed, which is "" if the call left the blanks in place.
		/// </summary>
		public static string GetProcDescription(string ProcCode, string ProcDesc)
		{
			tvbPerror pError = new tvbPerror();
			int x;
			string s1 = new string(' ', 60);
			string Com = ProcCode.PadRight(10);

			if(ProcCode.Trim().Length == 0)
				return "";

			if(ProcDesc.Trim().Length == 0)
			{
				x = PPApplogic.MB_Get_ProcCodeDesc(Com, ref s1, ref pError);
				if(x == 1)
				{
					throw new PPError(pError.message, pError.flag, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
						"GetProcDescription", pError.call.ToString());
				}
			}
			else
				s1 = ProcDesc;

			return s1.Trim();		
		}


		/// <summary>
		/// Works like GetProcDescription, except that a native status of 1 is not an error here.
		/// The description simply becomes "", so a charge still loads when its diagnosis code has
		/// no description.
		/// </summary>
		public static string GetDiagDescription(string DiagCode, string DiagDesc)
		{
			tvbPerror pError = new tvbPerror();
			int x;
			string s1 = new string(' ', 60);
			string Com = DiagCode.PadRight(10);

			if(DiagCode.Trim().Length == 0)
				return "";

			if(DiagDesc.Trim().Length == 0)
			{
				x = PPApplogic.MB_Get_DiagCodeDesc(Com, ref s1, ref pError);
				if(x == 1)
					s1 = "";
			}
			else
				s1 = DiagDesc;

			return s1.Trim();
		}


		/// <summary>
		/// Looks up the upper-cased ID in MRAT with a one-record read on key 1. It accepts the ID
		/// only when the stored Acct_ID, upper-cased, equals the input. On success the ref argument
		/// is replaced by the stored ID in upper case, so "ab12" comes back as "AB12". An empty ID
		/// returns false without opening the rowset, and a mismatch also leaves AcctID unchanged.
		/// </summary>
		public static bool ValidateAcctID(ref string AcctID)
		{
			bool bValidAcct = false;
			string acctid = AcctID.ToUpper();
			DataRowset dsAcct = null;

			try
			{
				if(AcctID.Length > 0)
				{
					dsAcct = new DataRowset("MRAT");
					object[] keys = { acctid };
					dsAcct.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
					
					if(dsAcct.Count > 0)
					{
						dsAcct.MoveFirst();
						string accountID = dsAcct["Acct_ID"].ToString().ToUpper();

						if (accountID == acctid)
						{
							bValidAcct = true;
							AcctID = accountID;
						}
					}
				}
			}
			finally
			{
				if ( null != dsAcct )
				{
					((IDisposable) (dsAcct)).Dispose();
					dsAcct = null;
				}
			}

			return bValidAcct;
		}


		/// <summary>
		/// Splits an entry that may combine an account ID and a claim ID. With the delimiter
		/// present, the text after its last occurrence is the claim (decimal when numeric,
		/// otherwise Base36) and the text before it is the account; "AB12-42" with "-" gives
		/// account "AB12" and claim 42. Without the delimiter, a known account gets claim 0. An
		/// unknown string longer than six characters has its last six characters read as a Base36
		/// claim, and anything shorter is taken as the account with claim 0.
		/// </summary>
		public static void ParseAcctClaimID(string AcctClaimID, ref string AcctID, ref int ClaimID, string Delimiter)
		{
			int delimIndex;
			string claimID;
			
			claimID = "";

			try
			{
				// LastIndexOf allows the account part itself to contain the delimiter, since only
				// the final occurrence separates out the claim.
				delimIndex = AcctClaimID.LastIndexOf(Delimiter);

				if(delimIndex == -1)
				{
					// No Delimiter Found - Check for valid AcctID
					if(ValidateAcctID(ref AcctClaimID))
					{
						AcctID = AcctClaimID;
						ClaimID = 0; 
					}
					else if(AcctClaimID.Length > 6)
					{
						// Example: "ABCDEFG00001Z" (13 characters) gives the claim text "00001Z"
						// and the account "ABCDEFG".
						claimID = AcctClaimID.Substring(AcctClaimID.Length - 6);
						AcctID = AcctClaimID.Substring(0, AcctClaimID.Length - 6);
						ClaimID = (int)(new Base36(claimID));
					}
					else
					{
						AcctID = AcctClaimID;
						ClaimID = 0;
					}
				}
				else
				{
					claimID = AcctClaimID.Substring(delimIndex+1);
					AcctID = AcctClaimID.Substring(0,delimIndex);
					if(StringContents.IsNumeric(claimID))
						ClaimID = int.Parse(claimID);
					else
						ClaimID = (int)(new Base36(claimID));
				}
			}
			catch(InvalidBase36NumberException)
			{
				// An unreadable Base36 claim from either branch falls back to treating the whole
				// input as the account, with claim 0. AcctClaimID has not been changed on either
				// path that can reach this handler, so the caller gets back exactly what it
				// passed.
				AcctID = AcctClaimID;
				ClaimID = 0;
			}
		}


		/// <summary>
		/// Requests six locks on the account in a fixed order: charge edit, payment new, payment
		/// edit, adjustment new, adjustment edit, ledger notes edit. The first MB_Lock call that
		/// returns 1 ends the sequence: every pair requested before it is unlocked, and the method
		/// returns false. True comes back only when all six calls return something other than 1.
		/// pError is shared by all the calls, so it reflects only the last one made.
		/// </summary>
		public static bool LockAccount(string AcctID, int PTID, int GTID)
		{
			tvbPerror pError = new tvbPerror();
			bool rcode = false;
	
			// Each later step runs only while rcode is still false, so no further lock is
			// requested after a return of 1. The unlock list in each block grows by one, covering
			// exactly the pairs requested before that step.
			if(UwareDLL.MB_Lock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError) == 1) rcode = true;
			if(!rcode && UwareDLL.MB_Lock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError) == 1)
			{
				UwareDLL.MB_Unlock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				rcode = true;
			}
			if(!rcode && UwareDLL.MB_Lock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError) == 1)
			{
				UwareDLL.MB_Unlock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
				rcode = true;
			}
			if(!rcode && UwareDLL.MB_Lock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError) == 1)
			{
				UwareDLL.MB_Unlock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				rcode = true;
			}
			if(!rcode && UwareDLL.MB_Lock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError) == 1)
			{
				UwareDLL.MB_Unlock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
				rcode = true;
			}
			if(!rcode && UwareDLL.MB_Lock((int)Locks.fACTV_LEDGERNOTES, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError) == 1)
			{
				UwareDLL.MB_Unlock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
				UwareDLL.MB_Unlock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
				rcode = true;
			}
	
			// The result is the inverse of rcode, which records that some lock call returned 1.
			if(rcode)
				return false;
			else
				return true;
		}


		/// <summary>
		/// Unlocks the six pairs that LockAccount requests, in the same order. Each status is
		/// ignored, and pError is shared and never checked.
		/// </summary>
		public static void ReleaseLocks(string AcctID, int PTID, int GTID)
		{
			tvbPerror pError = new tvbPerror();

			UwareDLL.MB_Unlock((int)Locks.fACTV_CHARGE, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
			UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
			UwareDLL.MB_Unlock((int)Locks.fACTV_PAYMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
			UwareDLL.MB_Unlock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_NEW, ref pError);
			UwareDLL.MB_Unlock((int)Locks.fACTV_ADJUSTMENT, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
			UwareDLL.MB_Unlock((int)Locks.fACTV_LEDGERNOTES, AcctID, GTID, PTID, (int)LockMode.fMODE_EDIT, ref pError);
		}

		// This post the whole gourp of payments
		public static bool PostPayments(DataRowset BatchRowset, System.Windows.Forms.ProgressBar progressBar)
		{
			// Turns each PayAdj row with a numeric applied amount into one ARPYAJ payment record
			// (PayAdj_Type "P") and sends them all to the native posting routine in a single
			// recordset. A zero amount is skipped unless the ledger settings allow zero payments.
			// Returns true only when the scratch rowset holds records after the loop and the
			// native call did not return 1; otherwise nothing is posted and false is returned.
			object[] keys;
			string sUidGroup = "";
			bool bPayments = false;
			DataRowset dsARPYAJ = null;
			
			try
			{
				// The cast requires the batch rowset's PayAdj table to be the typed LedgerItems
				// table.
				LedgerItems.PayAdjDataTable PayAdjTable = (LedgerItems.PayAdjDataTable)BatchRowset.Tables["PayAdj"]; 

				dsARPYAJ = new DataRowset("ARPYAJ");
				dsARPYAJ.Mode = DataRowsetModes.Suppress;

				// Totals are computed over the whole table before the loop, so every record for
				// one account gets the same Full_Amt. For example, rows of 10.00 and 15.00 for one
				// account both post a Full_Amt of 25.
				Hashtable htblPerAcctTotal = CalcPerAcctPayment(PayAdjTable);

				// The zero-payment setting, the operator and the post date are read once from the
				// application object behind the batch rowset and reused for every record.
				bool bPaymentsZero = ((TALVERELData._LedgerSettings)((TALVERELData._IApplication)BatchRowset.AppObject).LedgerSettings).LedgerPaymentsZero;
				int iOperator = ((TALVERELData._Operator)((TALVERELData._IApplication)BatchRowset.AppObject).CurrentOperator).OperatorID;
				TALVERELDateTime talverelPostDate = (TALVERELDateTime)((TALVERELData._IApplication)BatchRowset.AppObject).CurrentPostDate;

				foreach(LedgerItems.PayAdjRow objPayAdjRow  in PayAdjTable.Rows)
				{
					// The bar advances once for every row, posted or not. Setting Value above
					// Maximum throws ArgumentOutOfRangeException, so the bar's range must allow
					// one step per PayAdj row.
					progressBar.Value += 1;
					if(!objPayAdjRow.IsPayAdjAmountNull() && StringContents.IsNumeric(objPayAdjRow.PayAdjAmount.ToString()))
					{
						double dblPayAdjAmount = Double.Parse(objPayAdjRow.PayAdjAmount.ToString());

						if(dblPayAdjAmount != 0.0 || bPaymentsZero)
						{
							// The batch group ID is fetched once, from the first posted row whose
							// header UID is not int.MinValue, and reused as Batch_ID for every
							// later record. If no such row comes up, Batch_ID stays empty. A
							// missing ARBAHD header throws after the lookup rowset is disposed.
							if(sUidGroup.Length == 0 && objPayAdjRow.Uid_Batch_Header != int.MinValue)
							{
								DataRowset dsARBAHD = new DataRowset("ARBAHD");

								keys = new object[] {objPayAdjRow.Uid_Batch_Header};
								dsARBAHD.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);

								if(dsARBAHD.Count != 1)
								{
									dsARBAHD.Dispose();
									throw new PPError("Unable to read ARBAHD record.", 1, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
										"PostPayments", "");
								}
							
								dsARBAHD.MoveFirst();

								sUidGroup = dsARBAHD["Uid_Group"].ToString();

								dsARBAHD.Dispose();
							}
							
							DataRow drNewARPYAJ = dsARPYAJ.Tables["ARPYAJ"].NewRow();
					
							// When we fill the ARPYAJ record from the AccountRow it resets the NumberOfCharges value on the 
							// Account Row. PPBATCH will set the value of numberofcharges on the AccountRow from a query on number
							// of payments and adjustments in the batch.
							DataRowset PayCodes = new DataRowset("ARPYCD");
							keys = new object[] {objPayAdjRow.PaymentCode};
							// Payment codes are looked up on key 2 by code. Exactly one match is
							// required, and its PayCode_UID is copied into AdjPayCode_UID.
							PayCodes.GetRecordsByKey(2, keys, 1, ReadDirection.Forward);
							if(PayCodes.Count != 1)
							{
								PayCodes.Dispose();
								throw new PPError("Unable to read ARPYCD record.", 1, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
									"PostPayments", "");
							}
							PayCodes.MoveFirst();			

							drNewARPYAJ["Acct_ID"] = objPayAdjRow.AccountID;
							drNewARPYAJ["D_Posting"] = talverelPostDate.ToTALVERELJulian();
							drNewARPYAJ["PayAdj_Type"] = "P";
							drNewARPYAJ["N_Pay"] = 0;
							drNewARPYAJ["N_Adj"] = 0;
							drNewARPYAJ["N_Chrg"] = objPayAdjRow.ReferenceNumber;
							drNewARPYAJ["Pay_Seq"] = 0;
							drNewARPYAJ["PTID"] = objPayAdjRow.PatientID;
							drNewARPYAJ["GTID"] = objPayAdjRow.GuarantorID;
							drNewARPYAJ["OPID"] = iOperator;
							drNewARPYAJ["D_Pat_Billed"] = 0;
							drNewARPYAJ["D_System"] = 0;
							drNewARPYAJ["D_Last_Changed"] = 0;
							drNewARPYAJ["Claim_ID"] = objPayAdjRow.ClaimID;
							drNewARPYAJ["TPL_RBA"] = 0;
							drNewARPYAJ["D_Received"] = talverelPostDate.ToTALVERELJulian();
							drNewARPYAJ["AdjPayCode_UID"] = PayCodes["PayCode_UID"].ToString();
							drNewARPYAJ["MRFE__File_Seq"] = 0;
							drNewARPYAJ["Pay_Order"] = 0;
							drNewARPYAJ["Chrg_Order"] = 0;
							drNewARPYAJ["Case_ID"] = "";
							drNewARPYAJ["Batch_ID"] = sUidGroup;
							drNewARPYAJ["PVID"] = objPayAdjRow.Provider; // Dr. (or who is in posting...)
							drNewARPYAJ["Practice_ID"] = objPayAdjRow.Practice;
							drNewARPYAJ["Dept_ID"] = ""; // ARPYAJ records can't have departments or provider fields.
							
							PayCodes.Dispose();
							
							// Only the literal "PATIENT" counts as a patient payment. Any other
							// From value is treated as the plan name and goes into Acct_Plan, with
							// FromCarrier as the carrier.
							if(objPayAdjRow.From == "PATIENT")
							{
								drNewARPYAJ["Pay_From"] = "P"; 
								drNewARPYAJ["Acct_Plan"] = "";
								drNewARPYAJ["Carrier_ID"] = ""; 
							}
							else
							{
								drNewARPYAJ["Pay_From"] = "I";
								drNewARPYAJ["Acct_Plan"] = objPayAdjRow.From; // the payment source.
								drNewARPYAJ["Carrier_ID"] = objPayAdjRow.FromCarrier;
							}

							drNewARPYAJ["PayAdj_Code"] = objPayAdjRow.PaymentCode;
							drNewARPYAJ["PayAdj_Statement"] = "U";
							drNewARPYAJ["PayAdj_Desc_Over"] = "";
							drNewARPYAJ["PayAdj_Note"] = objPayAdjRow.Note;
							drNewARPYAJ["Pat_Portion_Adj"] = "";
						
							// The payment method text maps to Pay_Type. "Check" gives C with bank
							// and check numbers, "Credit Card" gives P with card number and
							// expiry, and any other value, empty included, gives M with every
							// instrument field blank.
							if(objPayAdjRow.By == "Check")
							{
								drNewARPYAJ["Bank_Number"] = objPayAdjRow.BankNumber;
								drNewARPYAJ["Check_Number"] = objPayAdjRow.CheckNumber;
								drNewARPYAJ["Credit_Card"] = "";
								drNewARPYAJ["Credit_Card_Exp"] = "";
								drNewARPYAJ["Pay_Type"] = "C";
							}
							else if(objPayAdjRow.By == "Credit Card")
							{
								drNewARPYAJ["Bank_Number"] = "";
								drNewARPYAJ["Check_Number"] = "";
								drNewARPYAJ["Credit_Card"] = objPayAdjRow.CreditCardNumber;
								drNewARPYAJ["Credit_Card_Exp"] = objPayAdjRow.CreditCardExpire;
								drNewARPYAJ["Pay_Type"] = "P";
							}
							else
							{
								drNewARPYAJ["Bank_Number"] = "";
								drNewARPYAJ["Check_Number"] = "";
								drNewARPYAJ["Credit_Card"] = "";
								drNewARPYAJ["Credit_Card_Exp"] = "";
								drNewARPYAJ["Pay_Type"] = "M";
							}

							drNewARPYAJ["Print_Note"] = objPayAdjRow.PrintInsNote;
							drNewARPYAJ["PayAdj_Amt"] = objPayAdjRow.PayAdjAmount;
							// The Hashtable is keyed by the same AccountID string used when the
							// totals were built, so each lookup finds that account's summed
							// double.
							drNewARPYAJ["Full_Amt"] = htblPerAcctTotal[objPayAdjRow.AccountID.ToString()];
							drNewARPYAJ["Multiple_Amt"] = "0.00";
							drNewARPYAJ["Plan_Amt"] = "0.00";
							
							if(objPayAdjRow.IsApprovedNull())
								drNewARPYAJ["Approved_Amt"] = "";
							else
								drNewARPYAJ["Approved_Amt"] = objPayAdjRow.Approved; 
							drNewARPYAJ["AR_Type"] = "N";
							drNewARPYAJ["Claim_Level"] = "N";
							dsARPYAJ.Tables["ARPYAJ"].Rows.Add(drNewARPYAJ);
						}
						// Else payment is zero and payments for zero dollars isn't allowed
						//by data integrity document, no error message
					}
				} // End foreach

				// AcceptChanges marks the built rows Unchanged before the export. The recordset is
				// then created from the Current row version, which holds the values just assigned.
				dsARPYAJ.AcceptChanges();
				
				if (dsARPYAJ.Count > 0)
				{
					tvbPerror perror = new tvbPerror();
					ADODB.Recordset adoRecordset = ExportAdoRecordset.Create(dsARPYAJ.Tables["ARPYAJ"], DataRowVersion.Current, "ARPYAJ");
					int iRetVal = MBLedger.MB_Post_Payments_Records(ref adoRecordset, ref perror);
				
					// Only status 1 counts as failure here. The resulting PPError carries
					// perror.returnval, not the flag used by the other methods.
					if (iRetVal == 1)
						throw new PPError(perror.message, perror.returnval, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI", "PostPayments", "");

					bPayments = true;
				}
			}
			finally
			{
				if ( null != dsARPYAJ )
				{
					((IDisposable) (dsARPYAJ)).Dispose();
					dsARPYAJ = null;
				}
			}

			return bPayments;
		}

		/// <summary>
		/// Writes user edits back to ARCHRG for every PayAdj row whose UpdateCharge flag is set:
		/// statement and insurance-billed flags, the patient aging start date and the patient
		/// portion. It then writes the charge note to ARCHEX. Rows whose charge is not found by
		/// account, charge number, type "N" and sequence are skipped silently. A changed aging
		/// start is also recorded through the native audit or transaction routine, and the method
		/// returns true whenever it finishes.
		/// </summary>
		public static bool UpdateCharges(DataRowset BatchRowset, System.Windows.Forms.ProgressBar progressBar)
		{
			//Update any modified charges - other then FromPostDate and PatPortion
			LedgerItems.PayAdjDataTable PayAdjTable = (LedgerItems.PayAdjDataTable)BatchRowset.Tables["PayAdj"]; 
			object[] keys;
			tvbLedgerCharge[] OldCharge;
			tvbLedgerCharge[] NewCharge;
			// Empty payment structures are built once and passed to both logging calls, which take
			// old and new payment arrays alongside the charge arrays.
			tvbLedgerPayment[] OldPayment = EmptyVbLedgerPaymentArray();
			tvbLedgerPayment[] NewPayment = EmptyVbLedgerPaymentArray();
			tvbPerror pError = new tvbPerror(); 
			bool bChangeStart = false;
			bool bTransactionLog = false;

			foreach(LedgerItems.PayAdjRow objPayAdjRow  in PayAdjTable.Rows)
			{
				progressBar.Value += 1;

				if(!objPayAdjRow.IsUpdateChargeNull() && objPayAdjRow.UpdateCharge)
				{
					DataRowset ARCHRG = new DataRowset("ARCHRG");
					keys = new object[] {objPayAdjRow.AccountID.ToString(), objPayAdjRow.ReferenceNumber, "N", objPayAdjRow.ReferenceNumber_Seq};
					ARCHRG.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
					if(ARCHRG.Count == 1)
					{
						bChangeStart = false;
						bTransactionLog = false;

						// The charge is captured before any field changes, so OldCharge holds the
						// stored values for the log entry.
						OldCharge = ChargeRowToVbLedgerChargeArray(ARCHRG.Tables["ARCHRG"].Rows[0]);

						ARCHRG.Mode = DataRowsetModes.Suppress;
						ARCHRG.MoveFirst();

						ARCHRG["Chrg_Statement"] = objPayAdjRow.PatientStatement;
						ARCHRG["Chrg_Ins_Bill1"] = objPayAdjRow.InsBilled1;
						ARCHRG["Chrg_Ins_Bill2"] = objPayAdjRow.InsBilled2;
						ARCHRG["Chrg_Ins_Bill3"] = objPayAdjRow.InsBilled3;
						ARCHRG["Chrg_Ins_Bill4"] = objPayAdjRow.InsBilled4;

						TALVERELDateTime talverelOldStart = new TALVERELDateTime(0);
						TALVERELDateTime talverelNewStart;
						// An empty aging date maps to Julian 0. Otherwise the short date text
						// written by CopyLedgerChargeToLedgerItemsRow is parsed back with
						// DateTime.Parse.
						if(objPayAdjRow.DateStartAging == "")
							talverelNewStart = TALVERELDateTime.FromTALVERELJulian(0);
						else
							talverelNewStart = new TALVERELDateTime(DateTime.Parse(objPayAdjRow.DateStartAging));
						// A change is logged only when the stored start date is nonzero and
						// differs from the new one; a charge whose stored date is 0 has its new
						// date saved with no log entry. A charge posted on the current post date
						// goes to the transaction log, and one posted earlier goes to the audit
						// log.
						if((int)ARCHRG["D_Start_PatAging"] != 0
							&& (int)ARCHRG["D_Start_PatAging"] != talverelNewStart.ToTALVERELJulian())
						{
							TALVERELDateTime talverelPostDate = new TALVERELDateTime(((TALVERELData._IApplication)BatchRowset.AppObject).CurrentPostDate);
							
							if((int)ARCHRG["D_Posting"] == talverelPostDate.ToTALVERELJulian())
								bTransactionLog = true;
							else
								bChangeStart = true;

							talverelOldStart = new TALVERELDateTime((int)ARCHRG["D_Start_PatAging"]);
						}
						
						ARCHRG["D_Start_PatAging"] = talverelNewStart.ToTALVERELJulian();

						if(StringContents.IsNumeric(objPayAdjRow.PatientPortion.ToString()))
						{
							double patPortion = double.Parse(objPayAdjRow.PatientPortion.ToString());
							// A numeric portion is normalized with "#.00", which drops a leading
							// zero: 12.5 is stored as "12.50" and 0.5 as ".50". Non-numeric text
							// is stored unchanged.
							ARCHRG["Pat_Portion"] = patPortion.ToString("#.00");
						}
						else
							ARCHRG["Pat_Portion"] = objPayAdjRow.PatientPortion;
						
						ARCHRG.Save("ARCHRG");

						if(bChangeStart || bTransactionLog)
						{
							// The guarantor's account type from MRGB is passed to the logging
							// routines. If that record is missing, the charge is still saved but
							// nothing is logged.
							DataRowset MRGB = new DataRowset("MRGB");
							keys = new object[] {objPayAdjRow.GuarantorID, objPayAdjRow.AccountID};
							MRGB.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
							if(MRGB.Count == 1)
							{
								MRGB.MoveFirst();
								
								// NewCharge is taken from the updated row after Save. Both charges
								// get the same note, "RESP <old> <new>", built from the two
								// TALVERELDateTime values and passed through
								// ToSpacePaddedCharArray with width 29.
								NewCharge = ChargeRowToVbLedgerChargeArray(ARCHRG.Tables["ARCHRG"].Rows[0]);
						
								string strResponsibility = "RESP " + talverelOldStart.ToString() + " " + talverelNewStart.ToString();
								OldCharge[0].Audit_Note = StringConvert.ToSpacePaddedCharArray(strResponsibility, 29); //Responsibility Date Changed
								NewCharge[0].Audit_Note = StringConvert.ToSpacePaddedCharArray(strResponsibility, 29);

								if(bChangeStart)
								{
									MBLedger.MB_Add_Update_Audit(1,MRGB["Acct_Type"].ToString(),1,ref OldCharge,
										ref NewCharge,ref OldPayment,ref NewPayment,ref pError);
								}
								
								if(bTransactionLog)
								{
									MBLedger.MB_Add_Update_Transaction(1,MRGB["Acct_Type"].ToString(),"",1,ref OldCharge,
										ref NewCharge,ref OldPayment,ref NewPayment,ref pError);
								}
							}
							MRGB.Dispose();
						}

						// The ARCHEX row is keyed like the charge but uses the charge's own
						// Chrg_Type. An existing row has its note and print flag overwritten,
						// while a missing one is created only when the new note is non-empty.
						DataRowset ARCHEX =new DataRowset("ARCHEX");
						keys = new object[] {objPayAdjRow.AccountID, objPayAdjRow.ReferenceNumber, ARCHRG["Chrg_Type"].ToString(), objPayAdjRow.ReferenceNumber_Seq};
						ARCHEX.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);

						if(ARCHEX.Count == 1)
						{
							ARCHEX.MoveFirst();
							ARCHEX.Mode = DataRowsetModes.Suppress;
							ARCHEX["Chrg_Note"] = objPayAdjRow.ChargeNote;
							ARCHEX["Print_State"] = objPayAdjRow.PrintStmtNote;
						}
						else if(objPayAdjRow.ChargeNote.Length != 0)
						{
							ARCHEX.AddRow();
							ARCHEX.Mode = DataRowsetModes.Suppress;
							ARCHEX.MoveFirst();
							ARCHEX["Acct_ID"] = objPayAdjRow.AccountID;
							ARCHEX["N_Chrg"] = objPayAdjRow.ReferenceNumber;
							ARCHEX["Chrg_Type"] = ARCHRG["Chrg_Type"].ToString();
							ARCHEX["N_Chrg_Seq"] = objPayAdjRow.ReferenceNumber_Seq;
							ARCHEX["Chrg_Note"] = objPayAdjRow.ChargeNote;
							ARCHEX["Print_State"] = objPayAdjRow.PrintStmtNote;
						}

						// Save runs only when a single row is present, which happens after an
						// update or an add. With no existing row and an empty note, nothing is
						// written.
						if(ARCHEX.Count == 1)
							ARCHEX.Save("ARCHEX");

						ARCHEX.Dispose();
					}
					ARCHRG.Dispose();
				}
			}
			return true;	
		}


		// This post the whole gourp of adjustments
		public static bool PostAdjustments(DataRowset BatchRowset, System.Windows.Forms.ProgressBar progressBar)
		{
			// Makes three passes over the PayAdj table, one per adjustment slot 1 to 3. For each
			// nonzero numeric AdjustmentN that has a code, it builds a record according to
			// AdjustTypeN: "C" or "T" become ARPYAJ adjustment records (PayAdj_Type "A"), "D"
			// becomes a new ARCHRG charge row, and any other type posts nothing. ARPYAJ records
			// are posted first, then ARCHRG rows, each as one recordset, and the method returns
			// true if either set was posted.
			object[] keys;
			string sUidGroup = "";
			bool bAdjustments = false;
			DataRowset dsARPYAJ = null;
			DataRowset dsARCHRG = null;
			
			try
			{
				LedgerItems.PayAdjDataTable PayAdjTable = (LedgerItems.PayAdjDataTable)BatchRowset.Tables["PayAdj"]; 

				dsARPYAJ = new DataRowset("ARPYAJ");
				dsARPYAJ.Mode = DataRowsetModes.Suppress;

				dsARCHRG = new DataRowset("ARCHRG");
				dsARCHRG.Mode = DataRowsetModes.Suppress;

				int iOperator = ((TALVERELData._Operator)((TALVERELData._IApplication)BatchRowset.AppObject).CurrentOperator).OperatorID;
				TALVERELDateTime talverelPostDate = (TALVERELDateTime)((TALVERELData._IApplication)BatchRowset.AppObject).CurrentPostDate;

				// Slots are processed in slot order across all rows, so the progress bar advances
				// three times per PayAdj row. The records for slot 1 of every row therefore come
				// before any for slot 2.
				for(int i = 1; i <= 3; i++)
				{
					foreach(LedgerItems.PayAdjRow objPayAdjRow  in PayAdjTable.Rows)
					{
						progressBar.Value += 1;

						// The column names are built from the slot number; i = 2 reads
						// AdjustCode2, Adjustment2 and AdjustType2. The type column then decides
						// the kind of record below.
						if(objPayAdjRow["AdjustCode" + i] != null && objPayAdjRow["AdjustCode" + i].ToString().Length > 0 
							&& StringContents.IsNumeric(objPayAdjRow["Adjustment" + i].ToString()))
						{
							double dblPayAdjAmount = Double.Parse(objPayAdjRow["Adjustment" + i].ToString());

							if(dblPayAdjAmount != 0.0)
							{
								string sAdjCode = objPayAdjRow["AdjustCode" + i].ToString();
								DataRowset ARAJCD = new DataRowset("ARAJCD");
								keys = new object[] {sAdjCode};
								// The adjustment code row is read on key 2 by code. It supplies
								// the code UID, default statement status, patient-portion flag and
								// track-only flag copied into the records below.
								ARAJCD.GetRecordsByKey(2, keys, 1, ReadDirection.Forward);
								ARAJCD.MoveFirst();

								// As in PostPayments, the batch group ID is fetched once, from the
								// first qualifying row with a header UID, and reused for all later
								// records.
								if(sUidGroup.Length == 0 && objPayAdjRow.Uid_Batch_Header != int.MinValue)
								{
									DataRowset dsARBAHD = new DataRowset("ARBAHD");
									keys = new object[] {objPayAdjRow.Uid_Batch_Header};
									dsARBAHD.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);

									if(dsARBAHD.Count != 1)
									{
										throw new PPError("Unable to read ARBAHD record.", 1, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
											"PostPayments", "");
									}
							
									dsARBAHD.MoveFirst();

									sUidGroup = dsARBAHD["Uid_Group"].ToString();

									dsARBAHD.Dispose();
								}

								if(objPayAdjRow["AdjustType" + i].ToString() == "C" || objPayAdjRow["AdjustType" + i].ToString() == "T")
								{
									//Track or Adjustment Only to ARPYAJ

									DataRow drNewARPYAJ = dsARPYAJ.Tables["ARPYAJ"].NewRow();
					
									// When we fill the ARPYAJ record from the AccountRow it resets the NumberOfCharges value on the 
									// Account Row. PPBATCH will set the value of numberofcharges on the AccountRow from a query on number
									// of payments and adjustments in the batch.

									drNewARPYAJ["Acct_ID"] = objPayAdjRow.AccountID;
									drNewARPYAJ["D_Posting"] = talverelPostDate.ToTALVERELJulian();
									drNewARPYAJ["PayAdj_Type"] = "A";
									drNewARPYAJ["N_Pay"] = 0;
									drNewARPYAJ["N_Adj"] = 0;
									drNewARPYAJ["N_Chrg"] = objPayAdjRow.ReferenceNumber;
									drNewARPYAJ["Pay_Seq"] = 0;
									drNewARPYAJ["PTID"] = objPayAdjRow.PatientID;
									drNewARPYAJ["GTID"] = objPayAdjRow.GuarantorID;
									drNewARPYAJ["OPID"] = iOperator;
									drNewARPYAJ["D_Pat_Billed"] = 0;
									drNewARPYAJ["D_System"] = 0;
									drNewARPYAJ["D_Last_Changed"] = 0;
									drNewARPYAJ["Claim_ID"] = objPayAdjRow.ClaimID;
									drNewARPYAJ["TPL_RBA"] = 0;
									drNewARPYAJ["D_Received"] = talverelPostDate.ToTALVERELJulian();
									drNewARPYAJ["AdjPayCode_UID"] = ARAJCD["AdjCode_UID"];
									drNewARPYAJ["MRFE__File_Seq"] = 0;
									drNewARPYAJ["Pay_Order"] = 0;
									drNewARPYAJ["Chrg_Order"] = 0;
									drNewARPYAJ["Case_ID"] = "";
									drNewARPYAJ["Batch_ID"] = sUidGroup;
									drNewARPYAJ["PVID"] = objPayAdjRow.Provider; // Dr. (or who is in posting...)
									drNewARPYAJ["Practice_ID"] = objPayAdjRow.Practice;
									drNewARPYAJ["Dept_ID"] = ""; // ARPYAJ records can't have departments or provider fields.
							
									drNewARPYAJ["Pay_From"] = "";
									drNewARPYAJ["Acct_Plan"] = objPayAdjRow.From; // the payment source.
									drNewARPYAJ["Carrier_ID"] = "";

									drNewARPYAJ["PayAdj_Code"] = sAdjCode;
									// Statement status, patient-portion flag and AR_Type come from
									// the adjustment code's defaults rather than from the row.
									// PostPayments instead fixes them to "U", "" and "N".
									drNewARPYAJ["PayAdj_Statement"] = ARAJCD["Def_Stmt_Status"].ToString();
									drNewARPYAJ["PayAdj_Desc_Over"] = "";
									drNewARPYAJ["PayAdj_Note"] = "";
									drNewARPYAJ["Pat_Portion_Adj"] = ARAJCD["Adj_Pat_Portion"].ToString();
		
									drNewARPYAJ["Bank_Number"] = "";
									drNewARPYAJ["Check_Number"] = "";
									drNewARPYAJ["Credit_Card"] = "";
									drNewARPYAJ["Credit_Card_Exp"] = "";
									drNewARPYAJ["Pay_Type"] = "";

									drNewARPYAJ["Print_Note"] = "N";
									// The amount is re-parsed and formatted with "#.00", so 5 is
									// posted as "5.00" and 0.25 as ".25".
									double payAmount = double.Parse(objPayAdjRow["Adjustment" + i].ToString());
									drNewARPYAJ["PayAdj_Amt"] = payAmount.ToString("#.00");
									drNewARPYAJ["Full_Amt"] = "0.00";
									drNewARPYAJ["Multiple_Amt"] = "0.00";
									drNewARPYAJ["Plan_Amt"] = "0.00";
									drNewARPYAJ["Approved_Amt"] = "";
									drNewARPYAJ["AR_Type"] = ARAJCD["Adj_Track_Only"].ToString();
									drNewARPYAJ["Claim_Level"] = "N";

									dsARPYAJ.Tables["ARPYAJ"].Rows.Add(drNewARPYAJ);
								}
								else if(objPayAdjRow["AdjustType" + i].ToString() == "D")
								{
									//Charge Adjustment

									//Post Adjustment to ARCHRG
									DataRow drNewARCHRG = dsARCHRG.Tables["ARCHRG"].NewRow();

									string chargeType;
									// A "D" adjustment is posted as its own charge row: type P
									// when the row's From is "PATIENT", S otherwise. The
									// adjustment code becomes Proc_Code and the amount becomes
									// Chrg_Amt.
									if(objPayAdjRow.From == "PATIENT")
										chargeType = "P";
									else
										chargeType = "S";

									drNewARCHRG["PTID"] = objPayAdjRow.PatientID;
									drNewARCHRG["GTID"] = objPayAdjRow.GuarantorID; 
									drNewARCHRG["N_Chrg"] = objPayAdjRow.ReferenceNumber;
									drNewARCHRG["N_Chrg_Seq"] = 0; //Adjustment Sequence always 0
									drNewARCHRG["OPID"] = iOperator;
									drNewARCHRG["D_Posting"] = talverelPostDate.ToTALVERELJulian();
									// Service-from takes the post date while the other dates are
									// 0, so the adjustment charge is dated to the posting day.
									drNewARCHRG["D_ServiceFrom"] = talverelPostDate.ToTALVERELJulian();
									drNewARCHRG["D_ServiceTo"] = 0;
									drNewARCHRG["D_Pat_Billed"] =0;
									drNewARCHRG["D_Ins_Billed"] = 0;
									drNewARCHRG["D_System"] = 0;
									drNewARCHRG["D_Last_Changed"] = 0;
									drNewARCHRG["N_Encounter"] = 0;
									drNewARCHRG["TPL_RBA"] = 0;
									drNewARCHRG["D_Start_PatAging"] = 0;
									drNewARCHRG["AdjCode_UID"] = ARAJCD["AdjCode_UID"];
									drNewARCHRG["Fee_UID"] = 0;
									drNewARCHRG["Chrg_Units"] = 0;
									drNewARCHRG["Chrg_Units_Req"] = 0; 
									drNewARCHRG["Ins_Claim_Info"] = "";
									drNewARCHRG["Acct_ID"] = objPayAdjRow.AccountID; 
									drNewARCHRG["Case_ID"] = "";
									drNewARCHRG["Ref_Desc"] = "";
									drNewARCHRG["Practice_ID"] = objPayAdjRow.Practice;
									drNewARCHRG["Dept_ID"] = 0; 
									drNewARCHRG["Batch_ID"] = sUidGroup; 
									drNewARCHRG["N_Ref_Auth"] = "";
									drNewARCHRG["Chrg_Type"] = chargeType;
									drNewARCHRG["Proc_Code"] = sAdjCode;
									drNewARCHRG["Modifier1"] = "";
									drNewARCHRG["Modifier2"] = "";
									drNewARCHRG["Modifier3"] = "";
									drNewARCHRG["Modifier4"] = "";
									drNewARCHRG["Dx_Code1"] = "";
									drNewARCHRG["Dx_Code2"] = "";
									drNewARCHRG["Dx_Code3"] = "";
									drNewARCHRG["Dx_Code4"] = "";
									drNewARCHRG["Dx_Code5"] = "";
									drNewARCHRG["Dx_Code6"] = "";
									drNewARCHRG["Chrg_PVID"] = objPayAdjRow.Provider;
									drNewARCHRG["Place_Of_Service"] = ""; 
									drNewARCHRG["Location_Of_Service"] = ""; 
									drNewARCHRG["Acct_Plan1"] = ""; 
									drNewARCHRG["Acct_Plan2"] = ""; 
									drNewARCHRG["Acct_Plan3"] = "";
									drNewARCHRG["Acct_Plan4"] = ""; 
									drNewARCHRG["Rel_Plan1"] = ""; 
									drNewARCHRG["Rel_Plan2"] = ""; 
									drNewARCHRG["Rel_Plan3"] = ""; 
									drNewARCHRG["Rel_Plan4"] = "";
									drNewARCHRG["Chrg_Statement"] = ARAJCD["Def_Stmt_Status"].ToString();
									drNewARCHRG["Chrg_Ins_Bill1"] = "";
									drNewARCHRG["Chrg_Ins_Bill2"] = "";
									drNewARCHRG["Chrg_Ins_Bill3"] = "";
									drNewARCHRG["Chrg_Ins_Bill4"] = "";
									drNewARCHRG["Chrg_User_Flag"] = "";
									double chargeAmount = double.Parse(objPayAdjRow["Adjustment" + i].ToString());
									drNewARCHRG["Chrg_Amt"] = chargeAmount.ToString("#.00");
									drNewARCHRG["Chrg_Bal"] = "";
									drNewARCHRG["Pat_Portion"] = "";
									drNewARCHRG["Chrg_Paid"] = "";
									drNewARCHRG["Pat_Paid"] = "";
									drNewARCHRG["Ins_Paid"] = "";
									drNewARCHRG["Chrg_Adj"] = "";
									drNewARCHRG["Pat_Adj"] = "";
									drNewARCHRG["Ins_Adj"] = "";
									drNewARCHRG["Next_Ins_Amt"] = "";
									drNewARCHRG["Track_Amt"] = "";
									drNewARCHRG["AR_Type"] = "";
									drNewARCHRG["EEF_Post"] = "";
									drNewARCHRG["Outside"] = "";
									drNewARCHRG["Chrg_COB"] = "";
									drNewARCHRG["Chrg_EPSDT"] = "";
									drNewARCHRG["Chrg_EMG"] = "";
									drNewARCHRG["Cross_Over"] = "";
									drNewARCHRG["Surface"] = "";
									drNewARCHRG["Quadrant"] = "";
									drNewARCHRG["Tooth"] = "";
									drNewARCHRG["Purch_Serv_Test"] = "";
									drNewARCHRG["Prov_Specialty"] = "";
									
									dsARCHRG.Tables["ARCHRG"].Rows.Add(drNewARCHRG);
								}

								ARAJCD.Dispose();
						
							}
						}
					}
				}

				// AcceptChanges on both scratch rowsets comes before the export from the Current
				// version, as in PostPayments.
				dsARPYAJ.AcceptChanges();
				dsARCHRG.AcceptChanges();

				if (dsARPYAJ.Count > 0) // Post payments
				{
					tvbPerror perror = new tvbPerror();
					ADODB.Recordset adoRecordset = ExportAdoRecordset.Create(dsARPYAJ.Tables["ARPYAJ"], DataRowVersion.Current, "ARPYAJ");
					int iRetVal = MBLedger.MB_Post_Payments_Records(ref adoRecordset, ref perror);
				
					if (iRetVal == 1)
						throw new PPError(perror.message, perror.returnval, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI", "PostPayments", "");

					bAdjustments = true;
				}

				if(dsARCHRG.Count > 0) // Post charges
				{
					tvbPerror perror = new tvbPerror();
					ADODB.Recordset adoRecordset = ExportAdoRecordset.Create(dsARCHRG.Tables["ARCHRG"], DataRowVersion.Current, "ARCHRG");
					ADODB.Recordset nullRecordset = null;
					// Only the first recordset is supplied; the four extra recordset parameters
					// all get the same null reference variable.
					int iRetVal = MBLedger.MB_Post_Charge_Records(ref adoRecordset, ref nullRecordset, ref nullRecordset, ref nullRecordset, ref nullRecordset, ref perror);
				
					if (iRetVal == 1)
						throw new PPError(perror.message, perror.returnval, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI", "PostPayments", "");
				
					bAdjustments = true;
				}
			}
			finally
			{
				if ( null != dsARPYAJ )
				{
					((IDisposable) (dsARPYAJ)).Dispose();
					dsARPYAJ = null;
				}

				if(null != dsARCHRG)
				{
					((IDisposable)(dsARCHRG)).Dispose();
					dsARCHRG = null;
				}
			}

			return bAdjustments;
		}


		/// <summary>
		/// Blanks the three adjustment amounts and codes and both amount columns. Adjustment types
		/// and descriptions, the payer and the payment details stay as they were.
		/// </summary>
		public static void ClearPayAdjRow(LedgerItems.PayAdjRow PayAdjRow)
		{
			PayAdjRow.Adjustment1 = "";
			PayAdjRow.Adjustment2 = "";
			PayAdjRow.Adjustment3 = "";
			
			PayAdjRow.AdjustCode1 = "";
			PayAdjRow.AdjustCode2 = "";
			PayAdjRow.AdjustCode3 = "";

			PayAdjRow.Amount = "";
			PayAdjRow.PayAdjAmount = "";
		}


		/// <summary>
		/// Packs the row into the fixed-width structure of the native apply routine, lets the
		/// routine compute the applied amount, adjustments and portions, and copies the results
		/// back on status 0. The approved amount comes from the row when numeric and otherwise from
		/// MB_getaprvd; every other non-numeric amount is sent as 0. Codes are replaced on return,
		/// but amounts, approved and patient portion are written back only when nonzero, so a zero
		/// result leaves the row's existing text.
		/// </summary>
		public static void CalculateRow(LedgerItems.PayAdjRow PayAdjRow)
		{
			tvbPerror pError = new tvbPerror();
			tvbLedgerGAPRV question = new tvbLedgerGAPRV();
			tvbLedgerGAPLYStruct gaploy = new tvbLedgerGAPLYStruct();
			int rCode;

			// Twenty blanks are appended before each ToCharArray, so even an empty value is long
			// enough for the widest slice taken (20 for the plan name). Longer values are cut to
			// the field width; an account ID "AB12" is sent as "AB12" plus seven spaces in the
			// 11-character field.
			string blanks = "                    ";
			
			int ptid = PayAdjRow.PatientID;

			// The native routine receives the patient's external ID from MRPA in patid, not PTID.
			DataRowset MRPA = new DataRowset("MRPA");
			object[] keys = {ptid};
			MRPA.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
			MRPA.MoveFirst();

			string Pstid = MRPA["Pat_Ext_ID"].ToString() + blanks;

			MRPA.Dispose();

			string MAcct_ID = PayAdjRow.AccountID + blanks;
			question.Acct_ID = MAcct_ID.ToCharArray(0, 11);
			question.patid = Pstid.ToCharArray(0, 11);
			question.N_Chrg = PayAdjRow.ReferenceNumber;

			if(StringContents.IsNumeric(PayAdjRow.Approved))
				gaploy.approved = double.Parse(PayAdjRow.Approved);
			else
			{
				// If MB_getaprvd returns nonzero, gaploy.approved is not set here.
				rCode = MBLedger.MB_getaprvd(ref question, ref pError);
				if(rCode == 0)
					gaploy.approved = question.approved;
			}
			gaploy.patid = Pstid.ToCharArray(0, 11);
			gaploy.Acct_ID = MAcct_ID.ToCharArray(0, 11);
			String t_from = "";

			if(PayAdjRow.From == "PATIENT")
				t_from = "P";
			else
				t_from = "I";

			// Only "PATIENT" maps to P; any other payer is sent as I.
			gaploy.from = t_from.ToCharArray(0, 1);
			String MPcde = PayAdjRow.ProcedureCode + blanks;
			gaploy.Proc_Code = MPcde.ToCharArray(0, 10);
			String tmp = PayAdjRow.PayAdjAmount;
			if(StringContents.IsNumeric(tmp))
				gaploy.applied = double.Parse(tmp);
			else
				gaploy.applied = 0;
			tmp = PayAdjRow.Adjustment1;
			if(StringContents.IsNumeric(tmp))
				gaploy.adj1amt = double.Parse(tmp);
			else
				gaploy.adj1amt = 0;
			tmp = PayAdjRow.Adjustment2;
			if(StringContents.IsNumeric(tmp))
				gaploy.adj2amt = double.Parse(tmp);
			else
				gaploy.adj2amt = 0;
			tmp = PayAdjRow.Adjustment3;
			if(StringContents.IsNumeric(tmp))
				gaploy.adjxamt = double.Parse(tmp);
			else
				gaploy.adjxamt = 0;
			tmp = PayAdjRow.Remainder;
			if(StringContents.IsNumeric(tmp))
				gaploy.remndr = double.Parse(tmp);
			else
				gaploy.remndr = 0;
			tmp = PayAdjRow.PatientPortion;
			if(StringContents.IsNumeric(tmp))
				gaploy.patpart = double.Parse(tmp);
			else
				gaploy.patpart = 0;
			tmp = PayAdjRow.PatientPortionBal;
			if(StringContents.IsNumeric(tmp))
				gaploy.patpbal = double.Parse(tmp);
			else
				gaploy.patpbal = 0;
			gaploy.N_Chrg = PayAdjRow.ReferenceNumber;
			String tmpAcctPlan = PayAdjRow.AcctPlanName1 + blanks;
			gaploy.Acct_Plan = tmpAcctPlan.ToCharArray(0, 20);
			MPcde = PayAdjRow.AdjustCode1 + blanks;
			gaploy.adj1cod = MPcde.ToCharArray(0, 10);
			MPcde = PayAdjRow.AdjustCode2 + blanks;
			gaploy.adj2cod = MPcde.ToCharArray(0, 10);
			MPcde = PayAdjRow.AdjustCode3 + blanks;
			gaploy.adjxcod = MPcde.ToCharArray(0, 10);
			gaploy.units = PayAdjRow.Units;
			gaploy.msgcod = blanks.ToCharArray(0, 10);

			rCode = MBLedger.MB_getapply(ref gaploy, ref pError);

			if (rCode == 0)
			{
				// Adjustment codes are overwritten with whatever the routine returns, so a code
				// the user entered is cleared if the routine hands it back blank.
				PayAdjRow.AdjustCode1 = (new string(gaploy.adj1cod)).Trim(Common.TrimChars);
				if(gaploy.adj1amt != 0.0)
					PayAdjRow.Adjustment1 = gaploy.adj1amt.ToString();
				
				PayAdjRow.AdjustCode2 = (new string(gaploy.adj2cod)).Trim(Common.TrimChars);
				if(gaploy.adj2amt != 0.0)
					PayAdjRow.Adjustment2 = gaploy.adj2amt.ToString();
				
				PayAdjRow.AdjustCode3 = (new string(gaploy.adjxcod)).Trim(Common.TrimChars);
				if(gaploy.adjxamt != 0.0)
					PayAdjRow.Adjustment3 = gaploy.adjxamt.ToString();
				
				if(gaploy.applied != 0.0)
					PayAdjRow.PayAdjAmount = gaploy.applied.ToString();
				
				if(gaploy.approved != 0.0)
					PayAdjRow.Approved = gaploy.approved.ToString();
				
				if(gaploy.patpart != 0.0)
					PayAdjRow.PatientPortion = gaploy.patpart.ToString();
				
				// Units is narrowed to short on the way back.
				PayAdjRow.Units = (short)gaploy.units;
			}
		}



		/// <summary>
		/// Spreads a payment over the given rows in two passes: the first sums each row's open
		/// amount into SlideAmt, and the second writes PayAdjAmount. If the total open amount is
		/// less than ApplyAmount, each row is paid in full. Otherwise Method "O" pays rows in order
		/// until the amount runs out, and any other method splits it in proportion to each row's
		/// open amount.
		/// </summary>
		public static void ApplyAutopost(TALVEREL.API.BusinessRulesLedger.UIData.LedgerItems.PayAdjRow[] Rows, double ApplyAmount, string Method)
		{
			double SlideAmt = 0;
			bool WriteOff = false;

			for (int Pass = 0;Pass <= 1; Pass++)
			{
				// Write-off mode is decided once, at the start of the second pass, from the full
				// first-pass total; an amount equal to the total takes the method path instead.
				// Example: open amounts 30 and 70 with ApplyAmount 120 write both in full, as 30
				// and 70.
				if ((Pass == 1) && (SlideAmt < ApplyAmount))
					WriteOff = true;

				foreach (LedgerItems.PayAdjRow objItem in Rows)
				{
					double PaymentAmount = 0,
						Charge = 0, PatPortion = 0, PatPortionBal = 0, InsAmt = 0, InsAdj = 0, PatAmt = 0, PatAdj = 0, NewAmt = 0;

						//286011... don't post payments if charge has alread been paid
					if (!objItem.IsPayAdjAmountNull() && (StringContents.IsNumeric(objItem.PayAdjAmount)))
						PaymentAmount = double.Parse(objItem.PayAdjAmount);

					// A row with an amount already entered stops the whole call with a message.
					// This check runs in the first pass before any row is written, so no row is
					// changed in that case.
					if (PaymentAmount != 0)
					{
						System.Windows.Forms.MessageBox.Show("You can not 'Autopost' to a charge with an applied amount already entered.", "BatchPosting", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
						return;
					}

					if (!objItem.IsChargeAmountNull() && (StringContents.IsNumeric(objItem.ChargeAmount)))
						Charge = double.Parse(objItem.ChargeAmount);

					if (!objItem.IsPatientPortionNull() && (StringContents.IsNumeric(objItem.PatientPortion)))
						PatPortion = double.Parse(objItem.PatientPortion);

					if (!objItem.IsPatientPortionBalNull() && (StringContents.IsNumeric(objItem.PatientPortionBal)))
						PatPortionBal = double.Parse(objItem.PatientPortionBal);

					if (!objItem.IsInsPaidNull() && (StringContents.IsNumeric(objItem.InsPaid)))
						InsAmt = double.Parse(objItem.InsPaid);

					if (!objItem.IsInsAdjNull() && (StringContents.IsNumeric(objItem.InsAdj)))
						InsAdj = double.Parse(objItem.InsAdj);

					if (!objItem.IsPatPaidNull() && (StringContents.IsNumeric(objItem.PatPaid)))
						PatAmt = double.Parse(objItem.PatPaid);

					if (!objItem.IsPatAdjNull() && (StringContents.IsNumeric(objItem.PatAdj)))
						PatAdj = double.Parse(objItem.PatAdj);

					// The open amount depends on whether a patient portion is recorded. Take
					// Charge 100, no portion, InsPaid 60, InsAdj 10, PatPaid 5, PatAdj 0: a
					// "PATIENT" row gets portion 30 and open amount 25, and a non-patient row gets
					// portion 95 and also open amount 25. With a recorded portion of 20, the open
					// amount is 100 - 20 - 70 = 10.
					if (PatPortion > 0)
						NewAmt = Charge - PatPortion - (InsAmt + InsAdj);
					else
					{
						if (objItem.From == "PATIENT")
						{
							PatPortion = Charge - (InsAmt + InsAdj);
							NewAmt = PatPortion - (PatAmt + PatAdj);
						}
						else
						{
							PatPortion = Charge - (PatAmt + PatAdj);
							NewAmt = PatPortion - (InsAmt + InsAdj);
						}
					}

					if (Pass == 0)
						SlideAmt += NewAmt;
					else
					{
						if (WriteOff == true)
							objItem.PayAdjAmount = NewAmt.ToString();
						else
						{
							// Ordered example: open amounts 30 and 70 with ApplyAmount 50 give 30
							// and then 20. Later rows get 0 because ApplyAmount has dropped to 0.
							// The test uses <, so a row whose open amount equals what is left
							// takes the else branch, which also brings ApplyAmount to 0.
							if (Method == "O")
							{
								if (NewAmt < ApplyAmount)
								{
									objItem.PayAdjAmount = NewAmt.ToString();
									ApplyAmount -= NewAmt;
								}
								else
								{
									objItem.PayAdjAmount = ApplyAmount.ToString();
									ApplyAmount = 0;
								}
							}
							else
							{
								// Proportional example: open amounts 30 and 70 (SlideAmt 100) with
								// ApplyAmount 50 give "15.00" and "35.00". Only this branch rounds
								// to two places; the others write the raw double text.
								double part = NewAmt / SlideAmt;
								double newApply = part * ApplyAmount;
								objItem.PayAdjAmount = newApply.ToString("#.00");
							}
						}
					}
				}
			}
		}
		

		//Check for payment slide
		public static void ApplyPaymentSlide(LedgerItems.PayAdjRow ApplyRow)
		{
			// Adds a sliding-fee discount adjustment to one row, but only when every condition
			// holds. The row needs a nonzero numeric Remainder, its charge must be found in
			// ARCHRG, a fee schedule or procedure must be flagged "Y" for discounts, a free
			// adjustment slot and AR_Type "N" are required, and an income bracket must match the
			// guarantor. Any unmet condition returns without changing the row. The exceptions are
			// missing MRGB, PPACTP or ARSFDB records, which throw PPError, and an unknown bracket
			// adjustment code, which shows a message.
			double Remainder=0.0;
			object[] keys1, keys2;
			System.Collections.ArrayList keys3 = new System.Collections.ArrayList();
			string strProcDisc="",strFeeDisc="";
			DataRowset ARCHRG = null;
			DataRowset ARFSCH = null;
			DataRowset ARPROC = null;
			DataRowset mrgb = null;
			DataRowset ARPPACTP = null;
			DataRowset SlideSchedules = null;
			DataRowset ARSFIR = null;
			DataRowset ARSFBK = null;
			DataRowset ARAJCD = null;

			try
			{
				//Get Total Remaining
				if(!ApplyRow.IsRemainderNull() && StringContents.IsNumeric(ApplyRow.Remainder)) 
					Remainder = double.Parse(ApplyRow.Remainder);

				if(Remainder == 0.0)
					return; //Nothing to apply

				//Get Procedure and Fee Adjustment Code UID's (check to see if discounts are available (ppproc, arfsch))
				ARCHRG = new DataRowset("ARCHRG");
				object[] keys = {ApplyRow.AccountID, ApplyRow.ReferenceNumber, "N", ApplyRow.ReferenceNumber_Seq};
				ARCHRG.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
				if(ARCHRG.Count == 0)
					return;
				ARCHRG.MoveFirst();

				// A Fee_UID of int.MinValue skips the fee schedule check, so only the procedure's
				// flag can enable the discount.
				int intFeeCode = (int)ARCHRG["Fee_UID"];
				if(intFeeCode !=  int.MinValue)
				{
					ARFSCH = new DataRowset("ARFSCH");
					keys1 = new object[1] {(int)ARCHRG["Fee_UID"]};
					ARFSCH.GetRecordsByKey(1, keys1, 1, ReadDirection.Forward);
					if(ARFSCH.Count != 0)
					{
						ARFSCH.MoveFirst();
						strFeeDisc = ARFSCH["Fee_Disc_Apply"].ToString();
					}
				}

				ARPROC = new DataRowset("PPPROC");
				keys2 = new object[1] {ARCHRG["Proc_Code"].ToString()};
				ARPROC.GetRecordsByKey(1, keys2, 1, ReadDirection.Forward);
				if(ARPROC.Count != 0)
				{
					ARPROC.MoveFirst();
					strProcDisc = ARPROC["Proc_Disc_Apply"].ToString();
				}
				
				// Either flag set to "Y" is enough to continue.
				if((strFeeDisc != "Y") && (strProcDisc != "Y"))
					return; //No discounts available

				//Adjust will be applied, check to make sure a free adjustment slot is left
				if((!ApplyRow.IsAdjustCode1Null() && ApplyRow.AdjustCode1.ToString().Length != 0) &&
					(!ApplyRow.IsAdjustCode2Null() && ApplyRow.AdjustCode2.ToString().Length != 0) &&
					(!ApplyRow.IsAdjustCode3Null() && ApplyRow.AdjustCode3.ToString().Length != 0))
					return; //All adjustments already entered

				// Is it a track only? No track only alloed.
				bool blnARTypeIsFullBill = ARCHRG["AR_Type"].ToString() == "N";

				// Only charges with AR_Type "N" get a discount; any other type falls through with
				// the row unchanged.
				if (blnARTypeIsFullBill)
				{ 
					//Get Brakets available to apply
					string AcctType = "", income = "", strAdjCode = "", strAdjDesc="", strAdjType="";
					double income_amt=0.0;
					short rFam = 0;
					int start = 0;
			
					//Get Guarantor Account Information and Setup
					mrgb = new DataRowset("MRGB");
					keys = new object[2] {ARCHRG["GTID"].ToString(), ARCHRG["Acct_ID"].ToString()};
					mrgb.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);

					if(mrgb.Count != 0)
					{
						mrgb.MoveFirst();
						AcctType = mrgb["Acct_Type"].ToString();
						income = mrgb["Income"].ToString();
						rFam = (short)mrgb["Guar_FamilySize"];
						if(StringContents.IsNumeric(income))
							income_amt = double.Parse(income);
					}
					else
					{
						throw new PPError("Unable to read MRGB record.", 1, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
							"ApplyPaymentSlide", "0");
					}

					// The guarantor's account type selects a sliding-fee schedule on PPACTP key 2.
					// A UID of 0 falls back to the ARSFSC schedule found on key 2 with "Y", and if
					// that also yields 0, nothing is applied.
					ARPPACTP = new DataRowset("PPACTP");
					keys1 = new object[1] {AcctType};
					ARPPACTP.GetRecordsByKey(2, keys1, 1, ReadDirection.Forward);
					if(ARPPACTP.Count != 0)
					{
						ARPPACTP.MoveFirst();
						start = (int)ARPPACTP["SlideFee_UID"];
					}
					else
					{
						throw new PPError("Unable to read PPACTP record.", 1, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI", 
							"ApplyPaymentSlide", "0");
					}

					if(start == 0)
					{
						SlideSchedules = new DataRowset("ARSFSC");
						keys2 = new object[1] {"Y"};
						SlideSchedules.GetRecordsByKey(2, keys2, 1, ReadDirection.Forward);
						if(SlideSchedules.Count != 0)
						{
							SlideSchedules.MoveFirst();
							start = (int)SlideSchedules["SlideFee_UID"];
						}
					}
				
					if(start == 0)//No default schedule
						return;
			
					ARSFIR = new DataRowset("ARSFIR");
					// Brackets are read for the schedule and family size with an empty third key
					// part, taking every record returned. The scan below still compares each row's
					// SlideFee_UID with the chosen schedule and skips rows whose UID differs.
					object[] keys4 = {start, rFam, ""};
					ARSFIR.GetRecordsByKey(3, keys4, int.MaxValue, ReadDirection.Forward);

					bool found = false;
					int sid=0, bid=0;
					if(ARSFIR.Count != 0)
					{
						ARSFIR.MoveFirst();
						do
						{
							int TmpFeeSchedUID = (int)ARSFIR["SlideFee_UID"];

							sid = (int)ARSFIR["SlideFeeDB_UID"];
							short fam = (short)ARSFIR["SFIR_FamilySize"];
							double high = 0;
							if(StringContents.IsNumeric(ARSFIR["Income_High"].ToString()))
								high = double.Parse(ARSFIR["Income_High"].ToString());
							double low = 0;
							if(StringContents.IsNumeric(ARSFIR["Income_Low"].ToString()))
								low = double.Parse(ARSFIR["Income_Low"].ToString());

							// A bracket matches when low <= income <= high, both ends inclusive,
							// with non-numeric bounds read as 0; income 18000 matches a bracket of
							// 15000 to 20000. After the break, sid still holds the matching row's
							// SlideFeeDB_UID.
							if(start == TmpFeeSchedUID)
								found = ((income_amt >= low) && (income_amt <= high));

							if(found)
								break;

							ARSFIR.MoveNext();

						}while(!ARSFIR.EOF);
					}

					if(!found)
						return; //No fee schedule found

					ARSFBK = new DataRowset("ARSFDB");
					keys3.Add(sid);
					// keys3 only ever holds sid. The ArrayList is converted into the object[] that
					// GetRecordsByKey takes.
					keys = (object[])keys3.ToArray(typeof(object));
					ARSFBK.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
					if(ARSFBK.Count != 0)
						ARSFBK.MoveFirst();
					else
					{
						throw new PPError("Unable to read ARSFDB record.", 1, "TALVEREL.API.BusinessRulesLedger.UIData.LedgerAPI",
							"ApplyPaymentSlide", "0");
					}

					short bPercent = (short)ARSFBK["Percent_Billed"];

					bid = (int)ARSFBK["AdjCode_UID"];

					ARAJCD = new DataRowset("ARAJCD");
					keys4 = new object[1] {bid};
					ARAJCD.GetRecordsByKey(1, keys4, 1, ReadDirection.Forward);

					if(ARAJCD.Count != 0)
					{
						ARAJCD.MoveFirst();
						strAdjCode = ARAJCD["Adj_Code"].ToString();
						strAdjType = ARAJCD["Adj_Crdb"].ToString();
						strAdjDesc = ARAJCD["Adj_Desc"].ToString();
					}
					else
					{
						System.Windows.Forms.MessageBox.Show("Invalid Adjustment Code in Sliding Fee Discount Bracket.", "Batch Payments", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
						return;
					}

					// The discount is the part of the remainder that is not billed. Remainder 200
					// with Percent_Billed 25 gives 200 * (1 - 0.25) = 150, written as "150.00".
					double bAmt=Remainder*(1-bPercent*.01);

					// The adjustment goes into the first slot with no code. The earlier
					// all-slots-used check guarantees one of the three is free.
					if(ApplyRow.IsAdjustCode1Null() || ApplyRow.AdjustCode1.ToString().Length == 0)
					{
						ApplyRow.AdjustCode1 = strAdjCode;
						ApplyRow.Adjustment1 = bAmt.ToString("#.00");
						ApplyRow.AdjustType1 = strAdjType;
						ApplyRow.AdjustDesc1 = strAdjDesc;
					}
					else if(ApplyRow.IsAdjustCode2Null() || ApplyRow.AdjustCode2.ToString().Length == 0)
					{
						ApplyRow.AdjustCode2 = strAdjCode;
						ApplyRow.Adjustment2 = bAmt.ToString("#.00");
						ApplyRow.AdjustType2 = strAdjType;
						ApplyRow.AdjustDesc2 = strAdjDesc;
					}
					else if(ApplyRow.IsAdjustCode3Null() || ApplyRow.AdjustCode3.ToString().Length == 0)
					{
						ApplyRow.AdjustCode3 = strAdjCode;
						ApplyRow.Adjustment3 = bAmt.ToString("#.00");
						ApplyRow.AdjustType3 = strAdjType;
						ApplyRow.AdjustDesc3 = strAdjDesc;
					}
				}
			}
			finally
			{
				// Every rowset opened above is disposed here on all paths, including the early
				// returns and the PPError throws.
				if ( null != ARCHRG )
				{
					((IDisposable) (ARCHRG)).Dispose();
					ARCHRG = null;
				}
				if ( null != ARFSCH )
				{
					((IDisposable) (ARFSCH)).Dispose();
					ARFSCH = null;
				}
				if ( null != ARPROC )
				{
					((IDisposable) (ARPROC)).Dispose();
					ARPROC = null;
				}
				if ( null != mrgb )
				{
					((IDisposable) (mrgb)).Dispose();
					mrgb = null;
				}
				if ( null != ARPPACTP )
				{
					((IDisposable) (ARPPACTP)).Dispose();
					ARPPACTP = null;
				}
				if ( null != SlideSchedules )
				{
					((IDisposable) (SlideSchedules)).Dispose();
					SlideSchedules = null;
				}
				if ( null != ARSFIR )
				{
					((IDisposable) (ARSFIR)).Dispose();
					ARSFIR = null;
				}
				if ( null != ARSFBK )
				{
					((IDisposable) (ARSFBK)).Dispose();
					ARSFBK = null;
				}
				if ( null != ARAJCD )
				{
					((IDisposable) (ARAJCD)).Dispose();
					ARAJCD = null;
				}
			}
		}
	
		/// <summary>
		/// Reports whether a sliding-fee discount could apply to the guarantor account. It returns
		/// true only when MRGB and PPACTP each return exactly one record, the guarantor's income is
		/// numeric and nonzero, family size is nonzero, and either the account type names a
		/// schedule or a default ARSFSC schedule exists. Unlike ApplyPaymentSlide, missing records
		/// give false rather than an exception.
		/// </summary>
		public static bool SlideDiscAvailable(int GTID, string AcctID)
		{
			bool retVal = false, discFound = false, fSchedAvail=false;
			DataRowset MRGB = null;
			DataRowset ARPPACTP = null;
			DataRowset SlideSchedules = null;
		
			try
			{
				MRGB = new DataRowset("MRGB");
				object[] keys = {GTID, AcctID};
				MRGB.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);

				if(MRGB.Count == 1)
				{
					MRGB.MoveFirst();
					ARPPACTP = new DataRowset("PPACTP");
					object[] keys2 = {MRGB["Acct_Type"].ToString()};
					ARPPACTP.GetRecordsByKey(2, keys2, 1, ReadDirection.Forward);
					if(ARPPACTP.Count == 1)
					{
						ARPPACTP.MoveFirst();					
						SlideSchedules = new DataRowset("ARSFSC");
						object[] keys3 = {"Y"};
						SlideSchedules.GetRecordsByKey(2, keys3, 1, ReadDirection.Forward);
						if(SlideSchedules.Count == 1)
							fSchedAvail = true; //Default Schedule available

						double income=0.0;
						if(StringContents.IsNumeric(MRGB["Income"].ToString()))
							income = double.Parse(MRGB["Income"].ToString());
						// Income that is not numeric counts as 0 and so makes the result false.
						retVal =  !((income == 0.0) || ((short)MRGB["Guar_FamilySize"] == 0));
						// The default schedule was read above whether or not it is needed. It
						// matters only when the account type's SlideFee_UID is 0.
						discFound = !((int)ARPPACTP["SlideFee_UID"] == 0) ? true : fSchedAvail;
					}
				}
			}
			finally
			{
				if ( null != MRGB )
				{
					((IDisposable) (MRGB)).Dispose();
					MRGB = null;
				}
				if ( null != ARPPACTP )
				{
					((IDisposable) (ARPPACTP)).Dispose();
					ARPPACTP = null;
				}
				if ( null != SlideSchedules )
				{
					((IDisposable) (SlideSchedules)).Dispose();
					SlideSchedules = null;
				}
			}

			return retVal && discFound;
		}
		
		/// <summary>
		/// Adds an account-level PayAdj row (ReferenceNumber 0, sequence 0) for the current row's
		/// account to the batch, along with a matching new-payment action row in ARBADT. It then
		/// copies the payment details over from the current row. Provider comes from the current
		/// operator, or from the guarantor's MRGU PVID when the operator has none; practice is the
		/// application's current practice, and the statement flag is "U".
		/// </summary>
		public static void AddToAcctPayment(LedgerItems.PayAdjRow CurrentRow, DataRowset BatchRowset)
		{
			int BatchUID = CurrentRow.Uid_Batch_Header;

			LedgerItems.PayAdjRow AddAcctRow = (LedgerItems.PayAdjRow)BatchRowset.Tables["PayAdj"].NewRow();
			
			AddAcctRow.Uid_Batch_Header = CurrentRow.Uid_Batch_Header;
			AddAcctRow.ReferenceNumber = 0;
			AddAcctRow.ReferenceNumber_Seq = 0;
			AddAcctRow.AccountID = CurrentRow.AccountID;
			// Set a bunch of stuff here
			AddAcctRow.Operator = ((TALVERELData._Operator)((TALVERELData._IApplication)BatchRowset.AppObject).CurrentOperator).OperatorID;

			// Add the ARBADT action row
			AddToAcctDetailRow(AddAcctRow, BatchRowset.Tables["ARBADT"]);

			// The ARBADT detail row has already been built from the header UID, the zero reference
			// numbers and the operator set above, so those must be assigned before that call. The
			// payment fields are copied only after the row is in the table.
			BatchRowset.Tables["PayAdj"].Rows.Add(AddAcctRow);

			// Now copy row values
			if(!CurrentRow.IsPayAdjAmountNull())
				AddAcctRow.PayAdjAmount = CurrentRow.PayAdjAmount;
			// Null columns of the current row are skipped, so the new row keeps its own value
			// there instead of receiving DBNull.
			if(!CurrentRow.IsByNull())
				AddAcctRow.By = CurrentRow.By;
			if(!CurrentRow.IsBankNumberNull())
				AddAcctRow.BankNumber = CurrentRow.BankNumber;
			if(!CurrentRow.IsCheckNumberNull())
				AddAcctRow.CheckNumber = CurrentRow.CheckNumber;
			if(!CurrentRow.IsClaimIDNull())
				AddAcctRow.ClaimID = CurrentRow.ClaimID;
			if(!CurrentRow.IsCreditCardExpireNull())
				AddAcctRow.CreditCardExpire = CurrentRow.CreditCardExpire;
			if(!CurrentRow.IsCreditCardNumberNull())
				AddAcctRow.CreditCardNumber = CurrentRow.CreditCardNumber;
			if(!CurrentRow.IsDefaultAdjCodeNull())
				AddAcctRow.DefaultAdjCode = CurrentRow.DefaultAdjCode;
			if(!CurrentRow.IsFromNull())
				AddAcctRow.From = CurrentRow.From;
			if(!CurrentRow.IsFromCarrierNull())
				AddAcctRow.FromCarrier = CurrentRow.FromCarrier;
			if(!CurrentRow.IsFromCarrierPlanNull())
				AddAcctRow.FromCarrierPlan = CurrentRow.FromCarrierPlan;
			if(!CurrentRow.IsGuarantorIDNull())
				AddAcctRow.GuarantorID = CurrentRow.GuarantorID;
			if(!CurrentRow.IsNoteNull())
				AddAcctRow.Note = CurrentRow.Note;
			if(!CurrentRow.IsPaymentCodeNull())
				AddAcctRow.PaymentCode = CurrentRow.PaymentCode;
			if(!CurrentRow.IsPatientIDNull())
				AddAcctRow.PatientID = CurrentRow.PatientID;
			if(!CurrentRow.IsPrintInsNoteNull())
				AddAcctRow.PrintInsNote = CurrentRow.PrintInsNote;

			AddAcctRow.Provider = ((TALVERELData._Operator)((TALVERELData._IApplication)BatchRowset.AppObject).CurrentOperator).Provider;
			// An empty operator provider falls back to the guarantor's PVID, which is "" when MRGU
			// does not return exactly one record.
			if(AddAcctRow.Provider.Length==0)
				AddAcctRow.Provider = GetColumnValueByKey(CurrentRow.GuarantorID.ToString(), "MRGU", "PVID");
			
			AddAcctRow.Practice = ((TALVERELData._IApplication)BatchRowset.AppObject).CurrentPractice;
			AddAcctRow.PatientStatement = "U";
		}		

		
		/// <summary>
		/// Stores a copay as hundredths in the plan record keyed by patient, account and 1: "15.50"
		/// becomes 1550 and is written as the text "1550". The conversion runs before the read, so
		/// a non-numeric CoPay throws FormatException before any record is touched. If the plan
		/// record is missing, nothing is written.
		/// </summary>
		public static void SetAcctPlanCoPay(long PTID, string AcctID, string CoPay)
		{
			double payment;
			DataRowset MRPT = null;

			try
			{
				payment = System.Convert.ToDouble(CoPay)*100;
				MRPT = new DataRowset("MRPT");
				object[] keys = {PTID, AcctID, 1};
				MRPT.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
				if(MRPT.Count == 1)
				{
					MRPT.Mode = DataRowsetModes.Suppress;				
					MRPT.MoveFirst();
					MRPT["Pat_Copay"] = payment.ToString();
					MRPT.Save("MRPT");
				}
			}
			finally
			{
				if ( null != MRPT )
				{
					((IDisposable) (MRPT)).Dispose();
					MRPT = null;
				}
			}
		}

		/// <summary>
		/// Returns the copay formatted with "$0.00" and sets AcctPlan from the same MRPT record
		/// (patient, account, 1). A stored Pat_Copay is in hundredths and is divided by 100, the
		/// inverse of SetAcctPlanCoPay, so "1550" returns "$15.50". A blank Pat_Copay falls back to
		/// the carrier copay when the record has no plan ID, and otherwise to the plan's copay and
		/// then the carrier's. With no MRPT record, AcctPlan becomes "" and "$0.00" is returned.
		/// </summary>
		public static string GetAcctPlanCoPay(long PTID, string AcctID, ref string AcctPlan)
		{
			string strCoPay;
			DataRowset MRPT = null;
			DataRowset PPPLAN = null;
			DataRowset PPCARR = null;
			object[] keys = {PTID, AcctID, 1};
			double dtlPayment=0.0;

			try
			{
				MRPT = new DataRowset("MRPT");
				MRPT.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
				if(MRPT.Count == 1)
				{
					MRPT.MoveFirst();
					AcctPlan = MRPT["Acct_Plan"].ToString();
					strCoPay = MRPT["Pat_Copay"].ToString();
					strCoPay = strCoPay.Trim();
					if(strCoPay.Length == 0)
					{
						string tmpCarrierID = MRPT["Carrier_ID"].ToString();
						string tmpPlanID = MRPT["Plan_ID"].ToString();
						if(tmpPlanID.Length == 0)
						{
							PPCARR = new DataRowset("PPCARR");
							object[] keys1 = {tmpCarrierID};
							PPCARR.GetRecordsByKey(1, keys1, 1, ReadDirection.Forward);
							if(PPCARR.Count == 1)
							{
								PPCARR.MoveFirst();
								string tmpPayment = PPCARR["Car_Copay_Amt"].ToString();
								if(StringContents.IsNumeric(tmpPayment))
									dtlPayment = double.Parse(tmpPayment);
						
							}
							PPCARR.Dispose();

							// Carrier and plan copays are used as read, without the division by
							// 100 applied to Pat_Copay.
							return dtlPayment.ToString("$0.00");

						}
						PPPLAN = new DataRowset("PPPLAN");
						object[] keys2 = {tmpCarrierID, tmpPlanID};
						PPPLAN.GetRecordsByKey(1, keys2, 1, ReadDirection.Forward);
						if(PPPLAN.Count == 1)
						{
							PPPLAN.MoveFirst();
							string tmpPayment = PPPLAN["Plan_Copay"].ToString();
							if(StringContents.IsNumeric(tmpPayment))
								dtlPayment = double.Parse(tmpPayment);
							else
							{
								// The carrier is consulted only when the plan's copay is not
								// numeric. If the plan record is missing, the copay stays at 0.
								PPCARR = new DataRowset("PPCARR");
								object[] keys1 = {tmpCarrierID};
								PPCARR.GetRecordsByKey(1, keys1, 1, ReadDirection.Forward);
								if(PPCARR.Count == 1)
								{
									PPCARR.MoveFirst();
									tmpPayment = PPCARR["Car_Copay_Amt"].ToString();
									if(StringContents.IsNumeric(tmpPayment))
										dtlPayment = double.Parse(tmpPayment);
						
								}
								PPCARR.Dispose();
							}
						}

						return dtlPayment.ToString("$0.00");
					}
					else
					{
						//
						// Important note... we don't 'default' everything if this value is, >for some reason<, 0.
						//
						if(StringContents.IsNumeric(strCoPay))
						{
							dtlPayment = double.Parse(strCoPay);
							dtlPayment = dtlPayment/100; //Converts without decimal to with decimal
							//DataIntegrity doesn't remove decimals on saving trusting on this conversion.
						}
						return dtlPayment.ToString("$0.00");
					}
				}
				else
					AcctPlan = "";

				return "$0.00";
			}
			finally
			{
				if ( null != MRPT )
				{
					((IDisposable) (MRPT)).Dispose();
					MRPT = null;
				}
				// PPCARR is disposed inline in each branch that opens it, so only MRPT and PPPLAN
				// are handled here.
				if ( null != PPPLAN )
				{
					((IDisposable) (PPPLAN)).Dispose();
					PPPLAN = null;
				}
			}
		}

		/// <summary>
		/// Returns "Last, First" from MRPA for the patient, or "" when the read does not yield
		/// exactly one record.
		/// </summary>
		public static string GetPatientName(int PTID)
		{
			string strName = "";
			DataRowset MRPA = new DataRowset("MRPA");
			object[] keys = {PTID};
			
			MRPA.GetRecordsByKey(1, keys, 1, ReadDirection.Forward);
			if(MRPA.Count == 1)
			{
				MRPA.MoveFirst();
				strName = MRPA["Pat_Last_name"].ToString() + ", " + MRPA["Pat_First_Name"].ToString();
			}
			MRPA.Dispose();
			return strName;
		}

		/// <summary>
		/// Builds the one-element charge array that the native logging routines take, from an
		/// ARCHRG row. Key columns are unboxed directly, so they must hold exactly int or short
		/// values. Julian dates become 8-character date text through TALVERELDateTime, flags take
		/// their first character, and text columns are passed through ToSpacePaddedCharArray at
		/// fixed widths. A flag whose column is empty keeps the structure's default character.
		/// </summary>
		public static tvbLedgerCharge[] ChargeRowToVbLedgerChargeArray(DataRow ChargeRow)
		{
			tvbLedgerCharge[] Charge = new tvbLedgerCharge[1] { new tvbLedgerCharge() };
			string Spaces = "";

			Charge[0].N_Chrg = (int)ChargeRow["N_Chrg"];
			Charge[0].N_Chrg_Seq = (int)ChargeRow["N_Chrg_Seq"];
			Charge[0].PTID = (int)ChargeRow["PTID"];
			Charge[0].GTID = (int)ChargeRow["GTID"];
			Charge[0].OPID = (int)ChargeRow["OPID"];
			Charge[0].N_Encounter = (int)ChargeRow["N_Encounter"];
			Charge[0].D_Start_PatAging = (int)ChargeRow["D_Start_PatAging"];
			Charge[0].AdjCode_UID = (int)ChargeRow["AdjCode_UID"];
			Charge[0].Fee_UID = (int)ChargeRow["Fee_UID"];
			Charge[0].Chrg_Units = (short)ChargeRow["Chrg_Units"];
			Charge[0].Chrg_Units_Req = (short)ChargeRow["Chrg_Units_Req"];

			Charge[0].D_Posting = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_Posting"]).ToString(), 8);
			Charge[0].D_ServiceFrom = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_ServiceFrom"]).ToString(), 8);
			Charge[0].D_ServiceTo = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_ServiceTo"]).ToString(), 8);
			Charge[0].D_Pat_Billed = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_Pat_Billed"]).ToString(), 8);
			Charge[0].D_Ins_Billed = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_Ins_Billed"]).ToString(), 8);
			Charge[0].D_System = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_System"]).ToString(), 8);
			Charge[0].D_Last_Changed = StringConvert.ToSpacePaddedCharArray(TALVERELDateTime.FromTALVERELJulian((int)ChargeRow["D_Last_Changed"]).ToString(), 8);

			// ToCharArray()[0] takes only the first character; a Chrg_Type of "N" sets 'N'.
			if(ChargeRow["Chrg_Type"].ToString() != "")
				Charge[0].Chrg_Type = ChargeRow["Chrg_Type"].ToString().ToCharArray()[0];
			if(ChargeRow["Ins_Claim_Info"].ToString() != "")
				Charge[0].Ins_Claim_Info = ChargeRow["Ins_Claim_Info"].ToString().ToCharArray()[0];
			if(ChargeRow["Rel_Plan1"].ToString() != "")
				Charge[0].Rel_Plan1 = ChargeRow["Rel_Plan1"].ToString().ToCharArray()[0];
			if(ChargeRow["Rel_Plan2"].ToString() != "")
				Charge[0].Rel_Plan2 = ChargeRow["Rel_Plan2"].ToString().ToCharArray()[0];
			if(ChargeRow["Rel_Plan3"].ToString() != "")
				Charge[0].Rel_Plan3 = ChargeRow["Rel_Plan3"].ToString().ToCharArray()[0];
			if(ChargeRow["Rel_Plan4"].ToString() != "")
				Charge[0].Rel_Plan4 = ChargeRow["Rel_Plan4"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_Statement"].ToString() != "")
				Charge[0].Chrg_Statement = ChargeRow["Chrg_Statement"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_Ins_Bill1"].ToString() != "")
				Charge[0].Chrg_Ins_Bill1 = ChargeRow["Chrg_Ins_Bill1"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_Ins_Bill2"].ToString() != "")
				Charge[0].Chrg_Ins_Bill2 = ChargeRow["Chrg_Ins_Bill2"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_Ins_Bill3"].ToString() != "")
				Charge[0].Chrg_Ins_Bill3 = ChargeRow["Chrg_Ins_Bill3"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_Ins_Bill4"].ToString() != "")
				Charge[0].Chrg_Ins_Bill4 = ChargeRow["Chrg_Ins_Bill4"].ToString().ToCharArray()[0];
			if(ChargeRow["AR_Type"].ToString() != "")
				Charge[0].AR_Type = ChargeRow["AR_Type"].ToString().ToCharArray()[0];
			if(ChargeRow["EEF_Post"].ToString() != "")
				Charge[0].EEF_Post = ChargeRow["EEF_Post"].ToString().ToCharArray()[0];
			if(ChargeRow["Outside"].ToString() != "")
				Charge[0].Outside = ChargeRow["Outside"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_COB"].ToString() != "")
				Charge[0].Chrg_COB = ChargeRow["Chrg_COB"].ToString().ToCharArray()[0];
			if(ChargeRow["Chrg_EPSDT"].ToString() != "")
				Charge[0].Chrg_EPSDT = ChargeRow["Chrg_EPSDT"].ToString().ToCharArray()[0];
			if(ChargeRow["Cross_Over"].ToString() != "")
				Charge[0].Cross_Over = ChargeRow["Cross_Over"].ToString().ToCharArray()[0];
			if(ChargeRow["Purch_Serv_Test"].ToString() != "")
				Charge[0].Purch_Serv_Test = ChargeRow["Purch_Serv_Test"].ToString().ToCharArray()[0];
		
			// The widths here, 11 for Acct_ID and 20 for the plan names, are the same ones
			// CalculateRow uses for those fields.
			Charge[0].Acct_ID = StringConvert.ToSpacePaddedCharArray(ChargeRow["Acct_ID"].ToString(), 11);
			Charge[0].Acct_Plan1 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Acct_Plan1"].ToString(), 20);
			Charge[0].Acct_Plan2 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Acct_Plan2"].ToString(), 20);
			Charge[0].Acct_Plan3 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Acct_Plan3"].ToString(), 20);
			Charge[0].Acct_Plan4 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Acct_Plan4"].ToString(), 20);
			Charge[0].Case_ID = StringConvert.ToSpacePaddedCharArray(ChargeRow["Case_ID"].ToString(), 20);
			Charge[0].Ref_Desc = StringConvert.ToSpacePaddedCharArray(ChargeRow["Ref_Desc"].ToString(), 50);
			Charge[0].Practice = StringConvert.ToSpacePaddedCharArray(ChargeRow["Practice_ID"].ToString(), 10);
			Charge[0].Dept = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dept_ID"].ToString(), 10);
			Charge[0].Batch_ID = StringConvert.ToSpacePaddedCharArray(ChargeRow["Batch_ID"].ToString(), 10);
			Charge[0].N_Ref_Auth = StringConvert.ToSpacePaddedCharArray(ChargeRow["N_Ref_Auth"].ToString(), 30);
			Charge[0].Proc_Code = StringConvert.ToSpacePaddedCharArray(ChargeRow["Proc_Code"].ToString(), 11);
			Charge[0].Modifier1 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Modifier1"].ToString(), 2);
			Charge[0].Modifier2 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Modifier2"].ToString(), 2);
			Charge[0].Modifier3 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Modifier3"].ToString(), 2);
			Charge[0].Modifier4 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Modifier4"].ToString(), 2);
			Charge[0].Dx_Code1 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dx_Code1"].ToString(), 10);
			Charge[0].Dx_Code2 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dx_Code2"].ToString(), 10);
			Charge[0].Dx_Code3 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dx_Code3"].ToString(), 10);
			Charge[0].Dx_Code4 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dx_Code4"].ToString(), 10);
			Charge[0].Dx_Code5 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dx_Code5"].ToString(), 10);
			Charge[0].Dx_Code6 = StringConvert.ToSpacePaddedCharArray(ChargeRow["Dx_Code6"].ToString(), 10);
			Charge[0].Chrg_PVID = StringConvert.ToSpacePaddedCharArray(ChargeRow["Chrg_PVID"].ToString(), 6);
			Charge[0].Place_Of_Service = StringConvert.ToSpacePaddedCharArray(ChargeRow["Place_Of_Service"].ToString(), 4);
			Charge[0].Location_Of_Service = StringConvert.ToSpacePaddedCharArray(ChargeRow["Location_Of_Service"].ToString(), 4);
			Charge[0].Chrg_Amt = StringConvert.ToSpacePaddedCharArray(ChargeRow["Chrg_Amt"].ToString(), 10);
			Charge[0].Pat_Portion = StringConvert.ToSpacePaddedCharArray(ChargeRow["Pat_Portion"].ToString(), 10);
			Charge[0].Pat_Paid = StringConvert.ToSpacePaddedCharArray(ChargeRow["Pat_Paid"].ToString(), 10);
			Charge[0].Ins_Paid = StringConvert.ToSpacePaddedCharArray(ChargeRow["Ins_Paid"].ToString(), 10);
			Charge[0].Pat_Adj = StringConvert.ToSpacePaddedCharArray(ChargeRow["Pat_Adj"].ToString(), 10);
			Charge[0].Ins_Adj = StringConvert.ToSpacePaddedCharArray(ChargeRow["Ins_Adj"].ToString(), 10);
			Charge[0].Next_Ins_Amt = StringConvert.ToSpacePaddedCharArray(ChargeRow["Next_Ins_Amt"].ToString(), 10);
			Charge[0].Track_Amt = StringConvert.ToSpacePaddedCharArray(ChargeRow["Track_Amt"].ToString(), 10);
			Charge[0].Chrg_Adj = StringConvert.ToSpacePaddedCharArray(ChargeRow["Chrg_Adj"].ToString(), 10);
			Charge[0].Chrg_Paid = StringConvert.ToSpacePaddedCharArray(ChargeRow["Chrg_Paid"].ToString(), 10);
			Charge[0].Chrg_Bal = StringConvert.ToSpacePaddedCharArray(ChargeRow["Chrg_Bal"].ToString(), 10); //Required for PstRead.
			Charge[0].Surface = StringConvert.ToSpacePaddedCharArray(ChargeRow["Surface"].ToString(), 5);
			Charge[0].Quadrant = StringConvert.ToSpacePaddedCharArray(ChargeRow["Quadrant"].ToString(), 2);
			Charge[0].Tooth = StringConvert.ToSpacePaddedCharArray(ChargeRow["Tooth"].ToString(), 2);
			Charge[0].Prov_Specialty = StringConvert.ToSpacePaddedCharArray(ChargeRow["Prov_Specialty"].ToString(), 10);
			Charge[0].Chrg_User_Flag = StringConvert.ToSpacePaddedCharArray(ChargeRow["Chrg_User_Flag"].ToString(), 2);
			
			//Pad these fields so data won't be overwritten within their respective structure strings
			Charge[0].Activity_Bal = StringConvert.ToSpacePaddedCharArray(Spaces, 12);
			Charge[0].Amount = StringConvert.ToSpacePaddedCharArray(Spaces, 12);
			Charge[0].Audit_Note = StringConvert.ToSpacePaddedCharArray(Spaces, 29);
			Charge[0].Chrg_Note = StringConvert.ToSpacePaddedCharArray(Spaces, 200);
			Charge[0].Dx1_Desc = StringConvert.ToSpacePaddedCharArray(Spaces, 100);
			Charge[0].Dx2_Desc = StringConvert.ToSpacePaddedCharArray(Spaces, 100);
			Charge[0].Dx3_Desc = StringConvert.ToSpacePaddedCharArray(Spaces, 100);
			Charge[0].Dx4_Desc = StringConvert.ToSpacePaddedCharArray(Spaces, 100);
			Charge[0].FromPost_Date = StringConvert.ToSpacePaddedCharArray(Spaces, 8);
			Charge[0].Ins_ID1 = StringConvert.ToSpacePaddedCharArray(Spaces, 30);
			Charge[0].Ins_ID2 = StringConvert.ToSpacePaddedCharArray(Spaces, 30);
			Charge[0].Ins_ID3 = StringConvert.ToSpacePaddedCharArray(Spaces, 30);
			Charge[0].Ins_ID4 = StringConvert.ToSpacePaddedCharArray(Spaces, 30);
			Charge[0].P1234 = StringConvert.ToSpacePaddedCharArray(Spaces, 6);
			Charge[0].Pat_Portion_Bal = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Charge[0].PatPayment = StringConvert.ToSpacePaddedCharArray(Spaces, 20);
			Charge[0].Proc_Desc = StringConvert.ToSpacePaddedCharArray(Spaces, 100);
			Charge[0].ProcIns = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Charge[0].ProcPayment = StringConvert.ToSpacePaddedCharArray(Spaces, 20);
			Charge[0].Treat_Note = StringConvert.ToSpacePaddedCharArray(Spaces, 30);

			return Charge;
		}


		/// <summary>
		/// Builds the one-element payment array passed to the audit and transaction routines when
		/// only a charge has changed. Every listed text field is filled from an empty string at its
		/// fixed width, and fields not listed keep what new tvbLedgerPayment() gives them.
		/// </summary>
		public static tvbLedgerPayment[] EmptyVbLedgerPaymentArray()
		{
			tvbLedgerPayment[] Payment = new tvbLedgerPayment[1] { new tvbLedgerPayment() };
			string Spaces = "";
			
			Payment[0].D_Posting = StringConvert.ToSpacePaddedCharArray(Spaces, 8);
			Payment[0].D_Pat_Statement = StringConvert.ToSpacePaddedCharArray(Spaces, 8);
			Payment[0].D_System = StringConvert.ToSpacePaddedCharArray(Spaces, 8);
			Payment[0].D_Last_Changed = StringConvert.ToSpacePaddedCharArray(Spaces, 8);
			Payment[0].Acct_ID = StringConvert.ToSpacePaddedCharArray(Spaces, 11);
			Payment[0].Case_ID = StringConvert.ToSpacePaddedCharArray(Spaces, 20);
			Payment[0].Batch_ID = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].PVID = StringConvert.ToSpacePaddedCharArray(Spaces, 6);
			Payment[0].Practice = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Dept = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Carrier_ID = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Acct_Plan = StringConvert.ToSpacePaddedCharArray(Spaces, 20);
			Payment[0].PayAdj_Code = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].PayAdj_Desc_Over = StringConvert.ToSpacePaddedCharArray(Spaces, 100);
			Payment[0].PayAdj_Note = StringConvert.ToSpacePaddedCharArray(Spaces, 30);
			Payment[0].Check_Number = StringConvert.ToSpacePaddedCharArray(Spaces, 30);
			Payment[0].Bank_Number = StringConvert.ToSpacePaddedCharArray(Spaces, 15);
			Payment[0].Credit_Card = StringConvert.ToSpacePaddedCharArray(Spaces, 16);
			Payment[0].Credit_Card_Exp = StringConvert.ToSpacePaddedCharArray(Spaces, 7);
			Payment[0].PayAdj_Amt = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Full_Amt = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Multiple_Amt = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Plan_Amt = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Approved_Amt = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].PatPayment = StringConvert.ToSpacePaddedCharArray(Spaces, 20);
			Payment[0].Amount = StringConvert.ToSpacePaddedCharArray(Spaces, 12);
			Payment[0].FromPost_Date = StringConvert.ToSpacePaddedCharArray(Spaces, 8);
			Payment[0].ProcIns = StringConvert.ToSpacePaddedCharArray(Spaces, 10);
			Payment[0].Activity_Bal = StringConvert.ToSpacePaddedCharArray(Spaces, 12);
			Payment[0].ProcPayment = StringConvert.ToSpacePaddedCharArray(Spaces, 20);
			Payment[0].P1234 = StringConvert.ToSpacePaddedCharArray(Spaces, 6);
			Payment[0].Audit_Note = StringConvert.ToSpacePaddedCharArray(Spaces, 29);

			return Payment;
		}


		//Helper functions

		private static System.Collections.Hashtable CalcPerAcctPayment(LedgerItems.PayAdjDataTable PayAdjItems)
		{
			// Sums the numeric PayAdjAmount of every row per AccountID string, for use as Full_Amt
			// in PostPayments. Null or non-numeric amounts are left out, so an account with only
			// such rows has no entry and its lookup yields null. Example: amounts "10" and "15.5"
			// for one account give 25.5.
			System.Collections.Hashtable htblPerAcctItems = new System.Collections.Hashtable();
			double dblPayAdj;
			string strAcctID;
			double dblCurAcctTotal;

			foreach(LedgerItems.PayAdjRow plRow in PayAdjItems.Rows)
			{
				if(!plRow.IsPayAdjAmountNull() && StringContents.IsNumeric(plRow.PayAdjAmount.ToString()))
				{
					dblPayAdj = double.Parse(plRow.PayAdjAmount);
					strAcctID = plRow.AccountID.ToString();
					// The Hashtable indexer returns null for a missing key. That separates the
					// first row seen for an account, which is added, from later rows, which update
					// the running total.
					if(htblPerAcctItems[strAcctID] != null)
					{
						dblCurAcctTotal = (double)htblPerAcctItems[strAcctID];
						htblPerAcctItems[strAcctID] = dblCurAcctTotal + dblPayAdj;
					}
					else
						htblPerAcctItems.Add(strAcctID, dblPayAdj);
				}
			}
			return htblPerAcctItems;
		}


		/// <summary>
		/// Appends a new-payment action row for the given PayAdj row to the batch's ARBADT table,
		/// numbering it one past the table's current row count.
		/// </summary>
		private static void AddToAcctDetailRow(LedgerItems.PayAdjRow ToAcctRow, System.Data.DataTable ARBADTTable)
		{
			DataRow NewARBADTRow = ARBADTTable.NewRow();

			NewARBADTRow["Uid_Batch_Header"] = ToAcctRow.Uid_Batch_Header;

			// Count is read before the Add, so a table holding 3 rows gives sequence 4. Rows.Count
			// also includes rows in the Deleted state, so deleted entries still take up numbers.
			NewARBADTRow["Detail_Sequence"] = ARBADTTable.Rows.Count + 1;

			NewARBADTRow["N_Chrg"] = ToAcctRow.ReferenceNumber;
			NewARBADTRow["N_Chrg_Seq"] = ToAcctRow.ReferenceNumber_Seq;
			NewARBADTRow["OPID"] = ToAcctRow.Operator;
			NewARBADTRow["Action_Type"] = Common.ActionNewPayment; //'PAYMENT
			NewARBADTRow["Action_Status"] = Common.ActionStatusNew;
			NewARBADTRow["Field_Name"] = "";
			NewARBADTRow["Field_Value"] = "";

			ARBADTTable.Rows.Add(NewARBADTRow);
		}

		
		/// <summary>
		/// Reads one column from the record found on key 1 using a single string key, and returns
		/// "" unless exactly one record comes back. AddToAcctPayment uses it to get the guarantor's
		/// provider.
		/// </summary>
		private static string GetColumnValueByKey(string key, string tableName, string columnName)
		{
			object[] keys = {key};
			
			string value = string.Empty;

			DataRowset ds = new DataRowset(tableName);
			
			ds.GetRecordsByKey(1, keys, 1, ReadDirection.Forward); 
			
			if(ds.Count == 1)
			{
				// View mode is set before the cursor moves. The value is only read here, and
				// nothing is saved.
				ds.Mode = DataRowsetModes.View;
				ds.MoveFirst();
				value = ds[columnName].ToString();
			}

			ds.Dispose();
			
			return value;
		}
	}
}
