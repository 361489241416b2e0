/*
 * Keeps the ledger items of a batch in memory as a DataSet with one table, named "PayAdj", whose
 * 123 columns are reached through typed row properties instead of by column name. LedgerItems
 * builds a PayAdjDataTable, whose constructor runs InitClass to create the columns and keep each
 * one in a column field. NewPayAdjRow then yields a PayAdjRow, which caches its table and reads
 * and writes every property through those shared fields. Clone builds its copy through
 * CreateInstance and then calls InitVars, which points the copy's fields at the copy's own
 * columns. The fields must be bound before any row property is used, since every property goes
 * through one.
 */
namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	using System;
	using System.Data;

	/// <summary>
	///		Represents a strongly typed in-memory cache of the ledger items of a batch: one PayAdj
	///		row per charge, with the payment and adjustments entered against it.
	/// </summary>
	[Serializable()]
	public class LedgerItems : DataSet
	{
		/// <summary>
		///		Represents the strongly named DataTable class.
		/// </summary>
		[Serializable()]
		public class PayAdjDataTable : DataTable, System.Collections.IEnumerable
		{
			/// <summary>
			/// Each column field is set by InitClass when the table is built, and set again by
			/// InitVars when the table is a clone. Row properties index through these fields rather
			/// than by column name. A field left null, or pointing at a column of some other table,
			/// makes the matching property fail rather than read the wrong column.
			/// </summary>
			internal DataColumn columnReferenceNumber;
			/// <summary>
			/// Like ReferenceNumber, this is an int column. InitClass adds it second, so its
			/// ordinal in Columns is 1; the first eight fields, ReferenceNumber to Operator, are
			/// the int columns at ordinals 0 to 7.
			/// </summary>
			internal DataColumn columnReferenceNumber_Seq;
			internal DataColumn columnUid_Batch_Header;
			internal DataColumn columnPatientID;
			internal DataColumn columnGuarantorID;
			internal DataColumn columnClaimID;
			internal DataColumn columnControlNumber;
			internal DataColumn columnOperator;
			/// <summary>
			/// Units is the only short column; the other integer columns are int, and its ordinal
			/// is 8.
			/// </summary>
			internal DataColumn columnUnits;
			/// <summary>
			/// UpdateCharge, NegbalWarning and SuppressDetail, ordinals 9 to 11, are the three bool
			/// columns. Of the three, only NegbalWarning gets a default value in InitClass.
			/// </summary>
			internal DataColumn columnUpdateCharge;
			internal DataColumn columnNegbalWarning;
			internal DataColumn columnSuppressDetail;
			/// <summary>
			/// From AccountID to TrackFlag every column holds text: 111 of the 123 columns,
			/// including those whose names suggest amounts or dates. Any arithmetic or date
			/// handling on them therefore starts by parsing the text.
			/// </summary>
			internal DataColumn columnAccountID;
			internal DataColumn columnFrom;
			internal DataColumn columnFromCarrier;
			internal DataColumn columnFromCarrierPlan;
			internal DataColumn columnPaymentCode;
			internal DataColumn columnBy;
			internal DataColumn columnBankNumber;
			internal DataColumn columnCheckNumber;
			internal DataColumn columnCreditCardNumber;
			internal DataColumn columnCreditCardExpire;
			internal DataColumn columnNote;
			/// <summary>
			/// PayAdjAmount is text like the other amount-named columns. StringContents.IsNumeric
			/// in this document accepts grouped text such as "1,250.00" under a culture that groups
			/// with commas. It rejects "1e3", because the exponent style is masked out of the
			/// number styles it passes.
			/// </summary>
			internal DataColumn columnPayAdjAmount;
			internal DataColumn columnApproved;
			internal DataColumn columnRemainder;
			/// <summary>
			/// The adjustment columns come in three numbered slots, 1 to 3. Each slot has five
			/// columns: Adjustment, AdjustCode, AdjustType, AdjustDesc and AdjustPatPort, always
			/// added together in that order.
			/// </summary>
			internal DataColumn columnAdjustment1;
			internal DataColumn columnAdjustCode1;
			internal DataColumn columnAdjustType1;
			internal DataColumn columnAdjustDesc1;
			internal DataColumn columnAdjustPatPort1;
			internal DataColumn columnAdjustment2;
			internal DataColumn columnAdjustCode2;
			internal DataColumn columnAdjustType2;
			internal DataColumn columnAdjustDesc2;
			internal DataColumn columnAdjustPatPort2;
			internal DataColumn columnAdjustment3;
			internal DataColumn columnAdjustCode3;
			internal DataColumn columnAdjustType3;
			internal DataColumn columnAdjustDesc3;
			internal DataColumn columnAdjustPatPort3;
			internal DataColumn columnDefaultAdjCode;
			internal DataColumn columnProcedureCode;
			internal DataColumn columnProcedureDesc;
			/// <summary>
			/// AcctPlanName, InsBilled, InsId, Modifier and RelPlan each come in four numbered
			/// slots, 1 to 4. The diagnoses pair Diagnosis with DiagDesc, also in slots 1 to 4.
			/// </summary>
			internal DataColumn columnAcctPlanName1;
			internal DataColumn columnAcctPlanName2;
			internal DataColumn columnAcctPlanName3;
			internal DataColumn columnAcctPlanName4;
			internal DataColumn columnAmount;
			internal DataColumn columnApplied;
			internal DataColumn columnARAmount;
			internal DataColumn columnARType;
			internal DataColumn columnBalance;
			internal DataColumn columnBeginNewClaim;
			internal DataColumn columnCase;
			internal DataColumn columnChargeAmount;
			internal DataColumn columnChargeBal;
			internal DataColumn columnChargeBatch;
			internal DataColumn columnChargeNote;
			internal DataColumn columnChargePaid;
			internal DataColumn columnCOB;
			internal DataColumn columnCrossOver;
			internal DataColumn columnDateInsBilled;
			internal DataColumn columnDatePatBilled;
			internal DataColumn columnDateStartAging;
			internal DataColumn columnDiagnosis1;
			internal DataColumn columnDiagDesc1;
			internal DataColumn columnDiagnosis2;
			internal DataColumn columnDiagDesc2;
			internal DataColumn columnDiagnosis3;
			internal DataColumn columnDiagDesc3;
			internal DataColumn columnDiagnosis4;
			internal DataColumn columnDiagDesc4;
			internal DataColumn columnEmg;
			internal DataColumn columnEPSDT;
			internal DataColumn columnFacility;
			internal DataColumn columnFlag;
			internal DataColumn columnFromDate;
			internal DataColumn columnFromPostDate;
			internal DataColumn columnFullAmount;
			internal DataColumn columnGuarantorNum;
			internal DataColumn columnInsBilled1;
			internal DataColumn columnInsBilled2;
			internal DataColumn columnInsBilled3;
			internal DataColumn columnInsBilled4;
			internal DataColumn columnInsId1;
			internal DataColumn columnInsId2;
			internal DataColumn columnInsId3;
			internal DataColumn columnInsId4;
			internal DataColumn columnInsAdj;
			internal DataColumn columnInsPaid;
			internal DataColumn columnPatAdj;
			internal DataColumn columnPatPaid;
			internal DataColumn columnInsurancePortion;
			internal DataColumn columnLedgerCode;
			internal DataColumn columnModifier1;
			internal DataColumn columnModifier2;
			internal DataColumn columnModifier3;
			internal DataColumn columnModifier4;
			internal DataColumn columnP1234;
			internal DataColumn columnPatientName;
			internal DataColumn columnPatientPayment;
			internal DataColumn columnPatientPortion;
			internal DataColumn columnPatientPortionBal;
			internal DataColumn columnPatientStatement;
			internal DataColumn columnPlaceOfService;
			internal DataColumn columnPostDate;
			internal DataColumn columnPractice;
			internal DataColumn columnProcIns;
			internal DataColumn columnProcPay;
			internal DataColumn columnProvider;
			internal DataColumn columnProvSpecialty;
			internal DataColumn columnPrintInsNote;
			internal DataColumn columnPrintStmtNote;
			internal DataColumn columnReferringSource;
			internal DataColumn columnRelPlan1;
			internal DataColumn columnRelPlan2;
			internal DataColumn columnRelPlan3;
			internal DataColumn columnRelPlan4;
			internal DataColumn columnServiceDate;
			internal DataColumn columnToDate;
			internal DataColumn columnTrackAmount;
			/// <summary>
			/// TrackFlag is the last field and the last column InitClass adds, at ordinal 122. A
			/// new column added after it takes ordinal 123 and needs four things: its own field, an
			/// InitClass entry, an InitVars entry and a row property. Without the InitVars entry,
			/// clones leave the field null and the property fails on their rows.
			/// </summary>
			internal DataColumn columnTrackFlag;

			/// <summary>
			/// The constructor is internal, so only code in this assembly builds the table, as
			/// LedgerItems and CreateInstance do. LedgerItems.PayAdj looks the table up by the name
			/// "PayAdj" passed to the base here, so the two strings must stay equal.
			/// </summary>
			internal PayAdjDataTable() :
					base("PayAdj")
			{
				// InitClass has to run here, before any row exists. Every PayAdjRow property
				// dereferences a column field, and each field stays null until InitClass assigns
				// it.
				this.InitClass();
			}

			/// <summary>
			/// Typed indexer over Rows, in the table's current row order. An index outside 0 to
			/// Rows.Count - 1 throws IndexOutOfRangeException from the underlying collection.
			/// </summary>
			public PayAdjRow this[int index]
			{
				get
				{
					// The downcast holds for rows of this table because the table builds its rows
					// through NewRowFromBuilder, which returns a PayAdjRow.
					return ((PayAdjRow)(this.Rows[index]));
				}
			}

			/// <summary>
			/// Lets foreach run over the table itself, with each item typed as object. A loop
			/// written as foreach (PayAdjRow r in table) casts each item, and the cast succeeds for
			/// the same reason as in the indexer.
			/// </summary>
			public System.Collections.IEnumerator GetEnumerator()
			{
				return this.Rows.GetEnumerator();
			}

			/// <summary>
			/// A clone is built through CreateInstance and then gets the cloned columns, so the
			/// typed column references are bound again by name.
			/// </summary>
			public override DataTable Clone()
			{
				// base.Clone creates the new table through CreateInstance and copies the schema
				// into it without any rows, so the clone starts empty. The cast succeeds because
				// CreateInstance returns a PayAdjDataTable.
				PayAdjDataTable cln = ((PayAdjDataTable)(base.Clone()));
				// Rebinding by name makes each field point at a column the clone itself holds. Row
				// properties index with these fields, and a DataRow rejects a column that is not
				// in its own table, so skipping this call would break property access on the
				// clone's rows.
				cln.InitVars();
				return cln;
			}

			protected override DataTable CreateInstance()
			{
				// DataTable calls this when it needs a fresh table of the same type, as Clone
				// does. Returning a PayAdjDataTable keeps the copy typed, so the clone still has
				// the typed indexer and typed rows.
				return new PayAdjDataTable();
			}

			/// <summary>
			/// Binds every field to the column of the same name already in Columns, creating no
			/// columns itself. DataColumnCollection returns null for a name it does not hold. So a
			/// column absent from this table leaves its field null, and only the matching row
			/// property fails, and only when it is used.
			/// </summary>
			internal void InitVars()
			{
				// The names here have to match the InitClass names exactly. A misspelled name
				// binds nothing and shows up only when a clone's row reads or writes that
				// property.
				this.columnReferenceNumber = base.Columns["ReferenceNumber"];
				this.columnReferenceNumber_Seq = base.Columns["ReferenceNumber_Seq"];
				this.columnUid_Batch_Header = base.Columns["Uid_Batch_Header"];
				this.columnPatientID = base.Columns["PatientID"];
				this.columnGuarantorID = base.Columns["GuarantorID"];
				this.columnClaimID = base.Columns["ClaimID"];
				this.columnControlNumber = base.Columns["ControlNumber"];
				this.columnOperator = base.Columns["Operator"];
				this.columnUnits = base.Columns["Units"];
				this.columnUpdateCharge = base.Columns["UpdateCharge"];
				this.columnNegbalWarning = base.Columns["NegbalWarning"];
				this.columnSuppressDetail = base.Columns["SuppressDetail"];
				this.columnAccountID = base.Columns["AccountID"];
				this.columnFrom = base.Columns["From"];
				this.columnFromCarrier = base.Columns["FromCarrier"];
				this.columnFromCarrierPlan = base.Columns["FromCarrierPlan"];
				this.columnPaymentCode = base.Columns["PaymentCode"];
				this.columnBy = base.Columns["By"];
				this.columnBankNumber = base.Columns["BankNumber"];
				this.columnCheckNumber = base.Columns["CheckNumber"];
				this.columnCreditCardNumber = base.Columns["CreditCardNumber"];
				this.columnCreditCardExpire = base.Columns["CreditCardExpire"];
				this.columnNote = base.Columns["Note"];
				this.columnPayAdjAmount = base.Columns["PayAdjAmount"];
				this.columnApproved = base.Columns["Approved"];
				this.columnRemainder = base.Columns["Remainder"];
				this.columnAdjustment1 = base.Columns["Adjustment1"];
				this.columnAdjustCode1 = base.Columns["AdjustCode1"];
				this.columnAdjustType1 = base.Columns["AdjustType1"];
				this.columnAdjustDesc1 = base.Columns["AdjustDesc1"];
				this.columnAdjustPatPort1 = base.Columns["AdjustPatPort1"];
				this.columnAdjustment2 = base.Columns["Adjustment2"];
				this.columnAdjustCode2 = base.Columns["AdjustCode2"];
				this.columnAdjustType2 = base.Columns["AdjustType2"];
				this.columnAdjustDesc2 = base.Columns["AdjustDesc2"];
				this.columnAdjustPatPort2 = base.Columns["AdjustPatPort2"];
				this.columnAdjustment3 = base.Columns["Adjustment3"];
				this.columnAdjustCode3 = base.Columns["AdjustCode3"];
				this.columnAdjustType3 = base.Columns["AdjustType3"];
				this.columnAdjustDesc3 = base.Columns["AdjustDesc3"];
				this.columnAdjustPatPort3 = base.Columns["AdjustPatPort3"];
				this.columnDefaultAdjCode = base.Columns["DefaultAdjCode"];
				this.columnProcedureCode = base.Columns["ProcedureCode"];
				this.columnProcedureDesc = base.Columns["ProcedureDesc"];
				this.columnAcctPlanName1 = base.Columns["AcctPlanName1"];
				this.columnAcctPlanName2 = base.Columns["AcctPlanName2"];
				this.columnAcctPlanName3 = base.Columns["AcctPlanName3"];
				this.columnAcctPlanName4 = base.Columns["AcctPlanName4"];
				this.columnAmount = base.Columns["Amount"];
				this.columnApplied = base.Columns["Applied"];
				this.columnARAmount = base.Columns["ARAmount"];
				this.columnARType = base.Columns["ARType"];
				this.columnBalance = base.Columns["Balance"];
				this.columnBeginNewClaim = base.Columns["BeginNewClaim"];
				this.columnCase = base.Columns["Case"];
				this.columnChargeAmount = base.Columns["ChargeAmount"];
				this.columnChargeBal = base.Columns["ChargeBal"];
				this.columnChargeBatch = base.Columns["ChargeBatch"];
				this.columnChargeNote = base.Columns["ChargeNote"];
				this.columnChargePaid = base.Columns["ChargePaid"];
				this.columnCOB = base.Columns["COB"];
				this.columnCrossOver = base.Columns["CrossOver"];
				this.columnDateInsBilled = base.Columns["DateInsBilled"];
				this.columnDatePatBilled = base.Columns["DatePatBilled"];
				this.columnDateStartAging = base.Columns["DateStartAging"];
				this.columnDiagnosis1 = base.Columns["Diagnosis1"];
				this.columnDiagDesc1 = base.Columns["DiagDesc1"];
				this.columnDiagnosis2 = base.Columns["Diagnosis2"];
				this.columnDiagDesc2 = base.Columns["DiagDesc2"];
				this.columnDiagnosis3 = base.Columns["Diagnosis3"];
				this.columnDiagDesc3 = base.Columns["DiagDesc3"];
				this.columnDiagnosis4 = base.Columns["Diagnosis4"];
				this.columnDiagDesc4 = base.Columns["DiagDesc4"];
				this.columnEmg = base.Columns["Emg"];
				this.columnEPSDT = base.Columns["EPSDT"];
				this.columnFacility = base.Columns["Facility"];
				this.columnFlag = base.Columns["Flag"];
				this.columnFromDate = base.Columns["FromDate"];
				this.columnFromPostDate = base.Columns["FromPostDate"];
				this.columnFullAmount = base.Columns["FullAmount"];
				this.columnGuarantorNum = base.Columns["GuarantorNum"];
				this.columnInsBilled1 = base.Columns["InsBilled1"];
				this.columnInsBilled2 = base.Columns["InsBilled2"];
				this.columnInsBilled3 = base.Columns["InsBilled3"];
				this.columnInsBilled4 = base.Columns["InsBilled4"];
				this.columnInsId1 = base.Columns["InsId1"];
				this.columnInsId2 = base.Columns["InsId2"];
				this.columnInsId3 = base.Columns["InsId3"];
				this.columnInsId4 = base.Columns["InsId4"];
				this.columnInsAdj = base.Columns["InsAdj"];
				this.columnInsPaid = base.Columns["InsPaid"];
				this.columnPatAdj = base.Columns["PatAdj"];
				this.columnPatPaid = base.Columns["PatPaid"];
				this.columnInsurancePortion = base.Columns["InsurancePortion"];
				this.columnLedgerCode = base.Columns["LedgerCode"];
				this.columnModifier1 = base.Columns["Modifier1"];
				this.columnModifier2 = base.Columns["Modifier2"];
				this.columnModifier3 = base.Columns["Modifier3"];
				this.columnModifier4 = base.Columns["Modifier4"];
				this.columnP1234 = base.Columns["P1234"];
				this.columnPatientName = base.Columns["PatientName"];
				this.columnPatientPayment = base.Columns["PatientPayment"];
				this.columnPatientPortion = base.Columns["PatientPortion"];
				this.columnPatientPortionBal = base.Columns["PatientPortionBal"];
				this.columnPatientStatement = base.Columns["PatientStatement"];
				this.columnPlaceOfService = base.Columns["PlaceOfService"];
				this.columnPostDate = base.Columns["PostDate"];
				this.columnPractice = base.Columns["Practice"];
				this.columnProcIns = base.Columns["ProcIns"];
				this.columnProcPay = base.Columns["ProcPay"];
				this.columnProvider = base.Columns["Provider"];
				this.columnProvSpecialty = base.Columns["ProvSpecialty"];
				this.columnPrintInsNote = base.Columns["PrintInsNote"];
				this.columnPrintStmtNote = base.Columns["PrintStmtNote"];
				this.columnReferringSource = base.Columns["ReferringSource"];
				this.columnRelPlan1 = base.Columns["RelPlan1"];
				this.columnRelPlan2 = base.Columns["RelPlan2"];
				this.columnRelPlan3 = base.Columns["RelPlan3"];
				this.columnRelPlan4 = base.Columns["RelPlan4"];
				this.columnServiceDate = base.Columns["ServiceDate"];
				this.columnToDate = base.Columns["ToDate"];
				this.columnTrackAmount = base.Columns["TrackAmount"];
				// This closes the list in the same order as InitClass. Order here does not affect
				// binding, since each lookup is by name, but keeping the two lists parallel makes
				// a missing entry easy to spot.
				this.columnTrackFlag = base.Columns["TrackFlag"];
			}

			/// <summary>
			/// Creates all 123 columns, adding each one right after it is made, so the order of
			/// these pairs fixes each column's ordinal. For example, ReferenceNumber is 0, Units 8,
			/// AccountID 12 and TrackFlag 122. Each column passes a null expression, so none is
			/// computed, and MappingType.Element, so DataSet XML writes each value as a child
			/// element of its row.
			/// </summary>
			internal void InitClass()
			{
				// The four DataColumn arguments are name, data type, expression and mapping. With
				// no AllowDBNull or default set, an int column accepts DBNull, and a new row holds
				// DBNull there until the column is written.
				this.columnReferenceNumber = new DataColumn("ReferenceNumber", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnReferenceNumber);
				this.columnReferenceNumber_Seq = new DataColumn("ReferenceNumber_Seq", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnReferenceNumber_Seq);
				this.columnUid_Batch_Header = new DataColumn("Uid_Batch_Header", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnUid_Batch_Header);
				this.columnPatientID = new DataColumn("PatientID", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnPatientID);
				this.columnGuarantorID = new DataColumn("GuarantorID", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnGuarantorID);
				this.columnClaimID = new DataColumn("ClaimID", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnClaimID);
				this.columnControlNumber = new DataColumn("ControlNumber", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnControlNumber);
				this.columnOperator = new DataColumn("Operator", typeof(int), null, MappingType.Element);
				base.Columns.Add(this.columnOperator);
				// Because this column is short, the DataRow stores a short, and the (short)
				// unboxing cast in PayAdjRow.Units matches it. Changing this type to int without
				// changing the property would make that unboxing cast throw InvalidCastException.
				this.columnUnits = new DataColumn("Units", typeof(short), null, MappingType.Element);
				base.Columns.Add(this.columnUnits);
				// UpdateCharge and SuppressDetail get no default value. A row made by NewPayAdjRow
				// holds DBNull in both until they are written.
				this.columnUpdateCharge = new DataColumn("UpdateCharge", typeof(bool), null, MappingType.Element);
				base.Columns.Add(this.columnUpdateCharge);
				this.columnNegbalWarning = new DataColumn("NegbalWarning", typeof(bool), null, MappingType.Element);
				base.Columns.Add(this.columnNegbalWarning);
				this.columnSuppressDetail = new DataColumn("SuppressDetail", typeof(bool), null, MappingType.Element);
				base.Columns.Add(this.columnSuppressDetail);
				// AccountID opens the run of 111 text columns, ordinals 12 to 122. Each is read
				// back through an as-cast, which turns DBNull into null, and then a null-coalesce,
				// which turns that null into an empty string.
				this.columnAccountID = new DataColumn("AccountID", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAccountID);
				this.columnFrom = new DataColumn("From", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFrom);
				this.columnFromCarrier = new DataColumn("FromCarrier", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFromCarrier);
				this.columnFromCarrierPlan = new DataColumn("FromCarrierPlan", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFromCarrierPlan);
				this.columnPaymentCode = new DataColumn("PaymentCode", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPaymentCode);
				this.columnBy = new DataColumn("By", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnBy);
				this.columnBankNumber = new DataColumn("BankNumber", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnBankNumber);
				this.columnCheckNumber = new DataColumn("CheckNumber", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnCheckNumber);
				this.columnCreditCardNumber = new DataColumn("CreditCardNumber", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnCreditCardNumber);
				this.columnCreditCardExpire = new DataColumn("CreditCardExpire", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnCreditCardExpire);
				this.columnNote = new DataColumn("Note", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnNote);
				this.columnPayAdjAmount = new DataColumn("PayAdjAmount", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPayAdjAmount);
				this.columnApproved = new DataColumn("Approved", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnApproved);
				this.columnRemainder = new DataColumn("Remainder", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnRemainder);
				// The five columns of each adjustment slot sit side by side: slot 1 at ordinals 26
				// to 30, slot 2 at 31 to 35 and slot 3 at 36 to 40. DefaultAdjCode follows at 41.
				this.columnAdjustment1 = new DataColumn("Adjustment1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustment1);
				this.columnAdjustCode1 = new DataColumn("AdjustCode1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustCode1);
				this.columnAdjustType1 = new DataColumn("AdjustType1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustType1);
				this.columnAdjustDesc1 = new DataColumn("AdjustDesc1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustDesc1);
				this.columnAdjustPatPort1 = new DataColumn("AdjustPatPort1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustPatPort1);
				this.columnAdjustment2 = new DataColumn("Adjustment2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustment2);
				this.columnAdjustCode2 = new DataColumn("AdjustCode2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustCode2);
				this.columnAdjustType2 = new DataColumn("AdjustType2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustType2);
				this.columnAdjustDesc2 = new DataColumn("AdjustDesc2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustDesc2);
				this.columnAdjustPatPort2 = new DataColumn("AdjustPatPort2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustPatPort2);
				this.columnAdjustment3 = new DataColumn("Adjustment3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustment3);
				this.columnAdjustCode3 = new DataColumn("AdjustCode3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustCode3);
				this.columnAdjustType3 = new DataColumn("AdjustType3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustType3);
				this.columnAdjustDesc3 = new DataColumn("AdjustDesc3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustDesc3);
				this.columnAdjustPatPort3 = new DataColumn("AdjustPatPort3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAdjustPatPort3);
				this.columnDefaultAdjCode = new DataColumn("DefaultAdjCode", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDefaultAdjCode);
				this.columnProcedureCode = new DataColumn("ProcedureCode", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnProcedureCode);
				this.columnProcedureDesc = new DataColumn("ProcedureDesc", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnProcedureDesc);
				this.columnAcctPlanName1 = new DataColumn("AcctPlanName1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAcctPlanName1);
				this.columnAcctPlanName2 = new DataColumn("AcctPlanName2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAcctPlanName2);
				this.columnAcctPlanName3 = new DataColumn("AcctPlanName3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAcctPlanName3);
				this.columnAcctPlanName4 = new DataColumn("AcctPlanName4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAcctPlanName4);
				this.columnAmount = new DataColumn("Amount", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnAmount);
				this.columnApplied = new DataColumn("Applied", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnApplied);
				this.columnARAmount = new DataColumn("ARAmount", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnARAmount);
				this.columnARType = new DataColumn("ARType", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnARType);
				this.columnBalance = new DataColumn("Balance", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnBalance);
				this.columnBeginNewClaim = new DataColumn("BeginNewClaim", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnBeginNewClaim);
				this.columnCase = new DataColumn("Case", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnCase);
				this.columnChargeAmount = new DataColumn("ChargeAmount", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnChargeAmount);
				this.columnChargeBal = new DataColumn("ChargeBal", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnChargeBal);
				this.columnChargeBatch = new DataColumn("ChargeBatch", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnChargeBatch);
				this.columnChargeNote = new DataColumn("ChargeNote", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnChargeNote);
				this.columnChargePaid = new DataColumn("ChargePaid", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnChargePaid);
				this.columnCOB = new DataColumn("COB", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnCOB);
				this.columnCrossOver = new DataColumn("CrossOver", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnCrossOver);
				this.columnDateInsBilled = new DataColumn("DateInsBilled", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDateInsBilled);
				this.columnDatePatBilled = new DataColumn("DatePatBilled", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDatePatBilled);
				this.columnDateStartAging = new DataColumn("DateStartAging", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDateStartAging);
				// Diagnoses alternate code and description, so Diagnosis1 sits at ordinal 65,
				// DiagDesc1 at 66, Diagnosis2 at 67, and so on up to DiagDesc4 at 72. Code that
				// reaches these columns by ordinal has to step by two to stay on the codes.
				this.columnDiagnosis1 = new DataColumn("Diagnosis1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagnosis1);
				this.columnDiagDesc1 = new DataColumn("DiagDesc1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagDesc1);
				this.columnDiagnosis2 = new DataColumn("Diagnosis2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagnosis2);
				this.columnDiagDesc2 = new DataColumn("DiagDesc2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagDesc2);
				this.columnDiagnosis3 = new DataColumn("Diagnosis3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagnosis3);
				this.columnDiagDesc3 = new DataColumn("DiagDesc3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagDesc3);
				this.columnDiagnosis4 = new DataColumn("Diagnosis4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagnosis4);
				this.columnDiagDesc4 = new DataColumn("DiagDesc4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnDiagDesc4);
				this.columnEmg = new DataColumn("Emg", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnEmg);
				this.columnEPSDT = new DataColumn("EPSDT", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnEPSDT);
				this.columnFacility = new DataColumn("Facility", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFacility);
				this.columnFlag = new DataColumn("Flag", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFlag);
				this.columnFromDate = new DataColumn("FromDate", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFromDate);
				this.columnFromPostDate = new DataColumn("FromPostDate", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFromPostDate);
				this.columnFullAmount = new DataColumn("FullAmount", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnFullAmount);
				this.columnGuarantorNum = new DataColumn("GuarantorNum", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnGuarantorNum);
				// InsBilled1 to 4 take ordinals 81 to 84, and InsId1 to 4 follow at 85 to 88. Each
				// name gets its own run, rather than being interleaved as the diagnoses are.
				this.columnInsBilled1 = new DataColumn("InsBilled1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsBilled1);
				this.columnInsBilled2 = new DataColumn("InsBilled2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsBilled2);
				this.columnInsBilled3 = new DataColumn("InsBilled3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsBilled3);
				this.columnInsBilled4 = new DataColumn("InsBilled4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsBilled4);
				this.columnInsId1 = new DataColumn("InsId1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsId1);
				this.columnInsId2 = new DataColumn("InsId2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsId2);
				this.columnInsId3 = new DataColumn("InsId3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsId3);
				this.columnInsId4 = new DataColumn("InsId4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsId4);
				this.columnInsAdj = new DataColumn("InsAdj", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsAdj);
				this.columnInsPaid = new DataColumn("InsPaid", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsPaid);
				this.columnPatAdj = new DataColumn("PatAdj", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatAdj);
				this.columnPatPaid = new DataColumn("PatPaid", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatPaid);
				this.columnInsurancePortion = new DataColumn("InsurancePortion", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnInsurancePortion);
				this.columnLedgerCode = new DataColumn("LedgerCode", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnLedgerCode);
				// Modifier1 to 4 take ordinals 95 to 98. RelPlan1 to 4 later take 115 to 118,
				// after ReferringSource at 114.
				this.columnModifier1 = new DataColumn("Modifier1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnModifier1);
				this.columnModifier2 = new DataColumn("Modifier2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnModifier2);
				this.columnModifier3 = new DataColumn("Modifier3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnModifier3);
				this.columnModifier4 = new DataColumn("Modifier4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnModifier4);
				this.columnP1234 = new DataColumn("P1234", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnP1234);
				this.columnPatientName = new DataColumn("PatientName", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatientName);
				this.columnPatientPayment = new DataColumn("PatientPayment", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatientPayment);
				this.columnPatientPortion = new DataColumn("PatientPortion", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatientPortion);
				this.columnPatientPortionBal = new DataColumn("PatientPortionBal", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatientPortionBal);
				this.columnPatientStatement = new DataColumn("PatientStatement", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPatientStatement);
				this.columnPlaceOfService = new DataColumn("PlaceOfService", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPlaceOfService);
				this.columnPostDate = new DataColumn("PostDate", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPostDate);
				this.columnPractice = new DataColumn("Practice", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPractice);
				this.columnProcIns = new DataColumn("ProcIns", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnProcIns);
				this.columnProcPay = new DataColumn("ProcPay", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnProcPay);
				this.columnProvider = new DataColumn("Provider", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnProvider);
				this.columnProvSpecialty = new DataColumn("ProvSpecialty", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnProvSpecialty);
				this.columnPrintInsNote = new DataColumn("PrintInsNote", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPrintInsNote);
				this.columnPrintStmtNote = new DataColumn("PrintStmtNote", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnPrintStmtNote);
				this.columnReferringSource = new DataColumn("ReferringSource", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnReferringSource);
				this.columnRelPlan1 = new DataColumn("RelPlan1", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnRelPlan1);
				this.columnRelPlan2 = new DataColumn("RelPlan2", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnRelPlan2);
				this.columnRelPlan3 = new DataColumn("RelPlan3", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnRelPlan3);
				this.columnRelPlan4 = new DataColumn("RelPlan4", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnRelPlan4);
				this.columnServiceDate = new DataColumn("ServiceDate", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnServiceDate);
				this.columnToDate = new DataColumn("ToDate", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnToDate);
				this.columnTrackAmount = new DataColumn("TrackAmount", typeof(string), null, MappingType.Element);
				base.Columns.Add(this.columnTrackAmount);
				this.columnTrackFlag = new DataColumn("TrackFlag", typeof(string), null, MappingType.Element);
				// Setting the default after every column has been added is enough. DefaultValue is
				// applied when a row is created, and no row exists yet while InitClass runs.
				base.Columns.Add(this.columnTrackFlag);
				// NegbalWarning is read without a null check, so it starts false.
				this.columnNegbalWarning.DefaultValue = false;
			}

			/// <summary>
			/// Gives a detached row with this table's schema: it is not in Rows until AddPayAdjRow
			/// is called. NegbalWarning starts false and every other column starts as DBNull.
			/// Reading any other int, short or bool property on this row throws until that column
			/// is written.
			/// </summary>
			public PayAdjRow NewPayAdjRow()
			{
				// NewRow goes through NewRowFromBuilder below, which is why this downcast is
				// valid.
				return ((PayAdjRow)(this.NewRow()));
			}

			/// <summary>
			/// Appends the row to Rows, which marks it Added. The row has to come from this table's
			/// NewPayAdjRow. A row built by another table, or one already added, makes Rows.Add
			/// throw ArgumentException.
			/// </summary>
			public void AddPayAdjRow(PayAdjRow row)
			{
				this.Rows.Add(row);
			}

			/// <summary>
			/// The DataTable calls this for each row it creates, whether the row comes from
			/// NewPayAdjRow or from loading data. That is what makes the casts in the indexer and
			/// in NewPayAdjRow hold.
			/// </summary>
			protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
			{
				return new PayAdjRow(builder);
			}

			/// <summary>
			/// Reports the same row class that NewRowFromBuilder builds; the two overrides have to
			/// name the same type.
			/// </summary>
			protected override Type GetRowType()
			{
				return typeof(PayAdjRow);
			}
		}

		/// <summary>
		///		Represents strongly named DataRow class. A null text column reads as empty.
		/// </summary>
		public class PayAdjRow : DataRow
		{
			/// <summary>
			/// Typed reference to the owning table, cached once, so each property reaches its
			/// column field without casting Table on every access.
			/// </summary>
			private PayAdjDataTable table;

			internal PayAdjRow(DataRowBuilder rb) :
					base(rb)
			{
				// The builder has already set Table when this body runs, and a DataRow never moves
				// to another table, so the cached reference stays valid for the row's whole life.
				// For a row of a clone it is the clone, whose fields InitVars has rebound.
				this.table = ((PayAdjDataTable)(this.Table));
			}

			/// <summary>
			/// The int, short and bool getters unbox the stored value directly, so a DBNull value
			/// throws InvalidCastException. For example, reading ReferenceNumber on a fresh row
			/// before it is set throws; IsReferenceNumberNull is the check to make first.
			/// </summary>
			public int ReferenceNumber
			{
				get { return ((int)(this[this.table.columnReferenceNumber])); }
				// Setters write through the DataRow indexer, which records the change in the row's
				// version state. An Unchanged row in the table becomes Modified after any set,
				// even when the value written equals the old one.
				set { this[this.table.columnReferenceNumber] = value; }
			}

			/// <summary>
			/// Reading this before it is written throws, as with every int getter here. The same
			/// holds for Uid_Batch_Header, ControlNumber and Operator, so writers set them before
			/// any reader runs.
			/// </summary>
			public int ReferenceNumber_Seq
			{
				get { return ((int)(this[this.table.columnReferenceNumber_Seq])); }
				set { this[this.table.columnReferenceNumber_Seq] = value; }
			}

			public int Uid_Batch_Header
			{
				get { return ((int)(this[this.table.columnUid_Batch_Header])); }
				set { this[this.table.columnUid_Batch_Header] = value; }
			}

			public int PatientID
			{
				get { return ((int)(this[this.table.columnPatientID])); }
				set { this[this.table.columnPatientID] = value; }
			}

			public int GuarantorID
			{
				get { return ((int)(this[this.table.columnGuarantorID])); }
				set { this[this.table.columnGuarantorID] = value; }
			}

			public int ClaimID
			{
				get { return ((int)(this[this.table.columnClaimID])); }
				set { this[this.table.columnClaimID] = value; }
			}

			public int ControlNumber
			{
				get { return ((int)(this[this.table.columnControlNumber])); }
				set { this[this.table.columnControlNumber] = value; }
			}

			public int Operator
			{
				get { return ((int)(this[this.table.columnOperator])); }
				set { this[this.table.columnOperator] = value; }
			}

			/// <summary>
			/// A literal such as 3 converts to short implicitly. A computed int needs an explicit
			/// (short) cast, which in unchecked code wraps values outside -32768 to 32767: for
			/// example, 40000 becomes 40000 - 65536 = -25536.
			/// </summary>
			public short Units
			{
				get { return ((short)(this[this.table.columnUnits])); }
				set { this[this.table.columnUnits] = value; }
			}

			/// <summary>
			/// UpdateCharge may hold DBNull, so IsUpdateChargeNull is the check to make before
			/// calling this getter.
			/// </summary>
			public bool UpdateCharge
			{
				get { return ((bool)(this[this.table.columnUpdateCharge])); }
				set { this[this.table.columnUpdateCharge] = value; }
			}

			/// <summary>
			/// The false default reaches only rows built by NewPayAdjRow. A row whose NegbalWarning
			/// is later written or loaded as DBNull still makes this getter throw.
			/// </summary>
			public bool NegbalWarning
			{
				get { return ((bool)(this[this.table.columnNegbalWarning])); }
				set { this[this.table.columnNegbalWarning] = value; }
			}

			/// <summary>
			/// SuppressDetail has no default value, so on a new row this getter throws until a
			/// value is written.
			/// </summary>
			public bool SuppressDetail
			{
				get { return ((bool)(this[this.table.columnSuppressDetail])); }
				set { this[this.table.columnSuppressDetail] = value; }
			}

			/// <summary>
			/// Each string getter maps DBNull to an empty string through the as-cast and the
			/// null-coalesce. The property alone therefore cannot tell a null column from one
			/// holding an empty string; IsAccountIDNull can.
			/// </summary>
			public string AccountID
			{
				get { return ((this[this.table.columnAccountID] as string) ?? string.Empty); }
				// Writing string.Empty stores an empty string, not DBNull. After that write
				// IsAccountIDNull returns false, even though this getter returns the same value as
				// before.
				set { this[this.table.columnAccountID] = value; }
			}

			public string From
			{
				get { return ((this[this.table.columnFrom] as string) ?? string.Empty); }
				set { this[this.table.columnFrom] = value; }
			}

			public string FromCarrier
			{
				get { return ((this[this.table.columnFromCarrier] as string) ?? string.Empty); }
				set { this[this.table.columnFromCarrier] = value; }
			}

			public string FromCarrierPlan
			{
				get { return ((this[this.table.columnFromCarrierPlan] as string) ?? string.Empty); }
				set { this[this.table.columnFromCarrierPlan] = value; }
			}

			public string PaymentCode
			{
				get { return ((this[this.table.columnPaymentCode] as string) ?? string.Empty); }
				set { this[this.table.columnPaymentCode] = value; }
			}

			public string By
			{
				get { return ((this[this.table.columnBy] as string) ?? string.Empty); }
				set { this[this.table.columnBy] = value; }
			}

			public string BankNumber
			{
				get { return ((this[this.table.columnBankNumber] as string) ?? string.Empty); }
				set { this[this.table.columnBankNumber] = value; }
			}

			public string CheckNumber
			{
				get { return ((this[this.table.columnCheckNumber] as string) ?? string.Empty); }
				set { this[this.table.columnCheckNumber] = value; }
			}

			public string CreditCardNumber
			{
				get { return ((this[this.table.columnCreditCardNumber] as string) ?? string.Empty); }
				set { this[this.table.columnCreditCardNumber] = value; }
			}

			public string CreditCardExpire
			{
				get { return ((this[this.table.columnCreditCardExpire] as string) ?? string.Empty); }
				set { this[this.table.columnCreditCardExpire] = value; }
			}

			public string Note
			{
				get { return ((this[this.table.columnNote] as string) ?? string.Empty); }
				set { this[this.table.columnNote] = value; }
			}

			/// <summary>
			/// An unset amount comes back as an empty string. StringContents.IsPositiveNumber
			/// rejects that empty string without raising an error: IsNumeric fails first, and the
			/// &amp;&amp; stops double.Parse from running.
			/// </summary>
			public string PayAdjAmount
			{
				get { return ((this[this.table.columnPayAdjAmount] as string) ?? string.Empty); }
				set { this[this.table.columnPayAdjAmount] = value; }
			}

			public string Approved
			{
				get { return ((this[this.table.columnApproved] as string) ?? string.Empty); }
				set { this[this.table.columnApproved] = value; }
			}

			public string Remainder
			{
				get { return ((this[this.table.columnRemainder] as string) ?? string.Empty); }
				set { this[this.table.columnRemainder] = value; }
			}

			/// <summary>
			/// The adjustment slots are read the same way, so an unused slot reads as five empty
			/// strings rather than as nulls.
			/// </summary>
			public string Adjustment1
			{
				get { return ((this[this.table.columnAdjustment1] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustment1] = value; }
			}

			public string AdjustCode1
			{
				get { return ((this[this.table.columnAdjustCode1] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustCode1] = value; }
			}

			public string AdjustType1
			{
				get { return ((this[this.table.columnAdjustType1] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustType1] = value; }
			}

			public string AdjustDesc1
			{
				get { return ((this[this.table.columnAdjustDesc1] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustDesc1] = value; }
			}

			public string AdjustPatPort1
			{
				get { return ((this[this.table.columnAdjustPatPort1] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustPatPort1] = value; }
			}

			public string Adjustment2
			{
				get { return ((this[this.table.columnAdjustment2] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustment2] = value; }
			}

			public string AdjustCode2
			{
				get { return ((this[this.table.columnAdjustCode2] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustCode2] = value; }
			}

			public string AdjustType2
			{
				get { return ((this[this.table.columnAdjustType2] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustType2] = value; }
			}

			public string AdjustDesc2
			{
				get { return ((this[this.table.columnAdjustDesc2] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustDesc2] = value; }
			}

			public string AdjustPatPort2
			{
				get { return ((this[this.table.columnAdjustPatPort2] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustPatPort2] = value; }
			}

			public string Adjustment3
			{
				get { return ((this[this.table.columnAdjustment3] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustment3] = value; }
			}

			public string AdjustCode3
			{
				get { return ((this[this.table.columnAdjustCode3] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustCode3] = value; }
			}

			public string AdjustType3
			{
				get { return ((this[this.table.columnAdjustType3] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustType3] = value; }
			}

			public string AdjustDesc3
			{
				get { return ((this[this.table.columnAdjustDesc3] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustDesc3] = value; }
			}

			public string AdjustPatPort3
			{
				get { return ((this[this.table.columnAdjustPatPort3] as string) ?? string.Empty); }
				set { this[this.table.columnAdjustPatPort3] = value; }
			}

			public string DefaultAdjCode
			{
				get { return ((this[this.table.columnDefaultAdjCode] as string) ?? string.Empty); }
				set { this[this.table.columnDefaultAdjCode] = value; }
			}

			public string ProcedureCode
			{
				get { return ((this[this.table.columnProcedureCode] as string) ?? string.Empty); }
				set { this[this.table.columnProcedureCode] = value; }
			}

			public string ProcedureDesc
			{
				get { return ((this[this.table.columnProcedureDesc] as string) ?? string.Empty); }
				set { this[this.table.columnProcedureDesc] = value; }
			}

			public string AcctPlanName1
			{
				get { return ((this[this.table.columnAcctPlanName1] as string) ?? string.Empty); }
				set { this[this.table.columnAcctPlanName1] = value; }
			}

			public string AcctPlanName2
			{
				get { return ((this[this.table.columnAcctPlanName2] as string) ?? string.Empty); }
				set { this[this.table.columnAcctPlanName2] = value; }
			}

			public string AcctPlanName3
			{
				get { return ((this[this.table.columnAcctPlanName3] as string) ?? string.Empty); }
				set { this[this.table.columnAcctPlanName3] = value; }
			}

			public string AcctPlanName4
			{
				get { return ((this[this.table.columnAcctPlanName4] as string) ?? string.Empty); }
				set { this[this.table.columnAcctPlanName4] = value; }
			}

			/// <summary>
			/// Amount, ARAmount, ChargeAmount, FullAmount and the other text columns with
			/// amount-like names need parsing before any arithmetic. An empty string from an unset
			/// column makes double.Parse throw FormatException, so test the text with IsNumeric
			/// first.
			/// </summary>
			public string Amount
			{
				get { return ((this[this.table.columnAmount] as string) ?? string.Empty); }
				set { this[this.table.columnAmount] = value; }
			}

			public string Applied
			{
				get { return ((this[this.table.columnApplied] as string) ?? string.Empty); }
				set { this[this.table.columnApplied] = value; }
			}

			public string ARAmount
			{
				get { return ((this[this.table.columnARAmount] as string) ?? string.Empty); }
				set { this[this.table.columnARAmount] = value; }
			}

			public string ARType
			{
				get { return ((this[this.table.columnARType] as string) ?? string.Empty); }
				set { this[this.table.columnARType] = value; }
			}

			public string Balance
			{
				get { return ((this[this.table.columnBalance] as string) ?? string.Empty); }
				set { this[this.table.columnBalance] = value; }
			}

			public string BeginNewClaim
			{
				get { return ((this[this.table.columnBeginNewClaim] as string) ?? string.Empty); }
				set { this[this.table.columnBeginNewClaim] = value; }
			}

			public string Case
			{
				get { return ((this[this.table.columnCase] as string) ?? string.Empty); }
				set { this[this.table.columnCase] = value; }
			}

			public string ChargeAmount
			{
				get { return ((this[this.table.columnChargeAmount] as string) ?? string.Empty); }
				set { this[this.table.columnChargeAmount] = value; }
			}

			public string ChargeBal
			{
				get { return ((this[this.table.columnChargeBal] as string) ?? string.Empty); }
				set { this[this.table.columnChargeBal] = value; }
			}

			public string ChargeBatch
			{
				get { return ((this[this.table.columnChargeBatch] as string) ?? string.Empty); }
				set { this[this.table.columnChargeBatch] = value; }
			}

			public string ChargeNote
			{
				get { return ((this[this.table.columnChargeNote] as string) ?? string.Empty); }
				set { this[this.table.columnChargeNote] = value; }
			}

			public string ChargePaid
			{
				get { return ((this[this.table.columnChargePaid] as string) ?? string.Empty); }
				set { this[this.table.columnChargePaid] = value; }
			}

			public string COB
			{
				get { return ((this[this.table.columnCOB] as string) ?? string.Empty); }
				set { this[this.table.columnCOB] = value; }
			}

			public string CrossOver
			{
				get { return ((this[this.table.columnCrossOver] as string) ?? string.Empty); }
				set { this[this.table.columnCrossOver] = value; }
			}

			/// <summary>
			/// Date columns are text, and nothing in this class checks or converts the form
			/// written. Any parsing, and any culture that parsing depends on, is left to the code
			/// that reads the value.
			/// </summary>
			public string DateInsBilled
			{
				get { return ((this[this.table.columnDateInsBilled] as string) ?? string.Empty); }
				set { this[this.table.columnDateInsBilled] = value; }
			}

			public string DatePatBilled
			{
				get { return ((this[this.table.columnDatePatBilled] as string) ?? string.Empty); }
				set { this[this.table.columnDatePatBilled] = value; }
			}

			public string DateStartAging
			{
				get { return ((this[this.table.columnDateStartAging] as string) ?? string.Empty); }
				set { this[this.table.columnDateStartAging] = value; }
			}

			public string Diagnosis1
			{
				get { return ((this[this.table.columnDiagnosis1] as string) ?? string.Empty); }
				set { this[this.table.columnDiagnosis1] = value; }
			}

			public string DiagDesc1
			{
				get { return ((this[this.table.columnDiagDesc1] as string) ?? string.Empty); }
				set { this[this.table.columnDiagDesc1] = value; }
			}

			public string Diagnosis2
			{
				get { return ((this[this.table.columnDiagnosis2] as string) ?? string.Empty); }
				set { this[this.table.columnDiagnosis2] = value; }
			}

			public string DiagDesc2
			{
				get { return ((this[this.table.columnDiagDesc2] as string) ?? string.Empty); }
				set { this[this.table.columnDiagDesc2] = value; }
			}

			public string Diagnosis3
			{
				get { return ((this[this.table.columnDiagnosis3] as string) ?? string.Empty); }
				set { this[this.table.columnDiagnosis3] = value; }
			}

			public string DiagDesc3
			{
				get { return ((this[this.table.columnDiagDesc3] as string) ?? string.Empty); }
				set { this[this.table.columnDiagDesc3] = value; }
			}

			public string Diagnosis4
			{
				get { return ((this[this.table.columnDiagnosis4] as string) ?? string.Empty); }
				set { this[this.table.columnDiagnosis4] = value; }
			}

			public string DiagDesc4
			{
				get { return ((this[this.table.columnDiagDesc4] as string) ?? string.Empty); }
				set { this[this.table.columnDiagDesc4] = value; }
			}

			public string Emg
			{
				get { return ((this[this.table.columnEmg] as string) ?? string.Empty); }
				set { this[this.table.columnEmg] = value; }
			}

			public string EPSDT
			{
				get { return ((this[this.table.columnEPSDT] as string) ?? string.Empty); }
				set { this[this.table.columnEPSDT] = value; }
			}

			public string Facility
			{
				get { return ((this[this.table.columnFacility] as string) ?? string.Empty); }
				set { this[this.table.columnFacility] = value; }
			}

			public string Flag
			{
				get { return ((this[this.table.columnFlag] as string) ?? string.Empty); }
				set { this[this.table.columnFlag] = value; }
			}

			public string FromDate
			{
				get { return ((this[this.table.columnFromDate] as string) ?? string.Empty); }
				set { this[this.table.columnFromDate] = value; }
			}

			public string FromPostDate
			{
				get { return ((this[this.table.columnFromPostDate] as string) ?? string.Empty); }
				set { this[this.table.columnFromPostDate] = value; }
			}

			public string FullAmount
			{
				get { return ((this[this.table.columnFullAmount] as string) ?? string.Empty); }
				set { this[this.table.columnFullAmount] = value; }
			}

			public string GuarantorNum
			{
				get { return ((this[this.table.columnGuarantorNum] as string) ?? string.Empty); }
				set { this[this.table.columnGuarantorNum] = value; }
			}

			public string InsBilled1
			{
				get { return ((this[this.table.columnInsBilled1] as string) ?? string.Empty); }
				set { this[this.table.columnInsBilled1] = value; }
			}

			public string InsBilled2
			{
				get { return ((this[this.table.columnInsBilled2] as string) ?? string.Empty); }
				set { this[this.table.columnInsBilled2] = value; }
			}

			public string InsBilled3
			{
				get { return ((this[this.table.columnInsBilled3] as string) ?? string.Empty); }
				set { this[this.table.columnInsBilled3] = value; }
			}

			public string InsBilled4
			{
				get { return ((this[this.table.columnInsBilled4] as string) ?? string.Empty); }
				set { this[this.table.columnInsBilled4] = value; }
			}

			public string InsId1
			{
				get { return ((this[this.table.columnInsId1] as string) ?? string.Empty); }
				set { this[this.table.columnInsId1] = value; }
			}

			public string InsId2
			{
				get { return ((this[this.table.columnInsId2] as string) ?? string.Empty); }
				set { this[this.table.columnInsId2] = value; }
			}

			public string InsId3
			{
				get { return ((this[this.table.columnInsId3] as string) ?? string.Empty); }
				set { this[this.table.columnInsId3] = value; }
			}

			public string InsId4
			{
				get { return ((this[this.table.columnInsId4] as string) ?? string.Empty); }
				set { this[this.table.columnInsId4] = value; }
			}

			public string InsAdj
			{
				get { return ((this[this.table.columnInsAdj] as string) ?? string.Empty); }
				set { this[this.table.columnInsAdj] = value; }
			}

			public string InsPaid
			{
				get { return ((this[this.table.columnInsPaid] as string) ?? string.Empty); }
				set { this[this.table.columnInsPaid] = value; }
			}

			public string PatAdj
			{
				get { return ((this[this.table.columnPatAdj] as string) ?? string.Empty); }
				set { this[this.table.columnPatAdj] = value; }
			}

			public string PatPaid
			{
				get { return ((this[this.table.columnPatPaid] as string) ?? string.Empty); }
				set { this[this.table.columnPatPaid] = value; }
			}

			public string InsurancePortion
			{
				get { return ((this[this.table.columnInsurancePortion] as string) ?? string.Empty); }
				set { this[this.table.columnInsurancePortion] = value; }
			}

			public string LedgerCode
			{
				get { return ((this[this.table.columnLedgerCode] as string) ?? string.Empty); }
				set { this[this.table.columnLedgerCode] = value; }
			}

			public string Modifier1
			{
				get { return ((this[this.table.columnModifier1] as string) ?? string.Empty); }
				set { this[this.table.columnModifier1] = value; }
			}

			public string Modifier2
			{
				get { return ((this[this.table.columnModifier2] as string) ?? string.Empty); }
				set { this[this.table.columnModifier2] = value; }
			}

			public string Modifier3
			{
				get { return ((this[this.table.columnModifier3] as string) ?? string.Empty); }
				set { this[this.table.columnModifier3] = value; }
			}

			public string Modifier4
			{
				get { return ((this[this.table.columnModifier4] as string) ?? string.Empty); }
				set { this[this.table.columnModifier4] = value; }
			}

			public string P1234
			{
				get { return ((this[this.table.columnP1234] as string) ?? string.Empty); }
				set { this[this.table.columnP1234] = value; }
			}

			public string PatientName
			{
				get { return ((this[this.table.columnPatientName] as string) ?? string.Empty); }
				set { this[this.table.columnPatientName] = value; }
			}

			public string PatientPayment
			{
				get { return ((this[this.table.columnPatientPayment] as string) ?? string.Empty); }
				set { this[this.table.columnPatientPayment] = value; }
			}

			public string PatientPortion
			{
				get { return ((this[this.table.columnPatientPortion] as string) ?? string.Empty); }
				set { this[this.table.columnPatientPortion] = value; }
			}

			public string PatientPortionBal
			{
				get { return ((this[this.table.columnPatientPortionBal] as string) ?? string.Empty); }
				set { this[this.table.columnPatientPortionBal] = value; }
			}

			public string PatientStatement
			{
				get { return ((this[this.table.columnPatientStatement] as string) ?? string.Empty); }
				set { this[this.table.columnPatientStatement] = value; }
			}

			public string PlaceOfService
			{
				get { return ((this[this.table.columnPlaceOfService] as string) ?? string.Empty); }
				set { this[this.table.columnPlaceOfService] = value; }
			}

			public string PostDate
			{
				get { return ((this[this.table.columnPostDate] as string) ?? string.Empty); }
				set { this[this.table.columnPostDate] = value; }
			}

			public string Practice
			{
				get { return ((this[this.table.columnPractice] as string) ?? string.Empty); }
				set { this[this.table.columnPractice] = value; }
			}

			public string ProcIns
			{
				get { return ((this[this.table.columnProcIns] as string) ?? string.Empty); }
				set { this[this.table.columnProcIns] = value; }
			}

			public string ProcPay
			{
				get { return ((this[this.table.columnProcPay] as string) ?? string.Empty); }
				set { this[this.table.columnProcPay] = value; }
			}

			public string Provider
			{
				get { return ((this[this.table.columnProvider] as string) ?? string.Empty); }
				set { this[this.table.columnProvider] = value; }
			}

			public string ProvSpecialty
			{
				get { return ((this[this.table.columnProvSpecialty] as string) ?? string.Empty); }
				set { this[this.table.columnProvSpecialty] = value; }
			}

			public string PrintInsNote
			{
				get { return ((this[this.table.columnPrintInsNote] as string) ?? string.Empty); }
				set { this[this.table.columnPrintInsNote] = value; }
			}

			public string PrintStmtNote
			{
				get { return ((this[this.table.columnPrintStmtNote] as string) ?? string.Empty); }
				set { this[this.table.columnPrintStmtNote] = value; }
			}

			public string ReferringSource
			{
				get { return ((this[this.table.columnReferringSource] as string) ?? string.Empty); }
				set { this[this.table.columnReferringSource] = value; }
			}

			public string RelPlan1
			{
				get { return ((this[this.table.columnRelPlan1] as string) ?? string.Empty); }
				set { this[this.table.columnRelPlan1] = value; }
			}

			public string RelPlan2
			{
				get { return ((this[this.table.columnRelPlan2] as string) ?? string.Empty); }
				set { this[this.table.columnRelPlan2] = value; }
			}

			public string RelPlan3
			{
				get { return ((this[this.table.columnRelPlan3] as string) ?? string.Empty); }
				set { this[this.table.columnRelPlan3] = value; }
			}

			public string RelPlan4
			{
				get { return ((this[this.table.columnRelPlan4] as string) ?? string.Empty); }
				set { this[this.table.columnRelPlan4] = value; }
			}

			public string ServiceDate
			{
				get { return ((this[this.table.columnServiceDate] as string) ?? string.Empty); }
				set { this[this.table.columnServiceDate] = value; }
			}

			public string ToDate
			{
				get { return ((this[this.table.columnToDate] as string) ?? string.Empty); }
				set { this[this.table.columnToDate] = value; }
			}

			public string TrackAmount
			{
				get { return ((this[this.table.columnTrackAmount] as string) ?? string.Empty); }
				set { this[this.table.columnTrackAmount] = value; }
			}

			/// <summary>
			/// TrackFlag is the last typed property, matching the last column. Each property pairs
			/// with exactly one column field, so a new column also needs a property in this same
			/// get/set form.
			/// </summary>
			public string TrackFlag
			{
				get { return ((this[this.table.columnTrackFlag] as string) ?? string.Empty); }
				set { this[this.table.columnTrackFlag] = value; }
			}

			/// <summary>
			/// The null tests read DBNull straight from the row, which the typed getters hide: the
			/// string getters turn it into an empty string, and the int and bool getters throw on
			/// it.
			/// </summary>
			public bool IsAccountIDNull()
			{
				return this.IsNull(this.table.columnAccountID);
			}

			public bool IsAdjustCode1Null()
			{
				return this.IsNull(this.table.columnAdjustCode1);
			}

			public bool IsAdjustCode2Null()
			{
				return this.IsNull(this.table.columnAdjustCode2);
			}

			public bool IsAdjustCode3Null()
			{
				return this.IsNull(this.table.columnAdjustCode3);
			}

			public bool IsAdjustType1Null()
			{
				return this.IsNull(this.table.columnAdjustType1);
			}

			public bool IsAdjustType2Null()
			{
				return this.IsNull(this.table.columnAdjustType2);
			}

			public bool IsAdjustType3Null()
			{
				return this.IsNull(this.table.columnAdjustType3);
			}

			public bool IsAdjustment1Null()
			{
				return this.IsNull(this.table.columnAdjustment1);
			}

			public bool IsAdjustment2Null()
			{
				return this.IsNull(this.table.columnAdjustment2);
			}

			public bool IsAdjustment3Null()
			{
				return this.IsNull(this.table.columnAdjustment3);
			}

			public bool IsApprovedNull()
			{
				return this.IsNull(this.table.columnApproved);
			}

			public bool IsBankNumberNull()
			{
				return this.IsNull(this.table.columnBankNumber);
			}

			public bool IsBeginNewClaimNull()
			{
				return this.IsNull(this.table.columnBeginNewClaim);
			}

			public bool IsByNull()
			{
				return this.IsNull(this.table.columnBy);
			}

			public bool IsChargeAmountNull()
			{
				return this.IsNull(this.table.columnChargeAmount);
			}

			public bool IsChargeBalNull()
			{
				return this.IsNull(this.table.columnChargeBal);
			}

			public bool IsCheckNumberNull()
			{
				return this.IsNull(this.table.columnCheckNumber);
			}

			/// <summary>
			/// ClaimID is an int column, so this check has to come before the ClaimID getter, which
			/// throws on DBNull.
			/// </summary>
			public bool IsClaimIDNull()
			{
				return this.IsNull(this.table.columnClaimID);
			}

			public bool IsCreditCardExpireNull()
			{
				return this.IsNull(this.table.columnCreditCardExpire);
			}

			public bool IsCreditCardNumberNull()
			{
				return this.IsNull(this.table.columnCreditCardNumber);
			}

			public bool IsDatePatBilledNull()
			{
				return this.IsNull(this.table.columnDatePatBilled);
			}

			public bool IsDefaultAdjCodeNull()
			{
				return this.IsNull(this.table.columnDefaultAdjCode);
			}

			public bool IsFromCarrierNull()
			{
				return this.IsNull(this.table.columnFromCarrier);
			}

			public bool IsFromCarrierPlanNull()
			{
				return this.IsNull(this.table.columnFromCarrierPlan);
			}

			public bool IsFromNull()
			{
				return this.IsNull(this.table.columnFrom);
			}

			/// <summary>
			/// As with IsClaimIDNull, this guards the int getter GuarantorID on rows where that
			/// column has not been written.
			/// </summary>
			public bool IsGuarantorIDNull()
			{
				return this.IsNull(this.table.columnGuarantorID);
			}

			public bool IsInsAdjNull()
			{
				return this.IsNull(this.table.columnInsAdj);
			}

			public bool IsInsBilled1Null()
			{
				return this.IsNull(this.table.columnInsBilled1);
			}

			public bool IsInsBilled2Null()
			{
				return this.IsNull(this.table.columnInsBilled2);
			}

			public bool IsInsBilled3Null()
			{
				return this.IsNull(this.table.columnInsBilled3);
			}

			public bool IsInsBilled4Null()
			{
				return this.IsNull(this.table.columnInsBilled4);
			}

			public bool IsInsPaidNull()
			{
				return this.IsNull(this.table.columnInsPaid);
			}

			public bool IsNoteNull()
			{
				return this.IsNull(this.table.columnNote);
			}

			public bool IsPatAdjNull()
			{
				return this.IsNull(this.table.columnPatAdj);
			}

			public bool IsPatPaidNull()
			{
				return this.IsNull(this.table.columnPatPaid);
			}

			/// <summary>
			/// This guards the int getter PatientID, which throws on a fresh row until PatientID is
			/// written.
			/// </summary>
			public bool IsPatientIDNull()
			{
				return this.IsNull(this.table.columnPatientID);
			}

			public bool IsPatientPortionBalNull()
			{
				return this.IsNull(this.table.columnPatientPortionBal);
			}

			public bool IsPatientPortionNull()
			{
				return this.IsNull(this.table.columnPatientPortion);
			}

			public bool IsPatientStatementNull()
			{
				return this.IsNull(this.table.columnPatientStatement);
			}

			public bool IsPayAdjAmountNull()
			{
				return this.IsNull(this.table.columnPayAdjAmount);
			}

			public bool IsPaymentCodeNull()
			{
				return this.IsNull(this.table.columnPaymentCode);
			}

			public bool IsPrintInsNoteNull()
			{
				return this.IsNull(this.table.columnPrintInsNote);
			}

			/// <summary>
			/// This guards the ReferenceNumber getter, which throws on a DBNull value.
			/// </summary>
			public bool IsReferenceNumberNull()
			{
				return this.IsNull(this.table.columnReferenceNumber);
			}

			public bool IsRemainderNull()
			{
				return this.IsNull(this.table.columnRemainder);
			}

			/// <summary>
			/// UpdateCharge is the only bool column with a null test here. This test guards the
			/// UpdateCharge getter on rows where that column has not been written.
			/// </summary>
			public bool IsUpdateChargeNull()
			{
				return this.IsNull(this.table.columnUpdateCharge);
			}

		}

		/// <summary>
		/// Builds the set with its single PayAdj table already in place, so PayAdj returns a table
		/// right after construction. DataSetName becomes the root element name when the set is
		/// written as XML.
		/// </summary>
		public LedgerItems()
		{
			this.DataSetName = "LedgerItems";
			// A DataTable can belong to only one DataSet, so each LedgerItems gets a fresh
			// PayAdjDataTable. A second table named PayAdj would make Tables.Add throw
			// DuplicateNameException.
			this.Tables.Add(new PayAdjDataTable());
		}

		/// <summary>
		/// Looks the table up by name on every read rather than caching it, so the result follows
		/// the Tables collection. If the PayAdj table is removed, or replaced by a plain DataTable
		/// with that name, the as-cast gives null instead of throwing.
		/// </summary>
		public PayAdjDataTable PayAdj
		{
			get
			{
				return this.Tables["PayAdj"] as PayAdjDataTable;
			}
		}
	}
}
