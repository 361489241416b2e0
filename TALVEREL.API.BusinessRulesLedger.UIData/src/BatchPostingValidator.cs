/*
 * Checks a combined account/claim value typed into a batch header row and, when it passes, fills
 * the row and appends chargeable lines to the caller's PayAdj table. The trigger splits the value
 * using the separator from the ledger settings and checks the account. It then takes one of two
 * paths: an int.MinValue Uid_Group loads patient charges with no claim, while any other value
 * rejects duplicates in ARBAHD, looks the claim up in ARCLMS, saves the caller and loads that
 * claim's charges. Both loading paths raise PayAdjLoaded afterwards, and an exception is rethrown
 * as PPError.
 */
using System;
using System.Data;
using TALVERELData;
using TALVEREL.API.Exception;

namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	public class BatchPostingValidator : Validator
	{
		public BatchPostingValidator()
		{
		}

		#region BatchPoster Specific Triggers
		/// <summary>
		/// Every false return first adds a validation error keyed Header_UI_ID, so callers can show
		/// ValErr whenever this returns false.
		/// </summary>
		public bool Trigger_Header_UI_ID(DataRowset Caller,
			DataColumnChangeEventArgs Args,
			ValidationErrors ValErr)
		{
			DataRowset objDRSArcls = null;
			object[] arrArClm;
			string sProposedValue, sAcctID = "";
			int iClaimID = 0, PTID;
			bool blnReturn = true, blnChargeSelection = false;
			string sSeparator;
			DataRow[] dr;
			string sAcct_Plan, sCarrier, sCarrierPlan;

			try
			{
				sProposedValue = Args.ProposedValue.ToString();
				sSeparator = ((_LedgerSettings)((_IApplication)Caller.AppObject).LedgerSettings).AcctIDClaimIDSeparator;

				LedgerAPI.ParseAcctClaimID(sProposedValue, ref sAcctID, ref iClaimID, sSeparator);
				// First split sProposedValue into sAcctID and lClaimID
				if (!LedgerAPI.ValidateAcctID(ref sAcctID))
				{
					ValErr.AddValidationError("Invalid Account ID: " + sAcctID + ".\nPlease re-enter.", "Header_UI_ID",
						ValidationResults.Failure);
					return false;
				}
				// Acct_ID is written to the row before the claim checks, so it stays set even when
				// a later check fails.
				Args.Row["Acct_ID"] = sAcctID;

				// int.MinValue in Uid_Group selects charge selection, where no claim number is
				// needed; in any other case a claim ID of 0 is rejected.
				if ((int)Args.Row["Uid_Group"] == int.MinValue)
					blnChargeSelection = true;
				else
				{
					if (iClaimID == 0)
					{
						ValErr.AddValidationError("Invalid Claim ID", "Header_UI_ID",
							ValidationResults.Failure);
						return false;
					}
				}

				if (iClaimID != 0 || blnChargeSelection)
				{
					if (blnChargeSelection)
					{
						// AcceptChanges commits the row's current values, so the row no longer
						// counts as changed.
						Args.Row["Uid_Batch_Header"] = int.MinValue;
						Args.Row.AcceptChanges();

						// Charge selection passes claim 0, the plan "PATIENT" and empty carrier
						// and plan values.
						LoadCharges(Caller, int.MinValue, sAcctID, 0,
							((_Operator)((_IApplication)Caller.AppObject).CurrentOperator).OperatorID,
							"PATIENT", "", "");
						Caller.RaiseNotification("PayAdjLoaded", sProposedValue);
						return true;
					}
					else
					{

						// Apostrophes are doubled so they cannot end the Select filter's string
						// literal; a match means this account/claim value is already in ARBAHD.
						dr = Caller.Tables["ARBAHD"].Select("Header_UI_ID = '" + sProposedValue.Replace("'", "''") + "'");
						if (dr.Length != 0)
						{
							ValErr.AddValidationError("Duplicate Account / Claim ID",
								"Header_UI_ID", ValidationResults.Failure);
							return false;
						}

						// Now validate sAcctID and lClaimID -- make sure it is an
						// existing account and make sure it is a valid claim for 
						// for the account.
						objDRSArcls = new DataRowset("ARCLMS");
						arrArClm = new object[] { sAcctID, iClaimID };

						// blnReturn starts false here, so any miss in the lookup below reaches the
						// error message near the end.
						blnReturn = false;
						objDRSArcls.GetRecordsByKey(1, arrArClm, 1, ReadDirection.Forward);
						if (objDRSArcls.Count != 0)
						{
							objDRSArcls.MoveFirst();
							// Both keys are compared against the returned record, so a record for
							// another account or claim counts as not found.
							if (objDRSArcls["Acct_ID"].ToString() == sAcctID && objDRSArcls["Claim_ID"].ToString() ==
								iClaimID.ToString())
							{
								blnReturn = true;
								PTID = int.Parse(objDRSArcls["PTID"].ToString());

								if (LedgerAPI.IsValidAccount(PTID, sAcctID))
								{
									Args.Row["Claim_ID"] = iClaimID;
									sAcct_Plan = objDRSArcls["Acct_Plan"].ToString();
									sCarrier = objDRSArcls["Carrier_ID"].ToString();
									sCarrierPlan = objDRSArcls["Plan_ID"].ToString();

									// Charges load only after a successful save, and
									// Uid_Batch_Header is read from the row after that save.
									if (Caller.Save(Caller.DataSetName))
									{
										LoadCharges(Caller, int.Parse(Args.Row["Uid_Batch_Header"].ToString()),
											sAcctID, iClaimID,
											((_Operator)((_IApplication)Caller.AppObject).CurrentOperator).OperatorID,
											sAcct_Plan, sCarrier, sCarrierPlan);
										Caller.RaiseNotification("PayAdjLoaded", sProposedValue);
									}
								}
							}
						}
					}
				}

				if (!blnReturn)
					ValErr.AddValidationError("Invalid Claim ID: " + iClaimID.ToString(), "Header_UI_ID",
						ValidationResults.Failure);

				return (blnReturn);
			}
			catch (System.Exception excCaller)
			{
				throw new PPError(excCaller.Message, 0, "TALVEREL.API.BusinessRulesLedger.UIData.BatchPostingValidator",
					"Trigger_Header_UI_ID", "");
			}
			finally
			{
				if ((objDRSArcls != null))
				{
					objDRSArcls.Dispose();
					objDRSArcls = null;
				}
			}
		}

		/// <summary>
		/// Copies each PayAdj row from the ledger lookup, stamps it with the source plan, carrier,
		/// carrier plan and claim, and appends its values to the caller's PayAdj table. ItemArray
		/// is used because a DataRow that belongs to one table cannot be added to another; the
		/// values go in by column position.
		/// </summary>
		private static void LoadCharges(DataRowset objDRS, int UidBatchHeader, string sAcctID, int iClaimID,
			int OPID, string sAcct_Plan, string sCarrier, string sCarrierPlan)
		{
			LedgerItems objLdgrItem;
			objLdgrItem = LedgerAPI.GetChargesForPayAdj(UidBatchHeader, sAcctID, iClaimID, OPID);

			foreach(DataRow dr in objLdgrItem.PayAdj)
			{
				dr["From"] = sAcct_Plan;
				dr["FromCarrier"] = sCarrier;
				dr["FromCarrierPlan"] = sCarrierPlan;
				dr["ClaimID"] = iClaimID;
				objDRS.Tables["PayAdj"].Rows.Add(dr.ItemArray);
			}
		}
		#endregion
	}
}
