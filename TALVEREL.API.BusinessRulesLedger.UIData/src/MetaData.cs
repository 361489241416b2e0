/*
 * A typed DataSet holding one table, dbTables, whose rows map a table name to the validator class
 * DataRowset creates, along with description, validator and trigger columns. The constructor
 * builds dbTables through InitClass and watches the Tables and Relations collections, so that
 * removing dbTables rebuilds it. Row change and delete notifications from dbTables are forwarded,
 * after the base handling, as the data set's own events. DataRowset fills these objects from
 * embedded XML through ReadXml.
 */
namespace TALVEREL.API.BusinessRulesLedger.UIData
{
	using System;
	using System.Data;

	/// <summary>
	///		Represents a strongly typed in-memory cache of data.
	/// </summary>
	[Serializable()]
	public class MetaData : DataSet 
	{
		public delegate void MetaDataRowChangeEventHandler(object sender, MetaDataRowChangeEvent e);

		public event MetaDataRowChangeEventHandler dbTablesRowChanged;
		public event MetaDataRowChangeEventHandler dbTablesRowChanging;
		public event MetaDataRowChangeEventHandler dbTablesRowDeleted;
		public event MetaDataRowChangeEventHandler dbTablesRowDeleting;

		/// <summary>
		///		Represents the strongly named DataTable class.
		/// </summary>
		[Serializable()]
		public class dbTablesDataTable : DataTable, System.Collections.IEnumerable 
		{
			private DataColumn columnName;
			private DataColumn columnDescription;
			private DataColumn columnValidator;
			private DataColumn columnTrigger;
			private DataColumn columnClass;

            private MetaData myParentDataSet;
			internal dbTablesDataTable() : 
					base("dbTables") 
            {
				this.InitClass();
			}

			/// <summary>
			/// Case sensitivity, locale and namespace are copied only when they differ from the
			/// source table's data set, so inherited settings are not pinned. The source table must
			/// belong to a DataSet, because that DataSet's settings are read. Prefix and
			/// MinimumCapacity are always copied.
			/// </summary>
			internal dbTablesDataTable(DataTable table) : 
					base(table.TableName) 
			{
				if ((table.CaseSensitive != table.DataSet.CaseSensitive)) 
				{
					this.CaseSensitive = table.CaseSensitive;
				}
				if ((table.Locale.ToString() != table.DataSet.Locale.ToString())) 
				{
					this.Locale = table.Locale;
				}
				if ((table.Namespace != table.DataSet.Namespace)) 
				{
					this.Namespace = table.Namespace;
				}
				this.Prefix = table.Prefix;
				this.MinimumCapacity = table.MinimumCapacity;
			}

			internal DataColumn NameColumn 
			{
				get 
				{
					return this.columnName;
				}
			}

			internal DataColumn DescriptionColumn 
			{
				get 
				{
					return this.columnDescription;
				}
			}

			internal DataColumn ValidatorColumn 
            {
				get 
                {
					return this.columnValidator;
				}
			}

			internal DataColumn TriggerColumn 
            {
				get 
                {
					return this.columnTrigger;
				}
			}

			internal DataColumn ClassColumn 
            {
				get 
                {
					return this.columnClass;
				}
			}

            internal MetaData metaDataDataSet
            {
                set
                {
                    this.myParentDataSet = value;
                }
            }
			[System.Diagnostics.DebuggerNonUserCode()]
			public dbTablesRow this[int index] 
            {
				get 
                {
					return ((dbTablesRow)(this.Rows[index]));
				}
			}

			/// <summary>
			/// Enumerates the underlying row collection, so a foreach over the table yields its
			/// rows.
			/// </summary>
			public System.Collections.IEnumerator GetEnumerator() 
            {
				return this.Rows.GetEnumerator();
			}

			internal void InitClass() 
            {
				// Validator and Trigger are int columns. The plural Validators and Triggers are
				// string columns and have no typed accessors.
				this.columnName = new DataColumn("Name", typeof(string), "");
				base.Columns.Add(this.columnName);
				this.columnDescription = new DataColumn("Description", typeof(string), "");
				base.Columns.Add(this.columnDescription);
				this.columnValidator = new DataColumn("Validator", typeof(int), "");
				base.Columns.Add(this.columnValidator);
				this.columnTrigger = new DataColumn("Trigger", typeof(int), "");
				base.Columns.Add(this.columnTrigger);
				this.columnClass = new DataColumn("Class", typeof(string), "");
				base.Columns.Add(this.columnClass);
				// Comma-separated method names of the table's validator class, run on Save.
				base.Columns.Add(new DataColumn("Validators", typeof(string), ""));
				base.Columns.Add(new DataColumn("Triggers", typeof(string), ""));
				// A unique Name lets DataRowset's Select on Name match at most one row. Adding a
				// duplicate Name raises a ConstraintException.
				this.columnName.Unique = true;
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public dbTablesRow NewdbTablesRow() 
            {
				return ((dbTablesRow)(this.NewRow()));
			}

            /// <summary>
            /// Appends every source column (name, type, expression), then copies each row's values
            /// by index, so source column k lands in this table's column k. Finally the table takes
            /// the source's name.
            /// </summary>
            public void CloneTables(DataTable ClonedTable)
            {
                foreach (DataColumn dc in ClonedTable.Columns)
                {
                    this.Columns.Add(dc.ColumnName, dc.DataType, dc.Expression);
                }
                foreach (DataRow dr in ClonedTable.Rows)
                {
                    DataRow newDr = this.NewRow();
                    int iCount = 0;

                    while (iCount < ClonedTable.Columns.Count)
                    {
                        newDr[iCount] = dr[iCount];
                        iCount++;
                    }

                    this.Rows.Add(newDr);
                }
                this.TableName = ClonedTable.TableName;
            }

            /// <summary>
            /// This override and the three below run the base handling first, then raise the
            /// matching MetaData event with this table as sender. The cast of DataSet requires the
            /// table to belong to a MetaData.
            /// </summary>
            protected override void OnRowChanged(DataRowChangeEventArgs e)
            {
                MetaData metaDataData = ((MetaData)(this.DataSet));
                base.OnRowChanged(e);
                if ((metaDataData.dbTablesRowChanged != null))
                {
                    metaDataData.dbTablesRowChanged(this, new MetaDataRowChangeEvent(((dbTablesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowChanging(DataRowChangeEventArgs e)
            {
                MetaData metaDataData = ((MetaData)(this.DataSet));
                base.OnRowChanging(e);
                if ((metaDataData.dbTablesRowChanging != null))
                {
                    metaDataData.dbTablesRowChanging(this, new MetaDataRowChangeEvent(((dbTablesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleted(DataRowChangeEventArgs e)
            {
                MetaData metaDataData = ((MetaData)(this.DataSet));
                base.OnRowDeleted(e);
                if ((metaDataData.dbTablesRowDeleted != null))
                {
                    metaDataData.dbTablesRowDeleted(this, new MetaDataRowChangeEvent(((dbTablesRow)(e.Row)), e.Action));
                }
            }

            protected override void OnRowDeleting(DataRowChangeEventArgs e)
            {
                MetaData metaDataData = ((MetaData)(this.DataSet));
                base.OnRowDeleting(e);
                if ((metaDataData.dbTablesRowDeleting != null))
                {
                    metaDataData.dbTablesRowDeleting(this, new MetaDataRowChangeEvent(((dbTablesRow)(e.Row)), e.Action));
                }
            }
        }

		/// <summary>
		///		Represents strongly named DataRow class.
		/// </summary>
		[System.Diagnostics.DebuggerNonUserCode()]
		[Serializable()]
		public class dbTablesRow : DataRow 
		{
			private dbTablesDataTable table;
			/// <summary>
			/// The owning table is cached so that each typed property can read through its stored
			/// column objects.
			/// </summary>
			internal dbTablesRow(DataRowBuilder rb) : 
					base(rb) 
			{
				this.table = ((dbTablesDataTable)(this.Table));
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public string Name 
			{
				get 
				{
					// The cast means a DBNull field throws InvalidCastException, here and in the
					// other getters.
					return ((string)(this[this.table.NameColumn]));
				}
				set 
				{
					this[this.table.NameColumn] = value;
				}
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public string Description 
			{
				get 
				{
					return ((string)(this[this.table.DescriptionColumn]));
				}
				set 
				{
					this[this.table.DescriptionColumn] = value;
				}
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public int Validator 
			{
				get 
				{
					return ((int)(this[this.table.ValidatorColumn]));
				}
				set 
				{
					this[this.table.ValidatorColumn] = value;
				}
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public int Trigger 
			{
				get 
				{
					return ((int)(this[this.table.TriggerColumn]));
				}
				set 
				{
					this[this.table.TriggerColumn] = value;
				}
			}

			[System.Diagnostics.DebuggerNonUserCode()]
			public string Class 
			{
				get 
				{
					return ((string)(this[this.table.ClassColumn]));
				}
				set 
				{
					this[this.table.ClassColumn] = value;
				}
			}
		}

		/// <summary>
		///		Represents the arguments of a dbTables row change event.
		/// </summary>
		public class MetaDataRowChangeEvent : EventArgs 
		{
			private dbTablesRow eventRow;
			private DataRowAction eventAction;
			public MetaDataRowChangeEvent(dbTablesRow row, DataRowAction action) 
			{
				this.eventRow = row;
				this.eventAction = action;
			}

			public dbTablesRow Row 
			{
				get 
				{
					return this.eventRow;
				}
			}
			public DataRowAction Action 
			{
				get 
				{
					return this.eventAction;
				}
			}
		}
		public MetaData() 
		{
            this.InitClass();

            // One handler serves both collections, and it acts only on removals.
            System.ComponentModel.CollectionChangeEventHandler schemaChangedHandler1 = new System.ComponentModel.CollectionChangeEventHandler(this.SchemaChanged);
            base.Tables.CollectionChanged += schemaChangedHandler1;
            base.Relations.CollectionChanged += schemaChangedHandler1;
        }
		public dbTablesDataTable dbTables 
        {
			get 
			{
				// The as cast yields null when dbTables is missing or is a plain DataTable.
				return this.Tables["dbTables"] as dbTablesDataTable;
			}
		}

		/// <summary>
		/// Rebuilds the dbTables table when a removal has taken it away, so the data set always
		/// has one.
		/// </summary>
		private void SchemaChanged(object sender, System.ComponentModel.CollectionChangeEventArgs e) 
        {
			// Adding tables, or removing any other table, leaves the schema alone.
			if ((e.Action == System.ComponentModel.CollectionChangeAction.Remove) && this.Tables["dbTables"] == null) 
			{                
                this.InitClass();
			}
		}

		internal void InitClass() 
        {
            // A fresh schema table is built on each call. When dbTables is absent, a clone of it
            // is added and linked back to this data set.
            dbTablesDataTable tSchema = new dbTablesDataTable();
            dbTablesDataTable tdbTables;
            tdbTables = (dbTablesDataTable)this.Tables["dbTables"];
            if (tdbTables == null) 
            {
                this.Tables.Add(tdbTables = (dbTablesDataTable)tSchema.Clone());
                tdbTables.metaDataDataSet=this;
            }
            else 
            {
                tdbTables.CloneTables(tSchema);
                this.Tables.Add(tdbTables);
            }

            this.DataSetName = "MetaData";
		}
	}
}
