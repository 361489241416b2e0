/*
 * Wraps a COM data passage object, created from a ProgID built from the primary table name, in a
 * DataSet whose primary table carries the data set's own name. The constructor gets that table's
 * schema from an empty recordset. PrepareTableMetaData then pairs each table with a validator
 * class named in the embedded edit-mode metadata. The read methods merge returned recordsets into
 * the primary table, and a row cursor in m_iCurrentRow drives the indexer and the Move methods.
 * Column edits go through the table's validator class on every change. Save validates a table,
 * writes its deletes, inserts and updates through a fresh data passage object, and then accepts
 * the changes.
 */
using System;
using System.IO;
using System.Collections;
using System.Data;
using System.Reflection;
using System.Data.OleDb;
using System.Threading;

using ADODB;
using DATAPASSAGELib;
using TALVERELData;

using PPError = TALVEREL.API.Exception.PPError;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace	TALVEREL.API.BusinessRulesLedger.UIData
{
	public class DataRowset : DataSet, IDisposable 
	{
		private IApplication m_objApp = null;
		/// <summary>
		/// The data passage COM object. It is held as Object, so every call on it goes through
		/// reflection on m_dpType. The constructor or the read methods create it, and Dispose
		/// releases it in full.
		/// </summary>
		private Object m_objDp = null;
        private Type m_dpType;
		/// <summary>
		/// View refuses edits and saves, and Suppress turns the column checks off (RestoreValue
		/// relies on this). Other modes also load mode-specific metadata. Until Mode is set, the
		/// field holds the enum's default value.
		/// </summary>
		private DataRowsetModes m_mode;
		/// <summary>
		/// Both metadata sets are passed to every validator call. The edit set also maps table
		/// names to validator class names in PrepareTableMetaData, while the mode set is reloaded
		/// each time Mode is set to a mode other than View or Suppress.
		/// </summary>
		private MetaData m_objEditMetaData = new MetaData();
        private MetaData m_objModeMetaData = new MetaData();

        /// <summary>
        /// Three parallel lists indexed by table position: entry i holds table i's validator
        /// instance, its Type, and whether it has a validator at all. A table's MetaDataIndex
        /// extended property is that i, or -1 when its entries are null and false.
        /// </summary>
        private ArrayList m_Validator = new ArrayList();
        private ArrayList m_ValidatorType = new ArrayList();
        private ArrayList m_bValidate = new ArrayList();

        // Current position indictors
        protected Int32 m_iCurrentRow;

        // The value the changing column held, kept by ColumnChanging for ColumnChanged to put back.
        private object m_previousValue;

        /// <summary>
        /// Each instance has its own mutex, held around every data passage call in the read and
        /// save methods, so calls from different threads on one DataRowset run one at a time. Each
        /// WaitOne is paired with a ReleaseMutex in a finally, so a call that throws still releases
        /// it.
        /// </summary>
        private Mutex m_mut = new Mutex();

        // Events
        private ValidateDelegate m_Validate;
        private ValidationErrorDelegate m_ValidationError;
        private NotificationDelegate m_Notification;
        private DataRowsetErrorDelegate m_DataRowsetError;

        // Constructors
		public DataRowset()
		{
		}

		/// <summary>
		/// Chains to the two-argument constructor without the preemptive release setting.
		/// </summary>
		public DataRowset(string PrimaryTableName)
            : this(PrimaryTableName, false)
        {
        }
        /// <summary>
        /// Any failure here is written to the console and thrown on to the caller.
        /// </summary>
        public DataRowset(string PrimaryTableName, bool bSetPreemptiveReleaseStrongRef) 
		{
            Recordset		objRS = null;
            OleDbDataAdapter objDA = new OleDbDataAdapter();
            object[]        Parms;
			// The primary table name is used three ways: as the data set name, as the filled
			// table's name and as the ProgID suffix. For example, "Orders" gives the ProgID
			// Datapassage.Orders and a table named Orders.
			string          ObjectName = "Datapassage." + PrimaryTableName;
				
			try
			{
				// Set the name of the data set
				this.DataSetName = PrimaryTableName;

				// Create an instance of the data passage
				m_dpType = Common.GetTypeFromProgID(ObjectName);

				// Instantiate the data passage
				if (m_objDp == null) 
				{
                    m_objDp = Activator.CreateInstance(m_dpType);

                    // The release-state call is made only when asked for, right after the object
                    // is created.
                    if (bSetPreemptiveReleaseStrongRef) 
                    {
                        Parms = new object[] { dpPreemptiveReleaseEnum.dpPreemptiveReleaseBeforeStrongReference };
                        m_dpType.InvokeMember("SetPreemptiveReleaseState",BindingFlags.InvokeMethod,null,m_objDp,Parms);
                    }
                }

                // Bind to the empty recordset
                Parms = new object[] { true };
                objRS = (Recordset)m_dpType.InvokeMember("CreateEmptyRecordSet",BindingFlags.InvokeMethod,null,m_objDp,Parms);

				// Add the table to the dataset
				objDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;
                // The recordset has no rows, so AddWithKey here only creates the primary table
                // with its columns and primary key. Later Fill calls match incoming rows against
                // that key.
                objDA.Fill(this, objRS, PrimaryTableName);

                // Set the current position indicator for the table
                m_iCurrentRow = -1;

                // Prepare the meta data for the table
                PrepareTableMetaData();
            }
			catch (System.Exception e)
			{
				System.Console.Write(e.ToString());
				throw;
			}
			finally
			{
				objRS = null;
				objDA = null;
			}
        }

        /// <summary>
        /// Rebuilds the validator lists and MetaDataIndex markers for every table, not just a new
        /// one, so it must rerun whenever the table set changes. Validator instances that already
        /// existed are replaced.
        /// </summary>
        protected void PrepareTableMetaData()
        {

            // Load all edit mode meta data
            m_objEditMetaData = new MetaData();
            LoadMetaDataFromRes("TALVEREL.API.BusinessRulesLedger.UIData.MetaDataXml.EditModeMetaData.xml", m_objEditMetaData);

            // Clear all validator referneces
            m_Validator.Clear();
            m_ValidatorType.Clear();
            m_bValidate.Clear();

            // Creating list of validator objects avoids runtime reflection lookup
            for (int i = 0; i < this.Tables.Count; i++) 
            {
	            DataRow [] foundRows;
                // Calculate class name
                foundRows = m_objEditMetaData.dbTables.Select("Name = '" + this.Tables[i].TableName + "'");
                // Tables are matched by exact name in dbTables, and since Name is unique at most
                // one row matches. Its Class value names a type in this namespace: Class
                // "OrderRules" loads TALVEREL.API.BusinessRulesLedger.UIData.OrderRules from this
                // assembly.
                if (foundRows.Length > 0) {
                    String sValidatorClass = "TALVEREL.API.BusinessRulesLedger.UIData." + foundRows[0]["Class"].ToString();
                    // Create instance for Validator object
                    m_ValidatorType.Add(LoadTypeByName(sValidatorClass));
                    // The Add just above makes the new Type entry index i, because every earlier
                    // pass appended exactly one entry to each list.
                    Type newValidatorType = (Type)m_ValidatorType[i];
                    // CreateInstance with a null member name runs the type's parameterless
                    // constructor, public or not. One validator object per table is kept for all
                    // later calls.
                    m_Validator.Add(newValidatorType.InvokeMember(null, System.Reflection.BindingFlags.DeclaredOnly 
                                                                      	| System.Reflection.BindingFlags.Instance 
                                                                      	| System.Reflection.BindingFlags.Public 
                                                                      	| System.Reflection.BindingFlags.NonPublic 
                                                                      	| System.Reflection.BindingFlags.CreateInstance, 
                                                                                                                        null, null, null));

                    // MetaDataIndex ties a table back to its list position, and Save,
                    // GetMetaDataSummary and the ColumnChanged handler read it. ContainsKey lets a
                    // rerun overwrite the old value, since Add on an existing key would throw.
                    if (this.Tables[i].ExtendedProperties.ContainsKey("MetaDataIndex"))
                        this.Tables[i].ExtendedProperties["MetaDataIndex"] = i;
                    else
                        this.Tables[i].ExtendedProperties.Add("MetaDataIndex", i);
                    m_bValidate.Add(true);
                }
                else {
                    // Class not needed - there are no validators/triggers for this table
                    m_bValidate.Add(false);
                    // Null placeholders keep the three lists aligned with table positions.
                    m_ValidatorType.Add(null);
                    m_Validator.Add(null);
                    if (this.Tables[i].ExtendedProperties.ContainsKey("MetaDataIndex")) 
                        this.Tables[i].ExtendedProperties["MetaDataIndex"] = -1;
                    else
                        this.Tables[i].ExtendedProperties.Add("MetaDataIndex", -1);
                }

                // Removing before adding keeps one subscription per table when this method runs
                // again, as it does from AddTable. Removing a handler that was never added does
                // nothing.
                this.Tables[i].ColumnChanging -= new DataColumnChangeEventHandler(DataRowset_ColumnChanging);
                this.Tables[i].ColumnChanging += new DataColumnChangeEventHandler(DataRowset_ColumnChanging);
                this.Tables[i].ColumnChanged -= new DataColumnChangeEventHandler(DataRowset_ColumnChanged);
                this.Tables[i].ColumnChanged += new DataColumnChangeEventHandler(DataRowset_ColumnChanged);

            }
        }
        /// <summary>
        /// The Synchronized accessors lock the instance while a handler is added or removed.
        /// Raisers read the field and check it for null, so an event with no listeners is skipped.
        /// </summary>
        public event ValidateDelegate Validate
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_Validate += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_Validate -= value; }
        }
        public event ValidationErrorDelegate ValidationError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_ValidationError += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_ValidationError -= value; }
        }
        public event NotificationDelegate Notification
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_Notification += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_Notification -= value; }
        }
        public event DataRowsetErrorDelegate DataRowsetError
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { m_DataRowsetError += value; }

            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { m_DataRowsetError -= value; }
        }

        /// <summary>
        /// The resource name must be the full manifest name inside this assembly. The using block
        /// disposes the stream once ReadXml has read it.
        /// </summary>
        private void LoadMetaDataFromRes(string XmlResName, MetaData objMetaData)
        {
	        System.Reflection.Assembly Ass = System.Reflection.Assembly.GetExecutingAssembly();
	        using (Stream metaDataStream = Ass.GetManifestResourceStream(XmlResName))
                objMetaData.ReadXml(metaDataStream);
        }
        /// <summary>
        /// Searches only the executing assembly, and returns null when no type has that full name.
        /// </summary>
        private System.Type LoadTypeByName(String TypeName)
        {
	        System.Reflection.Assembly Ass = System.Reflection.Assembly.GetExecutingAssembly();
	        Type newType = Ass.GetType(TypeName);

            return newType;
        }

        // Navigation
        public object this[String Index]
        {
            // Reads a column by name from the cursor row of the primary table. Valid rows run from
            // 0 to Count-1, so both BOF (-1) and EOF (Count) throw PPError.
            get
            {
                // Check to ensure that position is valid
                if (m_iCurrentRow != -1 && m_iCurrentRow < this.Tables[this.DataSetName].Rows.Count) 
                {
                    DataRow coreRow = this.Tables[this.DataSetName].Rows[m_iCurrentRow];
                    return coreRow[Index];
                }
                else 
                {
                    // Throw a BOF or EOF error
                    throw (new PPError("Current position is either BOF or EOF.", 0, "TALVEREL.API.BusinessRulesLedger.UIData.DataRowset", "Indexer", ""));
                }
            }
            // Writing through the indexer fires the table's ColumnChanging and ColumnChanged
            // handlers, so the value may be validated and put back.
            set
            {
                // Check to ensure that position is valid
                if (m_iCurrentRow != -1 && m_iCurrentRow < this.Tables[this.DataSetName].Rows.Count) 
                {
                    DataRow coreRow = this.Tables[this.DataSetName].Rows[m_iCurrentRow];
                    coreRow[Index] = value;
                }
                else 
                {
                    // Throw a BOF or EOF error
                    throw (new PPError("Current position is either BOF or EOF.", 0, "TALVEREL.API.BusinessRulesLedger.UIData.DataRowset", "Indexer", ""));
                }
            }
        }

        /// <summary>
        /// The cursor may step onto Count, which is EOF. With 3 rows it moves from 2 to 3, and a
        /// further call at 3 throws.
        /// </summary>
        public void MoveNext()
        {
            if (m_iCurrentRow < this.Tables[this.DataSetName].Rows.Count)
                m_iCurrentRow++;
            else
                throw (new PPError("Cannot set current position past EOF.", 0, "TALVEREL.API.BusinessRulesLedger.UIData.DataRowset", "MoveNext", ""));
        }

        /// <summary>
        /// Stepping back from row 0 lands on -1 (BOF), and a further call throws.
        /// </summary>
        public void MovePrevious()
        {
            if (m_iCurrentRow > -1)
                m_iCurrentRow--;
            else
                throw (new PPError("Cannot set current position before BOF.", 0, "TALVEREL.API.BusinessRulesLedger.UIData.DataRowset", "MovePrevious", ""));
        }
        /// <summary>
        /// With an empty primary table the cursor stays at BOF: BOF is true, and EOF is false
        /// because -1 is not 0.
        /// </summary>
        public void MoveFirst() 
        {
            if (this.Tables[this.DataSetName].Rows.Count > 0)
                m_iCurrentRow = 0;
            else
                m_iCurrentRow = -1;
        }
        
        // New
        public System.Data.DataRow AddRow()
        {
            // The new row gets column defaults and the Added state, so the next Save sends it
            // through PutRecords. The cursor does not move to it.
            System.Data.DataRow newRow = this.Tables[this.DataSetName].NewRow();
            this.Tables[this.DataSetName].Rows.Add(newRow);
            return (newRow);
        }
        /// <summary>
        /// Rerunning PrepareTableMetaData wires the new table's column handlers and looks up its
        /// validator class.
        /// </summary>
        public void AddTable(System.Data.DataTable NewTable)
        {
            this.Tables.Add(NewTable);

            // Prepare the meta data for the new table
            PrepareTableMetaData();
        }
        /// <summary>
        /// Fills a new standalone table, not one in this data set, from the data passage's no-key
        /// search record. The table takes the recordset's schema and primary key.
        /// </summary>
        public System.Data.DataTable GetWildCardRow()
        {
            System.Data.OleDb.OleDbDataAdapter objDA = new System.Data.OleDb.OleDbDataAdapter();
            System.Data.DataTable WildCardTable = new System.Data.DataTable();
            Recordset resultSet = null;

            // Instantiate the data passage
            if (m_objDp == null) {
                // m_dpType is set only by the named constructor, so this creation needs one of
                // those constructors to have run.
                m_objDp = Activator.CreateInstance(m_dpType);
            }
            
            // Read a no key record from the DPO
            resultSet = (Recordset)m_dpType.InvokeMember("GetRecordForNoKeySearch",BindingFlags.InvokeMethod,null,m_objDp,null);

            // Set the missing schema action to add with key to get the primary key constraint on the target table
            // Target table becomes a duplicate of the primary table
            objDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;

            // Target SearchByTable was created directly from the same primary table so there is no need to check mappings
            objDA.Fill(WildCardTable, resultSet);

            return WildCardTable;
        }
        /// <summary>
        /// posStatus is passed inside Parms; the status the COM call writes there is copied back
        /// to the caller's variable.
        /// </summary>
        public bool GetRecord(int KeyNumber, ref int posStatus, System.Data.DataTable SearchByRow)
        {
            System.Data.OleDb.OleDbDataAdapter objDA = new System.Data.OleDb.OleDbDataAdapter();
            Recordset resultSet = null;
            object[] Parms;
            bool bGotRow = false;

            Recordset SearchByResultSet = null;
            // The search row is exported as an ADO recordset of current values, named after the
            // primary table.
            SearchByResultSet = ExportAdoRecordset.Create(SearchByRow, DataRowVersion.Current, this.DataSetName);

            Parms = new object[] {KeyNumber, posStatus, SearchByResultSet};
            
            // Instantiate the data passage
            if (m_objDp == null) {
                m_objDp = Activator.CreateInstance(m_dpType);
            }
            
            // Read a row from the DPO
            m_mut.WaitOne();
            try
            {
                resultSet = (Recordset)m_dpType.InvokeMember("GetRecord",BindingFlags.InvokeMethod,null,m_objDp,Parms);
                posStatus = (int)Parms[1];
            }
            finally { m_mut.ReleaseMutex(); }
            // A result is merged only when it holds exactly one record. Any other count leaves the
            // data set unchanged and returns false.
            if (resultSet.RecordCount == 1) 
            {
                bGotRow = true;

                // Set the missing schema action to add with key to get the primary key constraint on the target table
                // Target table becomes a duplicate of the primary table
                objDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                // Target table will replace the result set passed back from the data passage
                objDA.Fill(this, resultSet, this.DataSetName);
            }

            return bGotRow;
        }
        public bool GetPrevRecord(int KeyNumber)
        {
            System.Data.OleDb.OleDbDataAdapter objDA = new System.Data.OleDb.OleDbDataAdapter();
            Recordset resultSet = null;
            bool bGotRow = false;
            object[] Parms;

            // Unlike GetRecord, this does not create a data passage object. With none yet, as
            // after the parameterless constructor, it returns false without making any call.
            if (m_objDp == null) return false;

            Parms = new object[]{KeyNumber};
            m_mut.WaitOne();

            // Read a row from the DPO
            try { resultSet = (Recordset)m_dpType.InvokeMember("GetPrevRecord",BindingFlags.InvokeMethod,null,m_objDp,Parms); }
            finally { m_mut.ReleaseMutex(); }
            if (resultSet.RecordCount == 1) 
            {
                bGotRow = true;

                // Set the missing schema action to add with key to get the primary key constraint on the target table
                // Target table becomes a duplicate of the primary table
                objDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                // Target table will replace the result set passed back from the data passage
                objDA.Fill(this, resultSet, this.DataSetName);
            }

            return bGotRow;
        }
        /// <summary>
        /// Mirrors GetPrevRecord, but asks the data passage for the next record.
        /// </summary>
        public bool GetNextRecord(int KeyNumber)
        {
            System.Data.OleDb.OleDbDataAdapter objDA = new System.Data.OleDb.OleDbDataAdapter();
            Recordset resultSet = null;
            bool bGotRow = false;
            object[] Parms;

            if (m_objDp == null) return false;

            Parms = new object[]{KeyNumber};
            m_mut.WaitOne();

            // Read a row from the DPO
            try { resultSet = (Recordset)m_dpType.InvokeMember("GetNextRecord",BindingFlags.InvokeMethod,null,m_objDp,Parms); }
            finally { m_mut.ReleaseMutex(); }

            if (resultSet.RecordCount == 1) 
            {
                bGotRow = true;

                // Set the missing schema action to add with key to get the primary key constraint on the target table
                // Target table becomes a duplicate of the primary table
                objDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                // Target table will replace the result set passed back from the data passage
                objDA.Fill(this, resultSet, this.DataSetName);
            }

            return bGotRow;
        }
        /// <summary>
        /// The data passage method is chosen by key number: KeyNumber 2 calls GetRecordsByKey2. Any
        /// failure is written to the console and rethrown.
        /// </summary>
        public bool GetRecordsByKey(Int32 KeyNumber, Object[] KeyValues, Int32 MaxRecords, ReadDirection ReadDirection)
        {
            Recordset ADOResultSet = null;
            Recordset EmptyResultSet = null;
            System.Data.OleDb.OleDbDataAdapter objDA = new System.Data.OleDb.OleDbDataAdapter();
            object[] Parms;
            string MethodName;
            int MethodCallParmNumber;
            int parmsCount = 0;
            bool bSuccess = false;
                
            MethodName = "GetRecordsByKey" + KeyNumber.ToString();
            try
            {
                // Instantiate the data passage
                if (m_objDp == null)
                    m_objDp = Activator.CreateInstance(m_dpType);

                Parms = new object[] { true };
                EmptyResultSet = (Recordset)m_dpType.InvokeMember("CreateEmptyRecordSet", BindingFlags.InvokeMethod, null, m_objDp, Parms);

                // The key values come first, followed by MaxRecords, the direction as an int and
                // an empty recordset. Two key values therefore give a five-slot array: [k0, k1,
                // MaxRecords, direction, empty].
                MethodCallParmNumber = KeyValues.Length + 3;
                Parms = new object[MethodCallParmNumber];
                foreach (Object thisKeyValue in KeyValues)
                {
                    Parms[parmsCount] = thisKeyValue;
                    parmsCount++;
                }
                Parms[MethodCallParmNumber - 3] = MaxRecords;
                Parms[MethodCallParmNumber - 2] = (Int32)ReadDirection;
                Parms[MethodCallParmNumber - 1] = EmptyResultSet;

                // Read the records from the DPO
                m_mut.WaitOne();
                try { ADOResultSet = (Recordset)m_dpType.InvokeMember(MethodName, BindingFlags.InvokeMethod, null, m_objDp, Parms); }
                finally { m_mut.ReleaseMutex(); }


                // A non-null result is merged even when it holds no rows. True therefore means a
                // recordset came back, not that records were found.
                if (ADOResultSet != null) {
                    // Set the missing schema action to add with key to ensure primary keys exist in target table
                    objDA.MissingSchemaAction = MissingSchemaAction.AddWithKey;

                    objDA.Fill(this, ADOResultSet, this.DataSetName);
                    bSuccess = true;
                }
                else
                    bSuccess = false;
            }
            catch (System.Exception e) 
            {
                // Errors are written to the console and thrown on to the caller.
                System.Console.Write(e.ToString());
                throw;
            }
            finally
            {
                // The empty recordset made for this call is closed only if it is still open.
                if (EmptyResultSet != null && EmptyResultSet.State == (Int32)(ObjectStateEnum.adStateOpen))
                    EmptyResultSet.Close();

                // Clean up
                ADOResultSet = null;
                EmptyResultSet = null;
                objDA = null;
            }
            return bSuccess;
        }

        // Database Methods
        public bool Save(string TableName)
        {
            return (Save(TableName, false));
        }
        /// <summary>
        /// Writes happen only if Result is still true after all the checks; false means a check
        /// refused and nothing was sent. In view mode the refusal goes only to ValidationError, and
        /// the method returns true without validating or writing.
        /// </summary>
        public bool Save(string TableName, bool bPreemptiveReleaseForStrongRef)
        {
            bool Result = true;
            bool bValidated;
            int MetaDataIndex;
            int i;
            int RecsAffected = 0;
            string[] sValidatorName;
            string[] sTriggerName;
            string sSeperator = ",";
            char[] cSeperator = sSeperator.ToCharArray();
            object[] Parms;
            MetaDataTableSummary ValMetaDataRow = new MetaDataTableSummary();
            ValidationErrors ValErrors = new ValidationErrors();

			if (m_mode == DataRowsetModes.View) 
			{
				if (m_ValidationError != null)
					m_ValidationError(this, new ValidationErrors (this.DataSetName + " DataRowset is in view-only mode.", "", ValidationResults.Failure));
			}
			else
			{
                // A table with no validator class (index -1) skips every check and goes straight
                // to writing.
                MetaDataIndex = (Int32)(this.Tables[TableName].ExtendedProperties["MetaDataIndex"]);
                if (MetaDataIndex != -1)
                {

                    #region Do Table Validation
                    // ValidateRows receives ValMetaDataRow and ValErrors in Parms. The Validators
                    // and Triggers lists read below are taken from ValMetaDataRow after this call.
                    Parms = new object[] { this, TableName, m_objEditMetaData, m_objModeMetaData, ValMetaDataRow, ValErrors };
                    Type oV = (Type)m_ValidatorType[MetaDataIndex];
                    bValidated = (System.Boolean)(oV.InvokeMember("ValidateRows",
                                                BindingFlags.InvokeMethod,
                                                null,
                                                m_Validator[MetaDataIndex],
                                                Parms));
                    if (!bValidated)
                    {
                        if (m_ValidationError != null)
                            m_ValidationError(this, ValErrors);

                        // A refusal that is not a Failure is only reported: its errors are cleared
                        // and saving goes on.
                        if (ValErrors.Result == ValidationResults.Failure)
                            Result = false;
                        else
                            ValErrors.Clear();
                    }
                    #endregion
                    #region Do Table Validators
                    // Named validators run only if ValidateRows did not fail. Each comma-separated
                    // name is a method on the same validator instance taking (DataRowset,
                    // ValidationErrors), so "CheckTotals,CheckDates" makes two calls. A refusal
                    // sets Result to false, but the loop still runs the remaining names, all
                    // sharing one ValErrors.
                    if (ValMetaDataRow.Validators.Length != 0)
                    {
                        if (Result == true)
                        {
                            sValidatorName = ValMetaDataRow.Validators.Split(cSeperator);
                            for (i = 0; i < sValidatorName.Length; i++)
                            {
                                Parms = new object[] { this, ValErrors };
                                Type oVal = (Type)m_ValidatorType[MetaDataIndex];
                                bValidated = (System.Boolean)(oVal.InvokeMember(sValidatorName[i],
                                                            BindingFlags.InvokeMethod,
                                                            null,
                                                            m_Validator[MetaDataIndex],
                                                            Parms));
                                if (!bValidated)
                                {
                                    if (m_ValidationError != null)
                                        m_ValidationError(this, ValErrors);

                                    Result = false;
                                }
                            }
                        }
                    }
                    #endregion
                    #region Do Table Triggers
                    // Triggers follow the same pattern and run only when every earlier check
                    // passed.
                    if (ValMetaDataRow.Triggers.Length != 0)
                    {
                        if (Result == true)
                        {
                            sTriggerName = ValMetaDataRow.Triggers.Split(cSeperator);
                            for (i = 0; i < sTriggerName.Length; i++)
                            {
                                Parms = new object[] { this, ValErrors };
                                Type oVal = (Type)m_ValidatorType[MetaDataIndex];
                                bValidated = (System.Boolean)(oVal.InvokeMember(sTriggerName[i],
                                                            BindingFlags.InvokeMethod,
                                                            null,
                                                            m_Validator[MetaDataIndex],
                                                            Parms));
                                if (!bValidated)
                                {
                                    if (m_ValidationError != null)
                                        m_ValidationError(this, ValErrors);

                                    Result = false;
                                }
                            }
                        }
                    }
                    #endregion
                }

				if (Result == true)
				{
					DataTable DeleteTable;		// Table to hold deleted rows
					DataTable InsertTable;		// Table to hold new rows
					DataTable UpdateTable;		// Table to hold updated rows

					Recordset rs = null;
					object DBObject = null;
                    Type tDBObject;

                    // Create a new table of edits using .net only
                    InsertTable = this.Tables[TableName].Copy();
                    // Copy followed by Clear gives an empty table with the source's schema and
                    // key. UpdateTable is another copy of that empty table.
                    InsertTable.Clear();

                    UpdateTable = InsertTable.Copy();
                    // GetChanges returns null when no row is deleted, and the delete branch checks
                    // for that.
                    DeleteTable = this.Tables[TableName].GetChanges(DataRowState.Deleted);

                    // Only Added and Modified rows are copied, so deleted rows are never read
                    // here. Their ItemArray values enter the new tables as Added rows.
                    for (i = 0; i < this.Tables[TableName].Rows.Count; i++)
                    {
                        DataRow objRow = this.Tables[TableName].Rows[i];
                        if (objRow.RowState == DataRowState.Added)
                            InsertTable.Rows.Add(objRow.ItemArray);
                        else if (objRow.RowState == DataRowState.Modified)
                            UpdateTable.Rows.Add(objRow.ItemArray);
                    }
                    // Construct the Data Passage object
                    tDBObject = Common.GetTypeFromProgID("Datapassage." + TableName);

                    // A separate data passage object, not m_objDp, is created for the writes.
                    DBObject = Activator.CreateInstance(tDBObject);

                    if (DBObject != null)
                    {
                        if (bPreemptiveReleaseForStrongRef) {
                            Parms = new object[] { dpPreemptiveReleaseEnum.dpPreemptiveReleaseBeforeStrongReference };
                            tDBObject.InvokeMember("SetPreemptiveReleaseState",BindingFlags.InvokeMethod,null,DBObject,Parms);
                        }
                    }
                    // Writes run deletes first, then inserts, then updates, each under the mutex.
                    // A throw stops every later write.
                    try
                    {
                        // Construct the deletes array
                        if (DeleteTable != null && DeleteTable.Rows.Count > 0)
                        {
                            // Deleted rows have no current version, so their original values are
                            // exported.
                            rs = ExportAdoRecordset.Create(DeleteTable, DataRowVersion.Original, "");
                            if (rs != null)
                            {
                                Parms = new object[] { rs };
                                m_mut.WaitOne();
                                try { tDBObject.InvokeMember("DeleteRecords",BindingFlags.InvokeMethod,null,DBObject,Parms); }
                                finally { m_mut.ReleaseMutex(); }
                            }
                        }

                        // Construct the inserts array
                        if (InsertTable.Rows.Count > 0)
                        {
                            rs = ExportAdoRecordset.Create(InsertTable, DataRowVersion.Current, "");
                            if (rs != null)
                            {
                                Parms = new object[] { rs };
                                m_mut.WaitOne();
                                try { tDBObject.InvokeMember("PutRecords",BindingFlags.InvokeMethod,null,DBObject,Parms); }
                                finally { m_mut.ReleaseMutex(); }
                            }
                        }
                        //Construct update recordset
                        if (UpdateTable.Rows.Count > 0)
                        {
                            rs = ExportAdoRecordset.Create(UpdateTable, DataRowVersion.Current, "");

                            if (rs != null)
                            {
                                Parms = new object[] { 1, RecsAffected, rs };
                                m_mut.WaitOne();
                                try { tDBObject.InvokeMember("UpdateRecords",BindingFlags.InvokeMethod,null,DBObject,Parms); }
                                finally { m_mut.ReleaseMutex(); }
                            }
                        }
                        // Called only after every write returned; if one throws, the changes stay
                        // pending. The COM object is released either way.
                        this.Tables[TableName].AcceptChanges();
                    }
                    finally
                    {
                        if (System.Runtime.InteropServices.Marshal.IsComObject(DBObject))
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(DBObject);
                    }
				}
			}
            return (Result);
        }
        /// <summary>
        /// Tables without a validator class get an empty summary. Otherwise the table's validator
        /// fills the passed summary in place through GetMetaDataTableSummary.
        /// </summary>
        public MetaDataTableSummary GetMetaDataSummary(string TableName)
        {
            MetaDataTableSummary summary = new MetaDataTableSummary();
            // Get the current mode meta data record for this table            
            int MetaDataIndex = (Int32)(this.Tables[TableName].ExtendedProperties["MetaDataIndex"]);

            if (MetaDataIndex != -1)
            {
                object[] Parms;
                Parms = new object[] { TableName, m_objEditMetaData, m_objModeMetaData, summary };
                Type oV = (Type)m_ValidatorType[MetaDataIndex];
                oV.InvokeMember("GetMetaDataTableSummary",
                                                    BindingFlags.InvokeMethod,
                                                    null,
                                                    m_Validator[MetaDataIndex],
                                                    Parms);
            }
            return (summary);
        }
        /// <summary>
        /// The ColumnChanged handler also raises this, with the name CheckBackColor and a column
        /// name as data.
        /// </summary>
        public void RaiseNotification(string Name, object Data)
        {
            if (m_Notification != null)
                m_Notification(this, new NotificationArgs(Name, Data));
        }
        /// <summary>
        /// Lets callers raise Validate for a field outside the column-change path, with the same
        /// argument type ColumnChanged uses.
        /// </summary>
        public void RaiseValidate(string FieldName)
        {
            if (m_Validate != null)
                m_Validate(this, new ValidateArgs(FieldName));
        }

        // Propteries
        public int Count 
        {
            get 
            {
                return (this.Tables[this.DataSetName].Rows.Count);
            }
        }
        public bool BOF
        {
            get
            {
                return (m_iCurrentRow == -1);
            }
        }
        public bool EOF
        {
            get
            {
                return (m_iCurrentRow == this.Tables[this.DataSetName].Rows.Count);
            }
        }

        // Mode
        public DataRowsetModes Mode
        {
            get
            {
                return (m_mode);
            }
            set
            {
                // The field is set before any loading, so switching to View or Suppress keeps
                // whatever mode metadata was loaded last.
                m_mode = value;
                if ( m_mode != DataRowsetModes.View && m_mode != DataRowsetModes.Suppress) 
                {
                    string Mode = m_mode.ToString();
                    // The enum name is spliced into the resource name: a mode named M reads
                    // MetaDataXml.MModeMetaData.xml from this assembly.
                    string XmlResName = "TALVEREL.API.BusinessRulesLedger.UIData.MetaDataXml." + Mode + "ModeMetaData.xml";
                    // Always reload the meta data because it may have changed if mode has been changed.
                    m_objModeMetaData=new MetaData();
                    LoadMetaDataFromRes(XmlResName, m_objModeMetaData);
                }
            }
        }

        // Application object
        public IApplication AppObject
        {
            get
            {
                return (m_objApp);
            }
            set
            {
                m_objApp = value;
            }
        }

        // Datset events
        private void DataRowset_ColumnChanging(object sender, DataColumnChangeEventArgs e)
        {
            // One field serves every table, so this relies on each ColumnChanging being followed
            // by its own ColumnChanged before another edit starts.
            m_previousValue = e.Row[e.Column];
        }
        /// <summary>
        /// The row already holds the new value here, so a refused edit is undone by putting the
        /// previous value back, with the checks suppressed meanwhile.
        /// </summary>
        private void RestoreValue(DataColumnChangeEventArgs e, object PreviousValue)
        {
            DataRowsetModes mode = m_mode;
            // Suppress makes the ColumnChanged raised by the assignment return at once, so the
            // restore is not checked or refused again. The finally puts the caller's mode back
            // even if the assignment throws.
            m_mode = DataRowsetModes.Suppress;
            try { e.Row[e.Column] = PreviousValue; }
            finally { m_mode = mode; }
        }
        private void DataRowset_ColumnChanged(object sender, DataColumnChangeEventArgs e)
        {
            DataTable sendingTable = (DataTable) sender;
            // Copied first because RestoreValue's own assignment fires ColumnChanging again, which
            // overwrites m_previousValue.
            object previousValue = m_previousValue;
            ValidationErrors ValErrors = new ValidationErrors();

            MetaDataSummary ValMetaDataRow = new MetaDataSummary();
	        string sSeperator = ",";
	        char [] cSeperator = sSeperator.ToCharArray();
	        string [] sValidatorName;
            string [] sTriggerName;
	        object [] Parms;
            bool bValidated;
            bool bValidatedInfo = false;
            int i;
            int MetaDataIndex = -1;

            try 
            {
                // Suppress returns before any check, so no column error is cleared and no Validate
                // event fires.
                if (m_mode == DataRowsetModes.Suppress) return;

                if (m_mode == DataRowsetModes.View) 
                {
                    RestoreValue(e, previousValue);
                    if (m_ValidationError != null)
                        m_ValidationError(this, new ValidationErrors (this.DataSetName + " DataRowset is in view-only mode.", e.Column.ColumnName, ValidationResults.Failure));
                }
                else {
                    MetaDataIndex = (Int32)(sendingTable.ExtendedProperties["MetaDataIndex"]);
                    // A table without a validator class accepts the value with no checks and no
                    // events.
                    if (MetaDataIndex == -1) return;
                    
                    // Validators
                    Parms = new object[] { this, m_objEditMetaData, m_objModeMetaData, e, ValMetaDataRow, ValErrors };
                    Type oV = (Type)m_ValidatorType[MetaDataIndex];
                    bValidated = (System.Boolean)(oV.InvokeMember("ValidateColumn",
                                                BindingFlags.InvokeMethod,
                                                null,
                                                m_Validator[MetaDataIndex],
                                                Parms));
                    if (!bValidated)
                    {
                        if (m_ValidationError != null) 
                            m_ValidationError(this, ValErrors);
						
                        // On Failure the column is reverted and the handler stops. On Information
                        // the value stays, each reported column gets its message, and
                        // CheckBackColor is raised for it. Errors keys are used as column names,
                        // so each key must name a column of the row.
                        if (ValErrors.Result == ValidationResults.Failure) 
                        {
                            RestoreValue(e, previousValue);
                            return;
                        }
                        else if (ValErrors.Result == ValidationResults.Information)
                        {
                            // Continue but set message on row 
                            bValidatedInfo = true;

                            IDictionaryEnumerator dicEnum = ValErrors.Errors.GetEnumerator();
                            while (dicEnum.MoveNext())
                            {
                                e.Row.SetColumnError(dicEnum.Key.ToString(), dicEnum.Value.ToString());
                                RaiseNotification("CheckBackColor", dicEnum.Key.ToString());
                            }
                        }
                    }

	                // Value based validators
	                if (ValMetaDataRow.Validators.Length != 0) 
	                {
		                sValidatorName = ValMetaDataRow.Validators.Split(cSeperator);
		                // Value validators stop at the first Information result (the break), so
		                // later validators do not run. A Failure reverts the column and returns.
		                for (i = 0; i < sValidatorName.Length; i++) 
		                {
			                Parms = new object[] { this, e, ValErrors};
                            Type oVal = (Type)m_ValidatorType[MetaDataIndex];
			                bValidated = (System.Boolean)(oVal.InvokeMember(sValidatorName[i],
				                BindingFlags.InvokeMethod,
				                null,
				                m_Validator[MetaDataIndex],
				                Parms));
			                if (!bValidated) 
			                {
				                if (m_ValidationError != null) 
                                    m_ValidationError(this, ValErrors);
                                if (ValErrors.Result == ValidationResults.Failure) 
                                {
                                    RestoreValue(e, previousValue);
                                    return;
                                }
                                else if (ValErrors.Result == ValidationResults.Information)
                                {
                                    bValidatedInfo = true;
                                    // Continue but set message on row 
                                    IDictionaryEnumerator dicEnum = ValErrors.Errors.GetEnumerator();
                                    while (dicEnum.MoveNext())
                                    {
                                        e.Row.SetColumnError(dicEnum.Key.ToString(), dicEnum.Value.ToString());
                                        RaiseNotification("CheckBackColor", dicEnum.Key.ToString());
                                    }
                                    break;
                                }
			                }
		                }
	                }
	                // Value based triggers
	                if (ValMetaDataRow.Triggers.Length != 0) 
	                {
		                sTriggerName = ValMetaDataRow.Triggers.Split(cSeperator);
		                // Triggers are reached only when no value validator failed, because a
		                // Failure returns earlier.
		                for (i = 0; i < sTriggerName.Length; i++) 
		                {
			                Parms = new object[] { this, e, ValErrors};
                            Type oVal = (Type)m_ValidatorType[MetaDataIndex];
			                bValidated = (System.Boolean)(oVal.InvokeMember(sTriggerName[i],
				                BindingFlags.InvokeMethod,
				                null,
				                m_Validator[MetaDataIndex],
				                Parms));
			                if (!bValidated) 
			                {
				                if (m_ValidationError != null) 
                                {
                                    m_ValidationError(this, ValErrors);
                                    if (ValErrors.Result == ValidationResults.Failure) 
                                    {
                                        RestoreValue(e, previousValue);
                                        return;
                                    }
                                    else if (ValErrors.Result == ValidationResults.Information)
                                    {
                                        bValidatedInfo = true;
                                        // Continue but set message on row 
                                        IDictionaryEnumerator dicEnum = ValErrors.Errors.GetEnumerator();
                                        while (dicEnum.MoveNext())
                                        {
                                            e.Row.SetColumnError(dicEnum.Key.ToString(), dicEnum.Value.ToString());
                                            RaiseNotification("CheckBackColor", dicEnum.Key.ToString());
                                        }
                                        break;
                                    }
                                }
			                }
		                }
	                }
	                // With no Information result, the column's error text is cleared and Validate
	                // is raised for it. An Information result leaves its messages showing and
	                // raises no Validate.
	                if (bValidatedInfo == false)
	                {
		                e.Row.SetColumnError(e.Column, "");
		                if (m_Validate != null)
			                m_Validate(this, new ValidateArgs(e.Column.ColumnName));
	                }
                }
            }
	        catch (System.Exception Ex) 
	        {
		        // Errors from any step are converted and sent to DataRowsetError. This includes
		        // exceptions thrown inside invoked validator methods, which reflection wraps in
		        // TargetInvocationException. With no listener, they are dropped.
		        if (m_DataRowsetError != null) 
			        m_DataRowsetError(this, Common.ExcepToPPError(Ex));
	        }
        }
        /// <summary>
        /// Loops ReleaseComObject until the count reaches zero, dropping every wrapper reference to
        /// the data passage. As an explicit IDisposable member, this runs only through an
        /// IDisposable reference, such as a using statement. Calling Dispose on a DataRowset-typed
        /// variable binds to the inherited DataSet Dispose instead.
        /// </summary>
        void IDisposable.Dispose()
        {
            int j;
            if (m_objDp != null && System.Runtime.InteropServices.Marshal.IsComObject(m_objDp))
            {
                do
                {
                    j = System.Runtime.InteropServices.Marshal.ReleaseComObject(m_objDp);
                }
                while (j > 0);
            }
            base.Dispose();
        }
    }
}
