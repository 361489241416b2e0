// Stand-in for TALVEREL.Unmanaged.Structures, the structures of the native ledger engine: the
// fields that the ledger code reads and writes, char arrays as fixed-width text.
namespace TALVEREL.Unmanaged.Structures
{
    public struct tvbPerror
    {
        public string message;
        public int flag;
        public int call;
        public int returnval;
    }

    public struct tpError
    {
    }

    public struct tvbLedgerListConstraint
    {
        public int FirstTimeChrg, FirstTimePay, FirstTimeNote;
        public char Direction;
        public int MaxNumRecords;
        public int MoreChrgRecord, MorePayRecord, MoreNoteRecord;
        public int NoTrackOnly;
        public int ChrgBalFlag;
        public int NumReturnedChrgs;
    }

    public struct tvbLedgerCharge
    {
        public int N_Chrg, N_Chrg_Seq, PTID, GTID, OPID, N_Encounter, D_Start_PatAging, AdjCode_UID, Fee_UID;
        public short Chrg_Units, Chrg_Units_Req;
        public char Chrg_Type, AR_Type, Ins_Claim_Info, Chrg_Statement, Chrg_COB, Chrg_EPSDT, Chrg_EMG, Cross_Over,
            EEF_Post, Outside, Purch_Serv_Test, Print_Ins, Print_State;
        public char Chrg_Ins_Bill1, Chrg_Ins_Bill2, Chrg_Ins_Bill3, Chrg_Ins_Bill4;
        public char Rel_Plan1, Rel_Plan2, Rel_Plan3, Rel_Plan4;
        public char[] Acct_ID, Acct_Plan1, Acct_Plan2, Acct_Plan3, Acct_Plan4, Case_ID, Ref_Desc, Practice, Dept,
            Batch_ID, N_Ref_Auth, Proc_Code, Proc_Desc, Chrg_PVID, Place_Of_Service, Location_Of_Service, Prov_Specialty;
        public char[] Modifier1, Modifier2, Modifier3, Modifier4;
        public char[] Dx_Code1, Dx_Code2, Dx_Code3, Dx_Code4, Dx_Code5, Dx_Code6, Dx1_Desc, Dx2_Desc, Dx3_Desc, Dx4_Desc;
        public char[] Ins_ID1, Ins_ID2, Ins_ID3, Ins_ID4;
        public char[] D_Posting, D_ServiceFrom, D_ServiceTo, D_Pat_Billed, D_Ins_Billed, D_System, D_Last_Changed, FromPost_Date;
        public char[] Chrg_Amt, Chrg_Bal, Chrg_Paid, Chrg_Adj, Pat_Portion, Pat_Portion_Bal, Pat_Paid, Pat_Adj, Ins_Paid,
            Ins_Adj, Next_Ins_Amt, Track_Amt, Activity_Bal, Amount;
        public char[] Chrg_Note, Treat_Note, Audit_Note, Chrg_User_Flag, Surface, Quadrant, Tooth, P1234, PatPayment,
            ProcPayment, ProcIns;
    }

    public struct tvbLedgerPayment
    {
        public char[] D_Posting, D_Pat_Statement, D_System, D_Last_Changed, Acct_ID, Case_ID, Batch_ID, PVID, Practice,
            Dept, Carrier_ID, Acct_Plan, PayAdj_Code, PayAdj_Desc_Over, PayAdj_Note, Check_Number, Bank_Number,
            Credit_Card, Credit_Card_Exp, PayAdj_Amt, Full_Amt, Multiple_Amt, Plan_Amt, Approved_Amt, PatPayment,
            Amount, FromPost_Date, ProcIns, Activity_Bal, ProcPayment, P1234, Audit_Note;
    }

    public struct tvbLedgerMSGResult
    {
        public char[] Code;
        public char[] Description;
    }

    public struct tvbLedgerGAPRV
    {
        public char[] Acct_ID, patid;
        public int N_Chrg;
        public double approved;
    }

    public struct tvbLedgerGAPLYStruct
    {
        public char[] patid, Acct_ID, from, Proc_Code, Acct_Plan, adj1cod, adj2cod, adjxcod, msgcod;
        public double approved, applied, adj1amt, adj2amt, adjxamt, remndr, patpart, patpbal;
        public int N_Chrg;
        public int units;
    }
}
