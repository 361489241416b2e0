using System;
using System.Data;
using System.Windows.Forms;
using TALVEREL.CommonProcs;
using TALVERELData;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	/// <summary>
	/// Column-change handlers for payment and adjustment rows. Each takes the rowset, the change
	/// event and an error collector, and returns false only when the value is rejected.
	/// </summary>
	public class PaymentValidator : Validator
	{
		private const string STMT_STAT_UNBILLED						= "U";
		private const string STMT_STAT_PAID							= "P";
		private const string STMT_STAT_HOLD							= "H";
		private const string STMT_STAT_DO_NOT_BILL					= "X";
		private const string STMT_STAT_REMAINDER					= "R";
		private const string STMT_STAT_PAID_AT_TIME_OF_SERVICE		= "T";
		private const string STMT_STAT_REMAINDER_AT_TIME_OF_SERVICE	= "S";
		private const string INS_STAT_BILLED						= "B";
		private const string INS_STAT_COVERED_BY_OTHER				= "C";
		private const string INS_STAT_DEDUCTIBLE_NOT_MET			= "D";
		private const string INS_STAT_ADDED_TO_ECS					= "E";
		private const string INS_STAT_INS_FAIL_TO_PAY				= "F";
		private const string INS_STAT_HOLD							= "H";
		private const string INS_STAT_INCOMPLETE					= "I";
		private const string INS_STAT_MIN_NOT_MET					= "M";
		private const string INS_STAT_DENIED						= "N";
		private const string INS_STAT_OWED_BY_PATIENT				= "O";
		private const string INS_STAT_PAID							= "P";
		private const string INS_STAT_REMAINDER						= "R";
		private const string INS_STAT_PAID_AT_TOS_PARTIAL			= "S";
		private const string INS_STAT_PAID_AT_TOS_FULL				= "T";
		private const string INS_STAT_UNBILLED						= "U";
		/// <summary>
		/// The insurance do-not-bill code is a single space, not "X". "X" is the crossover
		/// do-not-bill code.
		/// </summary>
		private const string INS_STAT_DO_NOT_BILL					= " ";
		private const string INS_STAT_XOVER_DO_NOT_BILL				= "X";

		/// <summary>
		/// Adjustment type code for a credit. Only credit adjustments change the charge balance and
		/// the batch credit totals.
		/// </summary>
		private const string CREDIT	= "C";

		public PaymentValidator()
		{}

		/// <summary>
		/// When the pay/adj amount or one of the three adjustments changes 
		/// this event updates the remainder field with the charge balance.
		/// </summary>
		public bool Trigger_Update_Remainder(DataRowset Caller, 
											 DataColumnChangeEventArgs Args,
											 ValidationErrors ValErr)
		{
			LedgerItems.PayAdjRow objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;

			// A zero reference number means the row is not tied to a charge, so there is no
			// balance to show and Remainder is left as it is.
			if (objLedgerItem.ReferenceNumber != 0)
				objLedgerItem.Remainder = CalculateChargeBalance(objLedgerItem).ToString();

			return true;
		}

		/// <summary>
		/// This trigger is fired when the pay/adj amount or one of the three adjustments 
		/// changes and updates the caption in the payment class.
		/// </summary>
		public bool Trigger_Update_Totals(DataRowset Caller, 
										  DataColumnChangeEventArgs Args,
										  ValidationErrors ValErr)
		{
			// Vars
			double dblTotalPayAdj	= 0;
			double dblTotalAdj1		= 0;
			double dblTotalAdj2		= 0;
			double dblTotalAdj3		= 0;
			// Reused for each of the three adjustments. It holds the parsed amount, or 0 when the
			// type is missing or is not a credit.
			double dblAdjAdder		= 0;

			// Get the Uid_batch_header for the current batch
			LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;
			// Totals cover every row of this batch header, not just the row that changed, so a
			// single edit refreshes the whole batch.
			long	lngHeaderUid	= objLedgerItem.Uid_Batch_Header;

			// Now read all records out into a dataset			
			foreach (LedgerItems.PayAdjRow dr in Args.Row.Table.Select("Uid_Batch_Header = " + lngHeaderUid.ToString()))
			{
				// Update the captions within the payment class
				if (!(dr.IsPayAdjAmountNull()) && StringContents.IsNumeric(dr.PayAdjAmount))
					dblTotalPayAdj += double.Parse(dr.PayAdjAmount);

				if (!(dr.IsAdjustment1Null()) && StringContents.IsNumeric(dr.Adjustment1))
				{
					// Only credit adjustments count toward the batch totals. With Adjustment1 = 10
					// and type "C" the total grows by 10, and with any other type or no type it
					// grows by 0.
					dblAdjAdder = double.Parse(dr.Adjustment1);
					if (!dr.IsAdjustType1Null())
					{
						if (dr.AdjustType1 != CREDIT)
							dblAdjAdder = 0;
					}
					else
						dblAdjAdder = 0;
					
					dblTotalAdj1 += dblAdjAdder;
				}
			
				if (!(dr.IsAdjustment2Null()) && StringContents.IsNumeric(dr.Adjustment2))
				{
					dblAdjAdder = double.Parse(dr.Adjustment2);
					if (!dr.IsAdjustType2Null())
					{
						if (dr.AdjustType2 != CREDIT)
							dblAdjAdder = 0;
					}
					else
						dblAdjAdder = 0;
					dblTotalAdj2 += dblAdjAdder;
				}
			
				if (!(dr.IsAdjustment3Null()) && StringContents.IsNumeric(dr.Adjustment3))
				{
					dblAdjAdder = double.Parse(dr.Adjustment3);
					if (!dr.IsAdjustType3Null())
					{
						if (dr.AdjustType3 != CREDIT)
							dblAdjAdder = 0;
					}
					else
						dblAdjAdder = 0;
					dblTotalAdj3 += dblAdjAdder;
				}
			}
	
			// The order of the parameters is header uid, pay/adj total, then adjustment totals 1
			// to 3. Whatever handles the "Totals" notification reads them by position.
			object[] oParams = {lngHeaderUid, dblTotalPayAdj, dblTotalAdj1, dblTotalAdj2, dblTotalAdj3};
			Caller.RaiseNotification("Totals", oParams);
			return true;
		}
		
		/// <summary>
		/// Set the P1234 field on the enter payments form.
		/// </summary>
		/// <param name="Caller"></param>
		/// <param name="Args"></param>
		/// <param name="ValErr"></param>
		/// <returns></returns>
		public bool Trigger_Update_P1234(DataRowset Caller, 
										 DataColumnChangeEventArgs Args,
										 ValidationErrors ValErr)
		{
			//Get objects from the collection.
			LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;

			//Set vars.
			string	strBeginNewClaim	= "";
			// Each status defaults to a single space so that the combined field keeps a fixed
			// column for every status even when one is null.
			string	strP1234			= " ";
			string	strPatientStatement	= " ";
			string	strInsBilled1		= " ";
			string	strInsBilled2		= " ";
			string	strInsBilled3		= " ";
			string	strInsBilled4		= " ";

			//Check for values in fields.
			if (!objLedgerItem.IsBeginNewClaimNull() && objLedgerItem.BeginNewClaim == "Y")
				strBeginNewClaim = "*";

			if (!objLedgerItem.IsPatientStatementNull()) 
				strPatientStatement = objLedgerItem.PatientStatement;
			
			if (!objLedgerItem.IsInsBilled1Null())
				strInsBilled1 = objLedgerItem.InsBilled1;

			if (!objLedgerItem.IsInsBilled2Null())
				strInsBilled2 = objLedgerItem.InsBilled2;

			if (!objLedgerItem.IsInsBilled3Null())
				strInsBilled3 = objLedgerItem.InsBilled3;

			if (!objLedgerItem.IsInsBilled4Null())
				strInsBilled4 = objLedgerItem.InsBilled4;
			
			// The layout is patient status, then insurers 1 to 4, then "*" for a new claim. For
			// example "P", "B", "U", " ", " " with a new claim gives "PBU  *".
			objLedgerItem.P1234 = strPatientStatement + strInsBilled1 + strInsBilled2 + strInsBilled3 + strInsBilled4 + strBeginNewClaim;

			return true;
		}

		/// <summary>
		/// When the pay/adj amount changes, set billing status appropriately.
		/// </summary>
		public bool Trigger_Update_BillStatus(DataRowset Caller, 
											  DataColumnChangeEventArgs Args,
											  ValidationErrors ValErr)
		{
			// This method gets and updates the pay_adj_status field when 
			// the associated amount field changes.
			DataRowset	objARCHRG		= null;
			// Defaults to level 1 when the payer matches none of the four plan names, so an
			// unmatched insurer is treated as the primary.
			int			intPayer		= 1;
			string		strStatus		= "";
			string		strPayAdjAmount	= "";

			try
			{
				//Get the row object.
				LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;
				
				//Get the payer.  For now just assume that if it is not patient it is
				//insurance.  In the future there may be other payment sources.
				string	strPayer	= objLedgerItem.From.ToString();

				//Get the amount.
				if (!objLedgerItem.IsPayAdjAmountNull())
					strPayAdjAmount = objLedgerItem.PayAdjAmount.ToString();
				else
					strPayAdjAmount = "";

				//Check for insurance payers other than patient.
				if (strPayer != "PATIENT" && objLedgerItem.ReferenceNumber != 0)
				{
					// A non-empty insurance amount marks that insurer paid. A blank amount
					// restores all statuses from the stored charge record.
					if (strPayAdjAmount != "")
					{
						//Get the payer level.
						for (int i = 1; i <= 4; i++)
						{
							//Check for match.
							if (Args.Row["AcctPlanName" + i.ToString()].ToString() == strPayer)
							{
								intPayer = i;
								break;
							}
						}
						
						//Get the insurance status.
						strStatus = objLedgerItem["InsBilled" + intPayer.ToString()].ToString();

						//Update the billing status.
						if (strStatus != INS_STAT_PAID)
							objLedgerItem["InsBilled" + intPayer.ToString()] = INS_STAT_PAID;

						//Set next payer to unbilled if it is hold.
						if (intPayer != 4)
						{
							//Get next payer.
							int intNext = intPayer + 1;
							// Releasing a held next-level insurer lets the claim move on to that
							// payer once the current level is paid.
							string	strCarry = objLedgerItem["InsBilled" + intNext.ToString()].ToString();

							//Set it if it needs to be set.
							if (strCarry == INS_STAT_HOLD)
								objLedgerItem["InsBilled" + intNext.ToString()] = INS_STAT_UNBILLED;
						}

						//Do logic to determine if there are other statuses which determine 
						//that the item is paid.	
						bool blnPaid = true;

						//Check each payer.
						for (intPayer = 1; intPayer <= 4; intPayer++)
						{
							//get the current payer.
							strStatus = objLedgerItem["InsBilled" + intPayer.ToString()].ToString().Trim();

							//Check for a value.
							if (strStatus.Length > 0)
							{
								//Check for paid status.
								if ((strStatus != INS_STAT_PAID) &&
									(strStatus != INS_STAT_DEDUCTIBLE_NOT_MET) &&
									(strStatus != INS_STAT_INS_FAIL_TO_PAY) &&
									(strStatus != INS_STAT_DENIED))
								{
									blnPaid = false;
									break;
								}
							}
							else
							{
								break;
							}
						}

						//Update the statement if it has changed and by rule should have changed.
						if (blnPaid && objLedgerItem.PatientStatement.ToString() == STMT_STAT_HOLD)
							objLedgerItem.PatientStatement = STMT_STAT_UNBILLED;
					}
					else
					{	
						//Reset the charge portion of the record.
						objARCHRG	= new DataRowset("ARCHRG");

						// Charge key values are account, reference number, a fixed "N", and
						// reference sequence. Statuses are copied back only on an exact single
						// match.
						object[] oValues = {objLedgerItem.AccountID,
												objLedgerItem.ReferenceNumber,
												"N",
												objLedgerItem.ReferenceNumber_Seq};
						objARCHRG.GetRecordsByKey(1,oValues,1,ReadDirection.Forward);

						if (objARCHRG.Count == 1)
						{
							objARCHRG.MoveFirst();
								
							objLedgerItem["PatientStatement"]	= objARCHRG["Chrg_Statement"];
							objLedgerItem["InsBilled1"]		= objARCHRG["Chrg_Ins_Bill1"];
							objLedgerItem["InsBilled2"]		= objARCHRG["Chrg_Ins_Bill2"];
							objLedgerItem["InsBilled3"]		= objARCHRG["Chrg_Ins_Bill3"];
							objLedgerItem["InsBilled4"]		= objARCHRG["Chrg_Ins_Bill4"];
						}
						// Disposed here and again in finally. The finally block checks for null
						// but does not see this earlier dispose.
						objARCHRG.Dispose();
					}
				}
				//If the payer is the patient and the payment is coming from there.
				else if (strPayer == "PATIENT" && objLedgerItem.ReferenceNumber != 0)
				{
					//Set vars.
					strStatus				= objLedgerItem.PatientStatement.ToString();
					// A patient billing date separates billed states ("P" and "R") from
					// time-of-service states ("T" and "S").
					bool blnHasBilled		= !objLedgerItem.IsDatePatBilledNull() && objLedgerItem.DatePatBilled.ToString().Length > 0;
					bool blnHasPort			= !objLedgerItem.IsPatientPortionNull() && StringContents.IsNumeric(objLedgerItem.PatientPortion);
					double dblPatientPortion= 0;
					if (!objLedgerItem.IsPatientPortionNull() && StringContents.IsNumeric(objLedgerItem.PatientPortion))
						dblPatientPortion = double.Parse(objLedgerItem.PatientPortion);
					double dblPayAdjAmount	= 0;
					if (!objLedgerItem.IsPayAdjAmountNull() && StringContents.IsNumeric(objLedgerItem.PayAdjAmount))
						dblPayAdjAmount = double.Parse(objLedgerItem.PayAdjAmount);
					double dblPatPaid		= 0;
					if (!objLedgerItem.IsPatPaidNull() && StringContents.IsNumeric(objLedgerItem.PatPaid))
						dblPatPaid = double.Parse(objLedgerItem.PatPaid);
				
					//Check for previous bills.
					if (blnHasBilled)
					{
						//Check for available portion.
						if (blnHasPort)
						{
							//Update billing status.
							if (dblPatientPortion - dblPayAdjAmount - dblPatPaid <= 0)
							{
								if (strStatus != STMT_STAT_PAID)
									objLedgerItem.PatientStatement = STMT_STAT_PAID;
							}
							else
							{
								if (strStatus != STMT_STAT_REMAINDER)
									objLedgerItem.PatientStatement = STMT_STAT_REMAINDER;
							}
						}
						else
						{
							//Update billing status.
							if (strStatus != STMT_STAT_PAID)
								objLedgerItem.PatientStatement = STMT_STAT_PAID;
						}
					}
					else
					{					
						//Check for available portion.
						if (blnHasPort)
						{
							//Update billing status.
							if (dblPatientPortion - dblPayAdjAmount - dblPatPaid <= 0)
							{
								if (strStatus != STMT_STAT_PAID_AT_TIME_OF_SERVICE)
									objLedgerItem.PatientStatement = STMT_STAT_PAID_AT_TIME_OF_SERVICE;
							}
							else
							{
								if (strStatus != STMT_STAT_REMAINDER_AT_TIME_OF_SERVICE)
									objLedgerItem.PatientStatement = STMT_STAT_REMAINDER_AT_TIME_OF_SERVICE;
							}
						}
						else
						{	
							//Update billing status.
							if (strStatus != STMT_STAT_PAID_AT_TIME_OF_SERVICE)
								objLedgerItem.PatientStatement = STMT_STAT_PAID_AT_TIME_OF_SERVICE;
						}
					}
				}
			}
			finally
			{
				if (objARCHRG != null)
				{
					objARCHRG.Dispose();
					objARCHRG = null;
				}
			}	
			
			return true;
		}
		
		public bool Trigger_Add_ARBADT(DataRowset Caller, 
										DataColumnChangeEventArgs Args,
										ValidationErrors ValErr)
		{
			// Rows flagged SuppressDetail produce no change-detail record.
			if (Args.Row["SuppressDetail"] != System.DBNull.Value && (bool)Args.Row["SuppressDetail"])
				return true;

			DataTable oTable	= Caller.Tables["ARBADT"];
			int intSeq			= 0;
			// The new detail sequence is one above the highest present, starting at 1 when the
			// table is empty. Sequences 5 and 7 give 8.
			for(int x = 0; x < oTable.Rows.Count; x++)
			{
			  if((int)oTable.Rows[x]["Detail_Sequence"] > intSeq)
			    intSeq = (int)oTable.Rows[x]["Detail_Sequence"];
			}
			intSeq++;

			DataRow drNew	= oTable.NewRow();
			drNew["Uid_Batch_Header"]	= Args.Row["Uid_Batch_Header"];
			drNew["Detail_Sequence"]	= intSeq;
			drNew["N_Chrg"]				= Args.Row["ReferenceNumber"];
			drNew["N_Chrg_Seq"]			= Convert.ToInt32(Args.Row["ReferenceNumber_Seq"]);
			// The current operator ID is stored on each detail row so that every field change
			// records who made it.
			drNew["OPID"]				= ((_Operator)((_IApplication)Caller.AppObject).CurrentOperator).OperatorID;
			drNew["Action_Type"]		= Common.ActionEditValue;
			drNew["Action_Status"]		= Common.ActionStatusNew;
			drNew["Field_Name"]			= Args.Column.ColumnName;
			string	DetailValue	= "";
			// A null proposed value is stored as an empty string.
			if(Args.ProposedValue != null)
				DetailValue = Args.ProposedValue.ToString();
			drNew["Field_Value"]		= DetailValue;

			oTable.Rows.Add(drNew);

			return true;
		}


		public bool Trigger_Add_Priority_ARBADT(DataRowset Caller, 
									DataColumnChangeEventArgs Args,
									ValidationErrors ValErr)
		{
			if (Args.Row["SuppressDetail"] != System.DBNull.Value && (bool)Args.Row["SuppressDetail"])
				return true;

			// Priority details take sequences below the lowest present, capped at 0. An empty
			// table gives 0, and a lowest of -2 gives -3. This puts them ahead of the normal
			// details, which start at 1.
			int intSeq			= 1;
			DataTable oTable	= Caller.Tables["ARBADT"];
			for(int x = 0; x < oTable.Rows.Count; x++)
			{
			  if((int)oTable.Rows[x]["Detail_Sequence"] < intSeq)
			    intSeq = (int)oTable.Rows[x]["Detail_Sequence"];
			}
			intSeq--;

			DataRow drNew	= oTable.NewRow();
			drNew["Uid_Batch_Header"]	= Args.Row["Uid_Batch_Header"];
			drNew["Detail_Sequence"]	= intSeq;
			drNew["N_Chrg"]				= Args.Row["ReferenceNumber"];
			drNew["N_Chrg_Seq"]			= Convert.ToInt32(Args.Row["ReferenceNumber_Seq"]);
			drNew["OPID"]				= ((_Operator)((_IApplication)Caller.AppObject).CurrentOperator).OperatorID;
			drNew["Action_Type"]		= Common.ActionEditValue;
			drNew["Action_Status"]		= Common.ActionStatusNew;
			drNew["Field_Name"]			= Args.Column.ColumnName;
			string	DetailValue	= "";
			if(Args.ProposedValue != null)
				DetailValue = Args.ProposedValue.ToString();
			drNew["Field_Value"]		= DetailValue;

			oTable.Rows.Add(drNew);

			return true;
		}


		public bool Validate_PayAdjAmount(DataRowset Caller, 
										  DataColumnChangeEventArgs Args,
										  ValidationErrors ValErr)
		{
			// Local vars
			bool blnValid			= true;

			// Date type vars
			double	dblAdjustmentBal= 0;
			double	dblPortionBal	= 0;
			bool	blnNegBalOk = false;

			//Get the object from the collection, so it can be typed.
			LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;

			// We only edit the payadj amount if the reference number is not zero
			if (objLedgerItem.ReferenceNumber == 0) return true;

			string	strPayer	= objLedgerItem.From.ToString();


			//If the payer is not the patient.
			int intLevel;
			string strInsBilled;
			if(strPayer != "PATIENT")
			{
				for (intLevel = 1; intLevel <= 4; intLevel++)
				{
					//Look for a match.
					if (Args.Row["AcctPlanName" + intLevel.ToString()].ToString() == strPayer)
					{
						//Get the insurance status.
						strInsBilled = Args.Row["InsBilled" + intLevel.ToString()].ToString();

						//Check for the unbilled condition.
						if (strInsBilled == INS_STAT_UNBILLED || strInsBilled == "")
						{
							// An insurer can only be paid on a charge already billed to it. An
							// unbilled or blank status at the matched level is rejected.
							ValErr.AddValidationError("Cannot apply insurance payment to unbilled charge.", "PayAdjAmount", ValidationResults.Information);
							blnValid = false;
						}

						break;
					}
				}
			}

			//Go back and check against the charge balance instead.
			//We need to check things since we don't yet know if 
			//they might be playing games with the calculated fields.
			double dblRemainder = CalculateChargeBalance(objLedgerItem);

			//Check the remainder for negative amounts.
			if (dblRemainder < 0)
			{
				//Check if negative balances are permitted.
				if (((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).PermitNegBalances == true)
				{
					//Manual override per user on this bill.
					if (((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).PermitNegBalancesWarning && 
						objLedgerItem.NegbalWarning == false)
					{
						// With negative balances permitted, both answers accept the value. Only
						// Yes sets NegbalWarning, which stops the prompt from showing again for
						// this row.
						if (MessageBox.Show ("Warning: Charge has a negative balance. " + 
							"Balance will be credited to the patient. OK to continue?", 
							"Negative Charge Balance", MessageBoxButtons.YesNo,
							MessageBoxIcon.Question, 
							MessageBoxDefaultButton.Button1) == DialogResult.Yes)
						{
							objLedgerItem.NegbalWarning = true;
							blnNegBalOk = true;
						}
						else
						{
							blnNegBalOk = true;
						}
					}
					else
					{
						blnNegBalOk = true;
					}
				}

				//Check the setting.
				if (!blnNegBalOk)
				{
					ValErr.AddValidationError("The total payment amount " +
						"cannot exceed the balance of the charge.",
						"PayAdjAmount",
						ValidationResults.Information);
					blnValid = false;
				}
			}

			// Get the payment amount (assume it is a credit to the account)
			double dblPayAmount = 0;
			if (!objLedgerItem.IsPayAdjAmountNull() && StringContents.IsNumeric(objLedgerItem.PayAdjAmount))
				dblPayAmount = double.Parse(objLedgerItem.PayAdjAmount);

			bool blnHasPortion;

			// Make sure there is a patient portion on this charge
			blnHasPortion = (!objLedgerItem.IsPatientPortionNull() && (StringContents.IsNumeric(objLedgerItem.PatientPortion)));
			
			bool IsPatient = false;
			if (strPayer == "PATIENT")
				IsPatient = true;

			if (blnHasPortion)
			{
				double dblChargeAmount = 0;	
				double dblInsAdj = 0;		
				double dblInsPaid = 0;		
					
				//Get the charge amount.			
				if (!objLedgerItem.IsChargeAmountNull() && StringContents.IsNumeric(objLedgerItem.ChargeAmount))
					dblChargeAmount = double.Parse(objLedgerItem.ChargeAmount);

				//Get the original patient portion.			
				if (!objLedgerItem.IsPatientPortionNull() && StringContents.IsNumeric(objLedgerItem.PatientPortion))
					dblPortionBal = double.Parse(objLedgerItem.PatientPortion);

				//Get the amounts paid and adjusted by insurance.
				if (!objLedgerItem.IsInsPaidNull() && StringContents.IsNumeric(objLedgerItem.InsPaid))
					dblInsPaid = double.Parse(objLedgerItem.InsPaid);
				if (!objLedgerItem.IsInsAdjNull() && StringContents.IsNumeric(objLedgerItem.InsAdj))
					dblInsAdj = double.Parse(objLedgerItem.InsAdj);

				//Add 1, 2, and 3 adjustments if they do not affect the patient.
				for (int i=1; i <= 3; i++)
				{
					if (objLedgerItem["AdjustPatPort" + i.ToString()].ToString() == "N")
					{
						if (StringContents.IsNumeric(objLedgerItem["Adjustment" + i.ToString()].ToString()))
							dblInsAdj += double.Parse(objLedgerItem["Adjustment" + i.ToString()].ToString());
					}
				}	

				//Get the remaining balances.
				dblAdjustmentBal = dblChargeAmount - dblPortionBal - dblInsPaid - dblInsAdj;

				//Do different validity checks for insurance and patient.
				if (IsPatient)
				{
					// A patient payment fails when the remaining balance is smaller than the open
					// insurance share, meaning it reached into that share.
					if ((dblRemainder - dblAdjustmentBal) < 0)
					{
						ValErr.AddValidationError("The payment amount cannot exceed the patient portion balance.",
							"PayAdjAmount",
							ValidationResults.Information);
						blnValid = false;
					}
				}
				else
				{
					if (dblPayAmount > dblAdjustmentBal)
					{
						if (((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).PermitNegBalances == true)
						{
							//Manual override per user on this bill.
							if (((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).PermitNegBalancesWarning && 
								objLedgerItem.NegbalWarning == false)
							{
								if (MessageBox.Show ("Warning: Charge has a negative balance. " + 
									"Balance will be credited to the patient. OK to continue?", 
									"Negative Charge Balance", MessageBoxButtons.YesNo,
									MessageBoxIcon.Question, 
									MessageBoxDefaultButton.Button1) == DialogResult.Yes)
								{
									objLedgerItem.NegbalWarning = true;
									blnNegBalOk = true;
								}
								else
								{
									blnNegBalOk = true;
								}
							}
							else
							{
								blnNegBalOk = true;
							}
						}

						//Check the setting.
						if (!blnNegBalOk)
						{
							ValErr.AddValidationError("The payment amount cannot exceed the insurance portion.",
								"PayAdjAmount",
								ValidationResults.Information);
							blnValid = false;
						}
					}
				}
			}

			//Check for a negative number.
			if (dblPayAmount < 0)
			{
				double dblPatPaid = 0;
				double dblInsPaid = 0;

				//Get previous payments.
				if (!objLedgerItem.IsPatPaidNull() && StringContents.IsNumeric(objLedgerItem.PatPaid))
					dblPatPaid = double.Parse(objLedgerItem.PatPaid);

				if (!objLedgerItem.IsInsPaidNull() && StringContents.IsNumeric(objLedgerItem.InsPaid))
					dblInsPaid = double.Parse(objLedgerItem.InsPaid);
				
				//Check for the payer.
				if (IsPatient)
				{
					//Do patient checks.
					if (dblPayAmount + dblPatPaid < 0)
					{
						ValErr.AddValidationError("Negative payment amounts can not be greater " +
												  "than previously applied amounts.",
							"PayAdjAmount",
							ValidationResults.Information);
						blnValid = false;
					}
				}
				else
				{
					//Do insurance checks.
					if (dblPayAmount + dblInsPaid < 0)
					{
						ValErr.AddValidationError("Negative payment amounts can not be greater " +
												  "than previously applied amounts.",
							"PayAdjAmount",
							ValidationResults.Information);
						blnValid = false;
					}
				}
			}

			//Make adjustment if they don't want zero amounts stored.
			if (!objLedgerItem.IsPayAdjAmountNull() && objLedgerItem.PayAdjAmount.Length != 0 &&
				dblPayAmount == 0 && ((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).LedgerPaymentsZero == false)
			{
				// A zero amount is blanked unless the ledger settings allow stored zero payments.
				// Blanking re-fires the change events on this column.
				objLedgerItem.PayAdjAmount = "";
			}

			//Kickoff the validate logic for PatPort and InsPort.
			if (Args.Column.ColumnName != "PayAdjAmount") 
			{
				Args.Row.SetColumnError("PayAdjAmount", "");
				Caller.RaiseValidate("PayAdjAmount");
			}
			return blnValid;
		}

		public bool Validate_PatientPortion(DataRowset Caller, 
											DataColumnChangeEventArgs Args, 
											ValidationErrors ValErr)
		{			
			// Local vars
			bool	blnValid		= true;
			
			// Date type vars
			double	dblPortion		= 0;
			double	dblCharge		= 0;

			//Get the row object.		
			LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;

			//Check for the I transaction.
			if (objLedgerItem.IsPatientPortionNull() || objLedgerItem.PatientPortion == "")
			{
				blnValid = true;
				objLedgerItem.UpdateCharge = true;
			}
			else
			{
				//Get the numbers.
				if (!objLedgerItem.IsPatientPortionNull() && StringContents.IsNumeric(objLedgerItem.PatientPortion))
					dblPortion = double.Parse(objLedgerItem.PatientPortion);
				if (!objLedgerItem.IsChargeAmountNull() && StringContents.IsNumeric(objLedgerItem.ChargeAmount))
					dblCharge = double.Parse(objLedgerItem.ChargeAmount);

				//See if the proposed patient portion is more than the charge amount.			
				if (dblPortion > dblCharge || dblPortion < 0)
				{
					ValErr.AddValidationError("The patient portion must be >= to 0 and <= the total amount of the charge.",
												Args.Column.ColumnName, 
												ValidationResults.Information);
					blnValid = false;
				}
				else
				{
					//If it is valid, update the charge portion.
					objLedgerItem.UpdateCharge = true;
				}
			}

			//Kickoff the validate logic for PatPort and InsPort.
			if (Args.Column.ColumnName != "PatientPortion") 
			{
				Args.Row.SetColumnError("PatientPortion", "");
				Caller.RaiseValidate("PatientPortion");
			}

			return blnValid;
		}
		
		public bool Validate_AdjustmentCode(DataRowset Caller, 
											DataColumnChangeEventArgs Args, 
											ValidationErrors ValErr)
		{
			DataRowset	objARAJCD	= null;
			bool		blnValid	= true;

			try
			{
				//Get the object from the collection, so it can be typed.
				LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;

				string	strAdjustCode	= Args.ProposedValue.ToString();
				// The adjustment slot comes from the last character of the column name, so
				// "AdjustCode2" gives 2. The name must end in a digit.
				int		intAdjustSeq   	= Convert.ToInt32(Args.Column.ColumnName.Substring(Args.Column.ColumnName.Length - 1));
				
				//Blank editors should get blank type.
				if (strAdjustCode == "")
				{
					objLedgerItem["AdjustType" + intAdjustSeq.ToString()] ="";
					blnValid = true;
				}
				else
				{
					//Look up the adjustment code.
					objARAJCD = new DataRowset("ARAJCD");
					object[] oKeys = {strAdjustCode};
					objARAJCD.GetRecordsByKey(2,oKeys,1,ReadDirection.Forward);

					//Need a code match.
					if (objARAJCD.Count != 1)
					{
						ValErr.AddValidationError("Invalid Adjustment Code.", 
							Args.Column.ColumnName, 
							ValidationResults.Information);
						blnValid = false;
					}
					else
					{
						objARAJCD.MoveFirst();
						// Track-only codes get type "T", which the balance calculation ignores.
						// Other codes take their credit/debit type.
						if (objARAJCD["Adj_Track_Only"].ToString() == "N")
							objLedgerItem["AdjustType" + intAdjustSeq.ToString()] = objARAJCD["Adj_Crdb"];
						else
							objLedgerItem["AdjustType" + intAdjustSeq.ToString()] = "T";

						//Put the portion into the row as well.
						objLedgerItem["AdjustPatPort" + intAdjustSeq.ToString()] = objARAJCD["Adj_Pat_Portion"];
					}
				}
			}
			finally
			{
				if (objARAJCD != null)
				{
					objARAJCD.Dispose();
					objARAJCD = null;
				}
			}
			
			return blnValid;
		}

		public bool Validate_AdjustmentAmount(DataRowset Caller, 
											  DataColumnChangeEventArgs Args, 
											  ValidationErrors ValErr)
		{
			// Local vars
			bool	blnValid		= true;
			bool	blnNegBalOk		= false;
			
			// Date type vars
			double	dblPatPort		= 0;
			double	dblPatPaid		= 0;
			double	dblPatAdj		= 0;
			double	dblInsPaid		= 0;
			double	dblInsAdj		= 0;
			double	dblChgAmt		= 0;
			double	dblChgBal		= 0;
			double	dblChargeBal	= 0;
			double	dblPayAdj		= 0;
			double	dblAdjAmt		= 0;
			string	strMsg			= "";
			
			//Get the object from the collection, so it can be typed.
			LedgerItems.PayAdjRow	objLedgerItem	= (LedgerItems.PayAdjRow) Args.Row;

			int intLoop		= 1;
			int intStart	= intLoop;
			int intEnd		= 3;
			// A column name ending in a digit limits the check to that adjustment slot. Any other
			// name checks slots 1 to 3.
			if (StringContents.IsNumeric(Args.Column.ColumnName.Substring(Args.Column.ColumnName.Length - 1)))
			{
				intStart	= Int32.Parse(Args.Column.ColumnName.Substring(Args.Column.ColumnName.Length - 1));
				intEnd		= intStart;
			}	
			intLoop	= intStart;

			for (int i=intLoop; i <= intEnd; i++)
			{
				// Each slot starts its own amount and adjustment totals afresh.
				dblAdjAmt = 0;
				dblPatAdj = 0;
				dblInsAdj = 0;

				//Check for adjustment code.
				if (objLedgerItem["Adjustment" + i.ToString()] != System.DBNull.Value)
				{
					//Populate the adjustment code with the default if there is no value in there.
					if (objLedgerItem["AdjustCode" + i.ToString()] == System.DBNull.Value || objLedgerItem["AdjustCode" + i.ToString()].ToString() == "")
					{
						//Check for an amount and the default.
						if (StringContents.IsNumeric(objLedgerItem["Adjustment" + i.ToString()].ToString()) && !objLedgerItem.IsDefaultAdjCodeNull())
							objLedgerItem["AdjustCode" + i.ToString()] = objLedgerItem.DefaultAdjCode;
					}

					//Don't validate against charge if it is not even a credit.
					if (objLedgerItem["AdjustType" + i.ToString()].ToString() == CREDIT && objLedgerItem.ReferenceNumber != 0)
					{
						//Get the number.
						if (StringContents.IsNumeric(objLedgerItem["Adjustment" + i.ToString()].ToString()))
							dblAdjAmt = double.Parse(objLedgerItem["Adjustment" + i.ToString()].ToString());

						//Validate against the patient portion.
						if (!objLedgerItem.IsPatientPortionNull() && StringContents.IsNumeric(objLedgerItem.PatientPortion))
						{
							//Get the number.
							dblPatPort = double.Parse(objLedgerItem.PatientPortion);

							//Decide who to calculate for.
							if (Common.StringToBool(objLedgerItem["AdjustPatPort" + i.ToString()].ToString()))
							{
								//Figure totals against patient portion.
								if (!objLedgerItem.IsPatPaidNull() && StringContents.IsNumeric(objLedgerItem.PatPaid))
									dblPatPaid = double.Parse(objLedgerItem.PatPaid);

								if (!objLedgerItem.IsPatAdjNull() && StringContents.IsNumeric(objLedgerItem.PatAdj))
									dblPatAdj = double.Parse(objLedgerItem.PatAdj);

				
								//Subtract 1, 2, and 3 adjustments if they are patadj and different than this one.
								for (int x=1; x <= 3; x++)
								{
									// The slot being checked is left out, so its own amount is not
									// counted twice against the balance.
									if (x != i)
									{
										if (objLedgerItem["AdjustPatPort" + x.ToString()].ToString() == "Y")
										{
											if (StringContents.IsNumeric(objLedgerItem["Adjustment" + x.ToString()].ToString()))
												dblPatAdj += double.Parse(objLedgerItem["Adjustment" + x.ToString()].ToString());
										}
									}
								}	

								//Get the balance.
								dblChgBal = Math.Round(dblPatPort - dblPatPaid - dblPatAdj, 2);
								strMsg = "Applied amount can not be greater than remaining patient portion.";
							}
							else
							{
								//Figure totals against insurance portion.
								if (!objLedgerItem.IsInsPaidNull() && StringContents.IsNumeric(objLedgerItem.InsPaid))
									dblInsPaid = double.Parse(objLedgerItem.InsPaid);

								if (!objLedgerItem.IsInsAdjNull() && StringContents.IsNumeric(objLedgerItem.InsAdj))
									dblInsAdj = double.Parse(objLedgerItem.InsAdj);

								if (!objLedgerItem.IsChargeAmountNull() && StringContents.IsNumeric(objLedgerItem.ChargeAmount))
									dblChgAmt = double.Parse(objLedgerItem.ChargeAmount);

								if (!objLedgerItem.IsPayAdjAmountNull() && StringContents.IsNumeric(objLedgerItem.PayAdjAmount))
									dblPayAdj = double.Parse(objLedgerItem.PayAdjAmount);

				
								//Add 1, 2, and 3 adjustments if they are insurance adjustments and different than this one.
								for (int x=1; x <= 3; x++)
								{
									if (x != i)
									{
										if (objLedgerItem["AdjustPatPort" + x.ToString()].ToString() == "N")
										{
											if (StringContents.IsNumeric(objLedgerItem["Adjustment" + x.ToString()].ToString()))
												dblInsAdj += double.Parse(objLedgerItem["Adjustment" + x.ToString()].ToString());
										}
									}
								}	

								//Get the balance.
								dblChgBal = Math.Round(dblChgAmt - dblInsAdj - dblInsPaid - dblPatPort - dblPayAdj, 2);
								strMsg = "Applied amount can not be greater than remaining insurance portion.";
							}
						}
						else
						{
							//Figure totals against the charge balance.
							if (!objLedgerItem.IsChargeBalNull() && StringContents.IsNumeric(objLedgerItem.ChargeBal))
								dblChargeBal = double.Parse(objLedgerItem.ChargeBal);

							if (!objLedgerItem.IsPayAdjAmountNull() && StringContents.IsNumeric(objLedgerItem.PayAdjAmount))
								dblPayAdj = double.Parse(objLedgerItem.PayAdjAmount);

							//Get the balance.
							dblChgBal = Math.Round(dblChargeBal - dblPayAdj, 2);
							strMsg = "Applied amount can not be greater than charge balance.";
						}

						if (dblAdjAmt > dblChgBal)
						{
							if (((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).PermitNegBalances == true)
							{
								//Manual override per user on this bill.
								if (((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).PermitNegBalancesWarning && 
									objLedgerItem.NegbalWarning == false)
								{
									if (MessageBox.Show ("Warning: Charge has a negative balance. " + 
										"Balance will be credited to the patient. OK to continue?", 
										"Negative Charge Balance", MessageBoxButtons.YesNo,
										MessageBoxIcon.Question, 
										MessageBoxDefaultButton.Button1) == DialogResult.Yes)
									{
										objLedgerItem.NegbalWarning = true;
										blnNegBalOk = true;
									}
									else
									{
										blnNegBalOk = true;
									}
								}
								else
								{
									blnNegBalOk = true;
								}
							}

							if (!blnNegBalOk)
							{
								ValErr.AddValidationError(strMsg, 
									"Adjustment" + i.ToString(), 
									ValidationResults.Information);
								blnValid = false;
							}
						}
					}
				}
				
				//Kickoff the validate logic for the locally hosted adjustment.
				if (Args.Column.ColumnName != "Adjustment" + i.ToString()) 
				{
					Args.Row.SetColumnError("Adjustment" + i.ToString(), "");
					Caller.RaiseValidate("Adjustment" + i.ToString());
				}

			}
			return blnValid;
		}

		public bool Validate_BillingStatus(DataRowset Caller, 
											DataColumnChangeEventArgs Args, 
											ValidationErrors ValErr)
		{
			// Local vars
			string	strMsg		= "";
			string	strStatus	= "";
			bool	blnUpdate	= false;

			double	dblPortion	= 0;

			//Convert the action.
			if (Args.Column.ColumnName == "PatientStatement")
			{
				if(StringContents.IsNumeric(Args.Row["PatientPortion"].ToString()))
					dblPortion = double.Parse(Args.Row["PatientPortion"].ToString());
				
				if (dblPortion > 0)
				{
					// Hold ("H") is only a valid patient status when the patient portion is zero
					// or not numeric.
					strStatus = "BPRSTUX" ;
					blnUpdate = false;
				}
				else
				{
					strStatus = "BHPRSTUX";
					blnUpdate = false;
				}
			}
			else if (Args.Column.ColumnName == "InsBilled1" ||
				Args.Column.ColumnName == "InsBilled2" ||
				Args.Column.ColumnName == "InsBilled3" ||
				Args.Column.ColumnName == "InsBilled4" )
			{
				// Blank or single-space values are allowed for insurer statuses only, not for the
				// patient statement.
				strStatus = "BCDEFHIMNOPRU";
				blnUpdate = true;
			}

			// Any single allowed letter passes. Because this uses IndexOf, multi-letter substrings
			// like "PR" also pass; an empty value passes only where blanks are allowed.
			if ((Args.ProposedValue.ToString().Length != 0 && strStatus.IndexOf(Args.ProposedValue.ToString()) != -1) || ((Args.ProposedValue.ToString().Length == 0 || Args.ProposedValue.ToString() == " ") && (blnUpdate != false)))
			{
				//Mark the charge as needing an update this time.
				Args.Row["UpdateCharge"] = true;
				return true;
			}
			else
			{
				strMsg = "Invalid Status";
				ValErr.AddValidationError( strMsg, Args.Column.ColumnName, ValidationResults.Failure);
				return false;
			}
		}

		public bool Validate_ChargeNote(DataRowset Caller, 
										DataColumnChangeEventArgs Args, 
										ValidationErrors ValErr)
		{
			//Mark the charge as needing an update this time.
			Args.Row["UpdateCharge"] = true;
			return true;
		}

		/// <summary>
		/// Calculates the charge balance.
		/// </summary>
		/// <param name="objLedgerItem"></param>
		/// <returns></returns>
		/// <example>
		///		double dblRemainder = PaymentValidator.CalculateChargeBalance(objLedgerItem);
		/// </example>
		public static double CalculateChargeBalance(LedgerItems.PayAdjRow objLedgerItem)
		{
			double dblChargeBalance = 0;
			double dblPayAmount	    = 0;
			double dblAdjustment1   = 0;
			double dblAdjustment2   = 0;
			double dblAdjustment3   = 0;

			//Get the amounts.
			if (!objLedgerItem.IsChargeBalNull() && StringContents.IsNumeric(objLedgerItem["ChargeBal"].ToString()))
				dblChargeBalance = double.Parse(objLedgerItem.ChargeBal);

			if (!objLedgerItem.IsPayAdjAmountNull() && StringContents.IsNumeric(objLedgerItem["PayAdjAmount"].ToString()))
				dblPayAmount = double.Parse(objLedgerItem.PayAdjAmount);

			if (!objLedgerItem.IsAdjustment1Null() && StringContents.IsNumeric(objLedgerItem["Adjustment1"].ToString()))
			{
				dblAdjustment1 = double.Parse(objLedgerItem.Adjustment1);
			
				if (!objLedgerItem.IsAdjustType1Null())
				{
					// Credits lower the balance and debits raise it. A missing, blank or tracking
					// type counts as 0.
					if (objLedgerItem.AdjustType1 == CREDIT)
						dblAdjustment1 *= -1;
					else
						//If it is still blank or a tracking it does not matter.
						if (objLedgerItem.AdjustType1 == "" || objLedgerItem.AdjustType1 == "T")
						dblAdjustment1 = 0;
				}
				else
					dblAdjustment1 = 0;
			}
			
			if (!objLedgerItem.IsAdjustment2Null() && StringContents.IsNumeric(objLedgerItem["Adjustment2"].ToString()))
			{
				dblAdjustment2 = double.Parse(objLedgerItem.Adjustment2);
				
				if (!objLedgerItem.IsAdjustType2Null())
				{
					if (objLedgerItem.AdjustType2 == CREDIT)
						dblAdjustment2 *= -1;
					else
						//If it is still blank or a tracking it does not matter.
						if (objLedgerItem.AdjustType2 == "" || objLedgerItem.AdjustType2 == "T")
						dblAdjustment2 = 0;

				}
				else
					dblAdjustment2 = 0;
			}
			
			if (!objLedgerItem.IsAdjustment3Null() && StringContents.IsNumeric(objLedgerItem["Adjustment3"].ToString()))
			{
				dblAdjustment3 = double.Parse(objLedgerItem.Adjustment3);
				
				if (!objLedgerItem.IsAdjustType3Null())
				{
					if (objLedgerItem.AdjustType3 == CREDIT)
						dblAdjustment3 *= -1;
					else
						//If it is still blank or a tracking it does not matter.
						if (objLedgerItem.AdjustType3 == "" || objLedgerItem.AdjustType3 == "T")
						dblAdjustment3 = 0;
				}
				else
					dblAdjustment3 = 0;
			}
		
			//Subtract the payer amounts.
			double dblRemainder = dblChargeBalance - dblPayAmount + dblAdjustment1 + dblAdjustment2 + dblAdjustment3;

			return Math.Round(dblRemainder, 2);
		}
	}
}
