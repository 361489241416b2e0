-- Schema of the stand-in database (talverel.db in the server directory); applied each time the
-- stand-in opens it. Declared types give the .NET types the code casts to: INT is Int32,
-- SMALLINT Int16, VARCHAR String.

-- Field validation rules (TALVEREL.API.UIFieldValidationLogic).
CREATE TABLE IF NOT EXISTS PPFV (Field VARCHAR, Validation_Type VARCHAR, Carrier_ID VARCHAR, Carrier_Group VARCHAR,
    Required VARCHAR, Required_Quickreg VARCHAR, Format_Required VARCHAR, Format VARCHAR);

-- Registration records.
CREATE TABLE IF NOT EXISTS MRPA (PTID INT, Pat_Ext_ID VARCHAR, Pat_Last_name VARCHAR, Pat_First_Name VARCHAR,
    Pat_Address1 VARCHAR, Pat_City VARCHAR, D_Birth INT, Pat_Home_Tel VARCHAR, Pat_Sex VARCHAR, Pat_State VARCHAR,
    Pat_Postal VARCHAR);
CREATE TABLE IF NOT EXISTS MRGU (GTID INT, Guar_Address1 VARCHAR, Guar_City VARCHAR, Guar_Home_Tel VARCHAR,
    Guar_State VARCHAR, Guar_Postal VARCHAR, PVID VARCHAR);
CREATE TABLE IF NOT EXISTS MRIN (Acct_ID VARCHAR, Acct_Plan VARCHAR, D_Ins_Birth INT, Group_Number VARCHAR,
    Ins_ID VARCHAR, Ins_Sex VARCHAR);
CREATE TABLE IF NOT EXISTS MRPT (PTID INT, Acct_ID VARCHAR, Bill_Order SMALLINT, Acct_Plan VARCHAR,
    Carrier_ID VARCHAR, Plan_ID VARCHAR, Pat_Copay VARCHAR, Pat_OverRide_InsID VARCHAR);

-- Ledger tables behind the data passages (TALVEREL.API.BusinessRulesLedger.UIData).
CREATE TABLE IF NOT EXISTS MRAT (Acct_ID VARCHAR);
CREATE TABLE IF NOT EXISTS MRGB (GTID INT, Acct_ID VARCHAR, Acct_Type VARCHAR, Income VARCHAR, Guar_FamilySize SMALLINT);
CREATE TABLE IF NOT EXISTS ARCLMS (Acct_ID VARCHAR, Claim_ID INT, PTID INT, Acct_Plan VARCHAR, Carrier_ID VARCHAR, Plan_ID VARCHAR);
CREATE TABLE IF NOT EXISTS ARCLLK (Acct_ID VARCHAR, Claim_ID INT, N_Chrg INT);
CREATE TABLE IF NOT EXISTS ARBAHD (Uid_Batch_Header INT, Uid_Group INT, Header_UI_ID VARCHAR, Acct_ID VARCHAR, Claim_ID INT);
CREATE TABLE IF NOT EXISTS ARBADT (Uid_Batch_Header INT, Detail_Sequence INT, N_Chrg INT, N_Chrg_Seq INT, OPID INT,
    Action_Type VARCHAR, Action_Status VARCHAR, Field_Name VARCHAR, Field_Value VARCHAR);
CREATE TABLE IF NOT EXISTS ARCHRG (Acct_ID VARCHAR, N_Chrg INT, AR_Type VARCHAR, N_Chrg_Seq INT, PTID INT, GTID INT,
    OPID INT, D_Posting INT, D_ServiceFrom INT, D_ServiceTo INT, D_Pat_Billed INT, D_Ins_Billed INT, D_System INT,
    D_Last_Changed INT, N_Encounter INT, TPL_RBA INT, D_Start_PatAging INT, AdjCode_UID INT, Fee_UID INT,
    Chrg_Units SMALLINT, Chrg_Units_Req SMALLINT, Ins_Claim_Info VARCHAR, Case_ID VARCHAR, Ref_Desc VARCHAR,
    Practice_ID VARCHAR, Dept_ID VARCHAR, Batch_ID VARCHAR, N_Ref_Auth VARCHAR, Chrg_Type VARCHAR, Proc_Code VARCHAR,
    Modifier1 VARCHAR, Modifier2 VARCHAR, Modifier3 VARCHAR, Modifier4 VARCHAR, Dx_Code1 VARCHAR, Dx_Code2 VARCHAR,
    Dx_Code3 VARCHAR, Dx_Code4 VARCHAR, Dx_Code5 VARCHAR, Dx_Code6 VARCHAR, Chrg_PVID VARCHAR, Place_Of_Service VARCHAR,
    Location_Of_Service VARCHAR, Acct_Plan1 VARCHAR, Acct_Plan2 VARCHAR, Acct_Plan3 VARCHAR, Acct_Plan4 VARCHAR,
    Rel_Plan1 VARCHAR, Rel_Plan2 VARCHAR, Rel_Plan3 VARCHAR, Rel_Plan4 VARCHAR, Chrg_Statement VARCHAR,
    Chrg_Ins_Bill1 VARCHAR, Chrg_Ins_Bill2 VARCHAR, Chrg_Ins_Bill3 VARCHAR, Chrg_Ins_Bill4 VARCHAR, Chrg_User_Flag VARCHAR,
    Chrg_Amt VARCHAR, Chrg_Bal VARCHAR, Pat_Portion VARCHAR, Chrg_Paid VARCHAR, Pat_Paid VARCHAR, Ins_Paid VARCHAR,
    Chrg_Adj VARCHAR, Pat_Adj VARCHAR, Ins_Adj VARCHAR, Next_Ins_Amt VARCHAR, Track_Amt VARCHAR, EEF_Post VARCHAR,
    Outside VARCHAR, Chrg_COB VARCHAR, Chrg_EPSDT VARCHAR, Chrg_EMG VARCHAR, Cross_Over VARCHAR, Surface VARCHAR,
    Quadrant VARCHAR, Tooth VARCHAR, Purch_Serv_Test VARCHAR, Prov_Specialty VARCHAR);
CREATE TABLE IF NOT EXISTS ARCHEX (Acct_ID VARCHAR, N_Chrg INT, Chrg_Type VARCHAR, N_Chrg_Seq INT, Chrg_Note VARCHAR,
    Print_State VARCHAR, Print_Ins VARCHAR);
CREATE TABLE IF NOT EXISTS ARPYAJ (Acct_ID VARCHAR, D_Posting INT, PayAdj_Type VARCHAR, N_Pay INT, N_Adj INT, N_Chrg INT,
    Pay_Seq INT, PTID INT, GTID INT, OPID INT, D_Pat_Billed INT, D_System INT, D_Last_Changed INT, Claim_ID INT,
    TPL_RBA INT, D_Received INT, AdjPayCode_UID INT, MRFE__File_Seq INT, Pay_Order INT, Chrg_Order INT,
    Case_ID VARCHAR, Batch_ID VARCHAR, PVID VARCHAR, Practice_ID VARCHAR, Dept_ID VARCHAR, Pay_From VARCHAR,
    Acct_Plan VARCHAR, Carrier_ID VARCHAR, PayAdj_Code VARCHAR, PayAdj_Statement VARCHAR, PayAdj_Desc_Over VARCHAR,
    PayAdj_Note VARCHAR, Pat_Portion_Adj VARCHAR, Bank_Number VARCHAR, Check_Number VARCHAR, Credit_Card VARCHAR,
    Credit_Card_Exp VARCHAR, Pay_Type VARCHAR, Print_Note VARCHAR, PayAdj_Amt VARCHAR, Full_Amt VARCHAR,
    Multiple_Amt VARCHAR, Plan_Amt VARCHAR, Approved_Amt VARCHAR, AR_Type VARCHAR, Claim_Level VARCHAR);
CREATE TABLE IF NOT EXISTS ARLGGR (Uid_Group INT, Group_Desc VARCHAR);
CREATE TABLE IF NOT EXISTS PPSQ (Seq_Name VARCHAR, Seq_Value INT);
CREATE TABLE IF NOT EXISTS PPCARR (Carrier_ID VARCHAR, Car_Copay_Amt VARCHAR);
CREATE TABLE IF NOT EXISTS PPPLAN (Carrier_ID VARCHAR, Plan_ID VARCHAR, Plan_Copay VARCHAR);
CREATE TABLE IF NOT EXISTS PPPROC (Proc_Code VARCHAR, Proc_Desc VARCHAR, Proc_Disc_Apply VARCHAR);
CREATE TABLE IF NOT EXISTS PPACTP (Acct_Type VARCHAR, SlideFee_UID INT);
CREATE TABLE IF NOT EXISTS ARAJCD (AdjCode_UID INT, Adj_Type VARCHAR, Adj_Code VARCHAR, Adj_Desc VARCHAR, Adj_From VARCHAR,
    Adj_Crdb VARCHAR, Adj_Track_Only VARCHAR, Adj_Pat_Portion VARCHAR, Def_Stmt_Status VARCHAR);
CREATE TABLE IF NOT EXISTS ARPYCD (PayCode_UID INT, Pay_Code VARCHAR);
CREATE TABLE IF NOT EXISTS ARFSCH (Fee_UID INT, Fee_Disc_Apply VARCHAR);
CREATE TABLE IF NOT EXISTS ARSFSC (SlideFee_UID INT, SlideFee_Default VARCHAR);
CREATE TABLE IF NOT EXISTS ARSFIR (SlideFee_UID INT, SFIR_FamilySize SMALLINT, Income_Low VARCHAR, Income_High VARCHAR,
    SlideFeeDB_UID INT);
CREATE TABLE IF NOT EXISTS ARSFDB (SlideFeeDB_UID INT, Percent_Billed SMALLINT, AdjCode_UID INT);

-- Tables of the native ledger engine's stand-in.
CREATE TABLE IF NOT EXISTS DIAGNOSIS (Dx_Code VARCHAR, Dx_Desc VARCHAR);
CREATE TABLE IF NOT EXISTS LEDGER_MESSAGE (Msg_Code VARCHAR, Msg_Desc VARCHAR);
CREATE TABLE IF NOT EXISTS LEDGER_AUDIT (Acct_ID VARCHAR, N_Chrg INT, N_Chrg_Seq INT, Acct_Type VARCHAR,
    Old_Start_PatAging INT, New_Start_PatAging INT, Audit_Note VARCHAR);
CREATE TABLE IF NOT EXISTS LEDGER_TRANSACTION (Acct_ID VARCHAR, N_Chrg INT, N_Chrg_Seq INT, Acct_Type VARCHAR,
    Old_Start_PatAging INT, New_Start_PatAging INT, Audit_Note VARCHAR);
CREATE TABLE IF NOT EXISTS RECORD_LOCK (Lock_Object INT, Acct_ID VARCHAR, GTID INT, PTID INT, Lock_Mode INT);
