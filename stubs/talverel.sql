-- Schema of the stand-in database (talverel.db in the server directory); applied each time the
-- stand-in opens it. Declared types give the .NET types the code casts to: INT is Int32,
-- SMALLINT Int16, VARCHAR String.

-- Field validation rules (part 001).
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
