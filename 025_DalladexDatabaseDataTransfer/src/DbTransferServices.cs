/*
 * Copies rows from tables in one database to tables in another through ADO.NET provider factories,
 * following a table and column mapping that LoadTransferMapping can read from XML. TransferData
 * keeps the source connection open and runs two passes, each on its own destination connection:
 * first the mapped destination tables are emptied in reverse list order, then each table is copied
 * in list order, record by record, and its row counts are compared. Per-table state (names,
 * identity column, current rows and columns, connections) lives on the DataTransferInfo passed
 * between methods, and FixupTablesToTransfer must set it before any adapter or record work for
 * that table. Events at each stage report progress and errors, and their Cancel flag lets handlers
 * skip or stop work, while CancelTransfer sets a flag that is checked between tables and records.
 * The class is a single shared instance obtained through Instance and replaced by Reset.
 */
#region Imports

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text;
using System.Xml;


using SyneRa.Exceptions;

#endregion

namespace Dalladex.Database.DataTransfer
{
	#region Event Argument Classes

	/// <summary>
	/// One argument type serves every event; each raiser fills only the properties that apply, and
	/// the before-stage and cancel raisers read Cancel back after the handlers return.
	/// </summary>
	public class DbTransferServicesEventArgs : EventArgs
	{
		#region Public Properties

		public DataTransferInfo DataTransferInfo { get; set; }
		/// <summary>
		/// One-based position of the current table or record within its pass.
		/// </summary>
		public int CurrentIndex { get; set; }
		/// <summary>
		/// Holds the table count for transfer and table events, the source row count for record
		/// events, and the source table's row count for validation errors.
		/// </summary>
		public int MaxSourceIndex { get; set; }
		/// <summary>
		/// Set only by the validation error event, to the destination table's row count.
		/// </summary>
		public int MaxDestinationIndex { get; set; }
		/// <summary>
		/// Set for connection and adapter errors: true points at the source side, false at the
		/// destination.
		/// </summary>
		public bool IsSourceError { get; set; }
		/// <summary>
		/// Read back after the before-process, before-transfer, before-table, before-record and
		/// cancel events; the after-stage and error events ignore it.
		/// </summary>
		public bool Cancel { get; set; }
		/// <summary>
		/// False in table events of the delete pass, true in those of the copy pass.
		/// </summary>
		public bool IsTransferEvent { get; set; }

		#endregion
	}

	#endregion

	/// <summary>
	/// Its events report each stage and let handlers skip or stop work, and its cancel flags
	/// persist across calls on the same instance.
	/// </summary>
	public class DbTransferServices
	{
		#region Delegates

		/// <summary>
		/// All twelve delegates share one signature; the separate types only name each event.
		/// </summary>
		public delegate void BeforeTransferProcessDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void AfterTransferProcessDelegate(object sender, DbTransferServicesEventArgs e);

		public delegate void BeforeTransferDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void AfterTransferDelegate(object sender, DbTransferServicesEventArgs e);

		public delegate void BeforeCurrentTableDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void AfterCurrentTableDelegate(object sender, DbTransferServicesEventArgs e);

		public delegate void BeforeCurrentRecordDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void AfterCurrentRecordDelegate(object sender, DbTransferServicesEventArgs e);

		public delegate void ConnectionErrorDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void AdapterErrorDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void ValidationErrorDelegate(object sender, DbTransferServicesEventArgs e);
		public delegate void TransferCancelDelegate(object sender, DbTransferServicesEventArgs e);

		#endregion

		#region Events (and Events-Related Methods)

		// ReSharper disable once MemberCanBePrivate.Global
		public event BeforeTransferProcessDelegate BeforeTransferProcessEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event AfterTransferProcessDelegate AfterTransferProcessEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event BeforeTransferDelegate BeforeTransferEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event AfterTransferDelegate AfterTransferEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event BeforeCurrentTableDelegate BeforeCurrentTableEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event AfterCurrentTableDelegate AfterCurrentTableEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event BeforeCurrentRecordDelegate BeforeCurrentRecordEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event AfterCurrentRecordDelegate AfterCurrentRecordEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event ConnectionErrorDelegate ConnectionErrorEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event AdapterErrorDelegate AdapterErrorEvent;

		// ReSharper disable once MemberCanBePrivate.Global
		public event ValidationErrorDelegate ValidationErrorEvent;
		/// <summary>
		/// Raised when a pending cancel request is first seen during a pass; OnTransferCancelEvent
		/// explains how the handler's answer is used.
		/// </summary>
		public event TransferCancelDelegate TransferCancelEvent;

		#endregion

		#region Public Properties

		/// <summary>
		/// Set by CancelTransfer and checked between tables and records; it is cleared only by a
		/// veto from a TransferCancelEvent handler or by Reset, which replaces the whole instance.
		/// </summary>
		public bool IsCancelled { get; private set; }
		/// <summary>
		/// Becomes true once a handler approves a cancel, so later boundaries stop without raising
		/// the event again; with no handler attached it stays false.
		/// </summary>
		private bool CancelHasBeenProcessed { get; set; }

		#endregion

		#region Constructors/Destructors

		/// <summary>
		/// Private so that instances come only from CreateInstance.
		/// </summary>
		private DbTransferServices() { }

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns the same instance on every call until Reset is called.
		/// </summary>
		public static DbTransferServices Instance()
		{
			CreateInstance();
			return _instance;
		}

		/// <summary>
		/// Drops the current instance first, so the one returned has no event handlers and both
		/// cancel flags false; references taken earlier still point at the old instance.
		/// </summary>
		public static DbTransferServices Reset()
		{
			_instance = null;
			return Instance();
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public static void LoadTransferMapping(string transferMappingPath, DataMappingInfo dataMappingInfo)
		{
			// Fills dataMappingInfo in one forward pass: each table element starts a new source
			// and destination table pair, and each later column element adds to the most recent
			// table. The lists are positional: source table i pairs with destination table i, and
			// column i with column i, so every table and column element should carry both source
			// and destination name attributes.
			XmlTextReader reader = new XmlTextReader(transferMappingPath);
			// With no resolver, external DTDs or entities referenced by the file are not fetched.
			reader.XmlResolver = null;

			DataTableMappingInfo sourceTableMappingInfo = null;
			DataTableMappingInfo destinationTableMappingInfo = null;
			// Only element nodes are acted on and nesting is not checked, so a column belongs to
			// whichever table element came before it in the file.
			while (reader.Read())
			{
				// runs over nodes
				switch (reader.NodeType)
				{
					case XmlNodeType.Element:
						string name = reader.Name;
						switch (name)
						{
							case "table":
								// Identity names stay null when their attribute is absent;
								// FixupTablesToTransfer later turns null into an empty string.
								sourceTableMappingInfo = new DataTableMappingInfo();
								destinationTableMappingInfo = new DataTableMappingInfo();

								while (reader.MoveToNextAttribute()) // reads elements attributes
								{
									if (reader.Name.Equals("sourceName"))
									{
										sourceTableMappingInfo.TableName = reader.Value;

										// The table joins the list as soon as its sourceName is
										// read; Dictionary.Add throws ArgumentException if two
										// table elements share a source name.
										dataMappingInfo.SourceTablesToTransfer.Add(sourceTableMappingInfo);
										dataMappingInfo.SourceMappedFields.Add(sourceTableMappingInfo.TableName, new List<DataColumnMappingInfo>());
									}
									else if (reader.Name.Equals("sourceIdentityColumn"))
									{
										sourceTableMappingInfo.TableIdentityColumnName = reader.Value;
									}
									else if (reader.Name.Equals("destinationName"))
									{
										// An empty value falls back to the source table name,
										// which is set only if sourceName came earlier among the
										// attributes. Example: sourceName "A" with destinationName
										// "" gives destination table "A". Leaving the attribute
										// out adds no destination entry, so the two lists differ
										// in length.
										destinationTableMappingInfo.TableName = (reader.Value.Length > 0) ? reader.Value : sourceTableMappingInfo.TableName;

										dataMappingInfo.DestinationTablesToTransfer.Add(destinationTableMappingInfo);
										// As with the source side, a repeated destination table
										// name makes Dictionary.Add throw.
										dataMappingInfo.DestinationMappedFields.Add(destinationTableMappingInfo.TableName, new List<DataColumnMappingInfo>());
									}
									else if (reader.Name.Equals("destinationIdentityColumn"))
									{
										// An empty value falls back to the source identity column
										// name read so far.
										destinationTableMappingInfo.TableIdentityColumnName = (reader.Value.Length > 0) ? reader.Value : sourceTableMappingInfo.TableIdentityColumnName;
									}
								}
								break;
							case "column":
								var sourceColumnMappingInfo = new DataColumnMappingInfo();
								var destinationColumnMappingInfo = new DataColumnMappingInfo();

								while (reader.MoveToNextAttribute()) // reads elements attributes
								{
									if (reader.Name.Equals("sourceName"))
									{
										sourceColumnMappingInfo.ColumnName = reader.Value;
										// Column elements that appear before any table element are
										// read but added nowhere.
										if (sourceTableMappingInfo != null)
										{
											// Appended in file order; this order becomes the
											// SELECT column order in GetDataAdapter and the
											// positions IsValidMapping pairs up.
											dataMappingInfo.SourceMappedFields[sourceTableMappingInfo.TableName].Add(sourceColumnMappingInfo);
										}
									}
									else if (reader.Name.Equals("destinationName"))
									{
										destinationColumnMappingInfo.ColumnName = (reader.Value.Length > 0) ? reader.Value : destinationColumnMappingInfo.ColumnName;
										if (destinationTableMappingInfo != null)
										{
											dataMappingInfo.DestinationMappedFields[destinationTableMappingInfo.TableName].Add(destinationColumnMappingInfo);
										}
									}
								}
								break;
						}
						break;
				}
			}
		}

		// ReSharper disable once MemberCanBePrivate.Global
		public bool IsValidConnectionString(string providerName, string connectionString)
		{
			// Reports whether a connection can actually be opened with this provider and string:
			// an empty string gives false without trying, and a failed open gives false unless
			// ExceptionExtension.HandleException asks for a rethrow. The connection is disposed
			// before returning.
			bool connectionStringIsValid = false;

			try
			{
				if (connectionString.Length > 0)
				{
					using (DbConnection connection = GetConnection(GetProviderFactory(providerName), connectionString))
					{
						if (connection != null)
						{
							connection.Open();
							if (connection.State == ConnectionState.Open)
							{
								connectionStringIsValid = true;
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				if (ExceptionExtension.HandleException(ex))
					throw;
			}
			return connectionStringIsValid;
		}

		/// <summary>
		/// Only sets the flag; a running transfer notices it at its next table or record boundary,
		/// so work already done up to that boundary is kept.
		/// </summary>
		public void CancelTransfer()
		{
			lock (LockObject)
			{
				IsCancelled = true;
			}
		}

		/// <summary>
		/// Runs the whole job and returns true only when both passes succeed. False comes back when
		/// the before-process handler cancels, a connection cannot be created, a pass fails, or an
		/// exception is passed over by HandleException.
		/// </summary>
		public bool TransferData(DataTransferInfo dataTransferInfo)
		{
			bool dataWasTransferred = false;

			try
			{
				// A true answer from the handler stops before any connection is made, and
				// AfterTransferProcessEvent is not raised.
				if (OnBeforeTransferProcessEvent())
				{
					return false;
				}

				dataTransferInfo.SourceFactory = GetProviderFactory(dataTransferInfo.SourceProviderName);
				// The connection stored on dataTransferInfo is disposed when this block ends, so
				// it is usable only during the two passes.
				using (dataTransferInfo.SourceConnection = GetConnection(dataTransferInfo.SourceFactory, dataTransferInfo.SourceConnectionString))
				{
					if (dataTransferInfo.SourceConnection == null)
					{
						OnConnectionErrorEvent(dataTransferInfo, true);
						return false;
					}

					dataTransferInfo.SourceConnection.Open();

					// The copy pass runs only when the delete pass returns true, that is when at
					// least one table was emptied. Example: an empty table list returns false
					// here, and nothing is copied.
					dataWasTransferred = ProcessTables(dataTransferInfo, false);
					if (dataWasTransferred)
					{
						dataWasTransferred = ProcessTables(dataTransferInfo, true);
					}
				}

				// Skipped by the early returns and by exceptions.
				OnAfterTransferProcessEvent();
			}
			catch (Exception ex)
			{
				if (ExceptionExtension.HandleException(ex))
					throw;
			}

			return dataWasTransferred;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Opens a fresh destination connection for one pass and disposes it afterwards;
		/// transferData picks the copy pass when true and the delete pass when false.
		/// </summary>
		private bool ProcessTables(DataTransferInfo dataTransferInfo, bool transferData)
		{
			dataTransferInfo.DestinationFactory = GetProviderFactory(dataTransferInfo.DestinationProviderName);
			using (dataTransferInfo.DestinationConnection = GetConnection(dataTransferInfo.DestinationFactory, dataTransferInfo.DestinationConnectionString))
			{
				if (dataTransferInfo.DestinationConnection == null)
				{
					OnConnectionErrorEvent(dataTransferInfo, false);
					return false;
				}
				dataTransferInfo.DestinationConnection.Open();
				return (transferData) ? TransferTables(dataTransferInfo) : TruncateTables(dataTransferInfo);
			}
		}

		/// <summary>
		/// Walks the table list from last to first, so a table listed later is emptied before any
		/// listed earlier; with three tables the indexes run 2, 1, 0 while currentIndex reports 1,
		/// 2, 3. Returns true once any table was emptied, even if others were skipped by the
		/// before-table handler; an empty list or every table skipped gives false.
		/// </summary>
		private bool TruncateTables(DataTransferInfo dataTransferInfo)
		{
			bool allTablesAreProcessed = false;

			DataMappingInfo dataMappingInfo = dataTransferInfo.DataMappingInfo;

			int maxIndex = dataMappingInfo.SourceTablesToTransfer.Count;
			int currentIndex = 1;
			for (int i = dataMappingInfo.SourceTablesToTransfer.Count - 1; i > -1; i--)
			{
				// sets the tables for the current transfer
				FixupTablesToTransfer(dataTransferInfo, dataMappingInfo, i);

				// A pending cancel that is not yet processed asks the handler, where approval
				// stops the pass and a veto continues it; once processed, IsCancelled is still
				// true, so the loop stops at once.
				if (IsCancelled)
				{
					if (!CancelHasBeenProcessed ? OnTransferCancelEvent() : IsCancelled)
					{
						break;
					}
				}

				// now process the tables
				if (!OnBeforeCurrentTableEvent(dataTransferInfo, currentIndex, maxIndex, false))
				{
					// The adapter is only tested for null here; when it cannot be built the
					// adapter error event is raised and the whole pass ends with false.
					if (GetDataAdapter(dataTransferInfo, false, false) == null)
					{
						OnAdapterErrorEvent(dataTransferInfo, false);
						return false;
					}

					DbCommand tddCommand = dataTransferInfo.DestinationConnection.CreateCommand();
					// Removes every row; the table name is inserted exactly as written in the
					// mapping.
					tddCommand.CommandText = "DELETE FROM " + dataTransferInfo.CurrentDestinationTableName;
					tddCommand.ExecuteNonQuery();

					OnAfterCurrentTableEvent(dataTransferInfo, currentIndex, maxIndex, false);

					// Set by the first emptied table and never reset within the pass.
					allTablesAreProcessed = true;
				}

				currentIndex++;
			}

			return allTablesAreProcessed;
		}

		/// <summary>
		/// Copies tables in list order and stops at the first table that fails or is skipped, still
		/// raising AfterTransferEvent. An empty list returns false; a cancel from the
		/// before-transfer handler returns false without AfterTransferEvent.
		/// </summary>
		private bool TransferTables(DataTransferInfo dataTransferInfo)
		{
			bool allTablesAreProcessed = false;

			DataMappingInfo dataMappingInfo = dataTransferInfo.DataMappingInfo;

			int maxIndex = dataMappingInfo.SourceTablesToTransfer.Count;
			if (OnBeforeTransferEvent(maxIndex))
			{
				return false;
			}

			int currentIndex = 1;
			for (int i = 0; i < dataMappingInfo.SourceTablesToTransfer.Count; i++)
			{
				allTablesAreProcessed = TransferTable(dataTransferInfo, dataMappingInfo, i, currentIndex, maxIndex);
				if (!allTablesAreProcessed)
				{
					break;
				}
				currentIndex++;
			}

			OnAfterTransferEvent();

			return allTablesAreProcessed;
		}

		/// <summary>
		/// Copies one table and then checks its counts. Returns false when a cancel is pending,
		/// when the before-table handler skips the table (which ends the copy pass), when copying
		/// fails, or when the counts differ. AfterCurrentTableEvent is raised whenever the table
		/// was not skipped, even after a failure.
		/// </summary>
		private bool TransferTable(DataTransferInfo dataTransferInfo, DataMappingInfo dataMappingInfo, int index, int currentTableIndex, int tableCount)
		{
			bool tableIsTransferred = false;

			// sets the tables for the current transfer
			FixupTablesToTransfer(dataTransferInfo, dataMappingInfo, index);

			if (IsCancelled)
			{
				// This table returns false whatever the handler answers, ending the copy pass; a
				// veto only clears IsCancelled.
				if (!CancelHasBeenProcessed)
				{
					OnTransferCancelEvent();
				}
				return false;
			}

			// now process the tables
			if (!OnBeforeCurrentTableEvent(dataTransferInfo, currentTableIndex, tableCount, true))
			{
				tableIsTransferred = ProcessAllRecordsForTable(dataTransferInfo);
				if (tableIsTransferred)
				{
					tableIsTransferred = ValidateTableRecordCount(dataTransferInfo);
				}
				OnAfterCurrentTableEvent(dataTransferInfo, currentTableIndex, tableCount, true);
			}
			return tableIsTransferred;
		}

		/// <summary>
		/// Copies the names at position index into the current-table properties that every later
		/// step reads. A null identity becomes an empty string, which AllowAutoNumberInsert treats
		/// as no identity column.
		/// </summary>
		private void FixupTablesToTransfer(DataTransferInfo dataTransferInfo, DataMappingInfo dataMappingInfo, int index)
		{
			dataTransferInfo.CurrentSourceTableName = dataMappingInfo.SourceTablesToTransfer[index].TableName;
			string sourceTableIdentity = dataMappingInfo.SourceTablesToTransfer[index].TableIdentityColumnName;
			dataTransferInfo.CurrentSourceTableIdentityName = sourceTableIdentity ?? string.Empty;

			// When the mapping has no destination tables, source names, source identity columns and
			// source mapped columns are used for the destination too. Otherwise the destination list
			// must have an entry at every source index.
			dataTransferInfo.CurrentDestinationTableName = (dataMappingInfo.DestinationTablesToTransfer.Count > 0)
				? dataMappingInfo.DestinationTablesToTransfer[index].TableName
				: dataTransferInfo.CurrentSourceTableName;
			string destinationTableIdentity = (dataMappingInfo.DestinationTablesToTransfer.Count > 0)
				? dataMappingInfo.DestinationTablesToTransfer[index].TableIdentityColumnName
				: dataTransferInfo.CurrentSourceTableIdentityName;
			dataTransferInfo.CurrentDestinationTableIdentityName = destinationTableIdentity ?? string.Empty;
		}

		/// <summary>
		/// Reads every source row, builds a destination row for each, and writes them all with one
		/// Update call at the end. The destination table is filled from a WHERE 1=0 query, so it
		/// only supplies the schema and every added row is sent as an insert.
		/// </summary>
		private bool ProcessAllRecordsForTable(DataTransferInfo dataTransferInfo)
		{
			bool allRecordsAreProcessed = false;

			try
			{

				// Prepare source side for transfer
				DbDataAdapter sourceAdapter;
				DataTable sourceTable;
				DbDataAdapter destinationAdapter;
				DataTable destinationTable;
				SetupSourceAndDestinationTables(dataTransferInfo, true, false, out sourceAdapter, out sourceTable, out destinationAdapter, out destinationTable);

				// now process each Source Row
				int currentIndex = 1;
				int maxIndex = sourceTable.Rows.Count;
				// An empty source table counts as processed, so Update still runs and the table
				// succeeds with nothing written.
				bool recordIsProcessed = (sourceTable.Rows.Count == 0);
				foreach (DataRow row in sourceTable.Rows)
				{
					if (IsCancelled)
					{
						// Approval, or a cancel already processed, ends the loop; rows gathered so
						// far are still written when the last processed record succeeded.
						if (!CancelHasBeenProcessed ? OnTransferCancelEvent() : IsCancelled)
						{
							break;
						}
					}

					dataTransferInfo.SourceDataRow = row;
					// Built from the destination table's schema; it is attached only when added
					// below.
					dataTransferInfo.DestinationDataRow = destinationTable.NewRow();

					// A handler setting Cancel skips this row alone: it is not added, and
					// recordIsProcessed keeps its earlier value.
					if (!OnBeforeCurrentRecordEvent(dataTransferInfo, currentIndex, maxIndex))
					{
						// Validate Data
						// IMPORTANT:  this is where you would implement any data conversion rules
						// that apply to your deployment specification
						recordIsProcessed = ProcessRecord(dataTransferInfo);
						// A single row with no usable column ends the loop, and then no row of
						// this table is written.
						if (recordIsProcessed)
						{
							destinationTable.Rows.Add(dataTransferInfo.DestinationDataRow);
							OnAfterCurrentRecordEvent(dataTransferInfo, currentIndex, maxIndex);
						}
						else
						{
							break;
						}
					}

					currentIndex++;
				}

				if (recordIsProcessed)
				{
					try
					{
						// Identity insert is switched on around Update so source identity values
						// are written as they are; finally switches it off even when Update
						// throws.
						AllowAutoNumberInsert(dataTransferInfo, true);
						// Sends one INSERT per added row through the command from
						// BuildInsertCommand.
						destinationAdapter.Update(destinationTable);
						allRecordsAreProcessed = true;
					}
					finally
					{
						AllowAutoNumberInsert(dataTransferInfo, false);
					}
				}
			}
			catch (Exception ex)
			{
				// Any error in this table leads to false unless HandleException asks for a
				// rethrow.
				if (ExceptionExtension.HandleException(ex))
					throw;
			}

			return allRecordsAreProcessed;
		}

		/// <summary>
		/// Builds and fills an adapter and table for the source side, then the destination side;
		/// each collect flag chooses full data or schema only. The outs start null, so if an
		/// adapter cannot be built, that side and any later one stay null after GetAdapter has
		/// raised AdapterErrorEvent.
		/// </summary>
		private void SetupSourceAndDestinationTables(DataTransferInfo dataTransferInfo,
			bool collectSourceData, bool collectDestinationData, out DbDataAdapter sourceAdapter,
			out DataTable sourceTable, out DbDataAdapter destinationAdapter, out DataTable destinationTable)
		{
			sourceTable = null;
			destinationAdapter = null;
			destinationTable = null;

			sourceAdapter = GetAdapter(dataTransferInfo, true, collectSourceData);
			if (sourceAdapter == null)
			{
				return;
			}
			sourceTable = new DataTable();
			sourceAdapter.Fill(sourceTable);

			destinationAdapter = GetAdapter(dataTransferInfo, false, collectDestinationData);
			if (destinationAdapter == null)
			{
				return;
			}
			destinationTable = new DataTable();
			destinationAdapter.Fill(destinationTable);
		}

		/// <summary>
		/// Wraps GetDataAdapter and raises the adapter error event when it returns null, flagged as
		/// source or destination.
		/// </summary>
		private DbDataAdapter GetAdapter(DataTransferInfo dataTransferInfo, bool isSourceAdapter, bool isCollectData)
		{
			DbDataAdapter adapter = GetDataAdapter(dataTransferInfo, isSourceAdapter, isCollectData);
			if (adapter == null)
			{
				OnAdapterErrorEvent(dataTransferInfo, isSourceAdapter);
			}
			return adapter;
		}

		/// <summary>
		/// Re-reads both whole tables (mapped columns only) and compares row counts, not values.
		/// Example: 120 source rows and 119 destination rows raise ValidationErrorEvent with
		/// MaxSourceIndex 120 and MaxDestinationIndex 119, and false is returned. Rows already in
		/// the destination before the copy count too.
		/// </summary>
		private bool ValidateTableRecordCount(DataTransferInfo dataTransferInfo)
		{
			// Prepare Source and Destinations sides for validation
			DbDataAdapter sourceAdapter;
			DataTable sourceTable;
			DbDataAdapter destinationAdapter;
			DataTable destinationTable;
			SetupSourceAndDestinationTables(dataTransferInfo, true, true, out sourceAdapter, out sourceTable, out destinationAdapter, out destinationTable);

			// validate number of records
			bool recordCountAreValid = (sourceTable.Rows.Count == destinationTable.Rows.Count);
			if (!recordCountAreValid)
			{
				OnValidationErrorEvent(dataTransferInfo, sourceTable.Rows.Count, destinationTable.Rows.Count);
			}

			return recordCountAreValid;
		}

		/// <summary>
		/// Acts only when an identity column name is set, so with an empty name it does nothing.
		/// Example: table Items with identity name Id and allowInsert true runs "SET
		/// IDENTITY_INSERT Items ON".
		/// </summary>
		private void AllowAutoNumberInsert(DataTransferInfo dataTransferInfo, bool allowInsert)
		{
			if (dataTransferInfo.CurrentDestinationTableIdentityName.Length > 0)
			{
				DbCommand aniCommand = dataTransferInfo.DestinationConnection.CreateCommand();
				aniCommand.CommandText = "SET IDENTITY_INSERT " + dataTransferInfo.CurrentDestinationTableName + ((allowInsert) ? " ON" : " OFF");
				aniCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Walks the source columns by position, pairs each with the destination column at the same
		/// position, and copies the value when IsValidMapping accepts the pair. Returns true if at
		/// least one column was copied. The destination table needs at least as many columns as the
		/// source, since one index is used for both.
		/// </summary>
		private static bool ProcessRecord(DataTransferInfo dataTransferInfo)
		{
			bool validationPassed = false;

			DataRow sourceDataRow = dataTransferInfo.SourceDataRow;
			DataRow destinationDataRow = dataTransferInfo.DestinationDataRow;

			for (int sourceDataColumnIndex = 0; sourceDataColumnIndex < sourceDataRow.Table.Columns.Count; sourceDataColumnIndex++)
			{
				dataTransferInfo.SourceDataColumn = sourceDataRow.Table.Columns[sourceDataColumnIndex];
				dataTransferInfo.DestinationDataColumn = destinationDataRow.Table.Columns[sourceDataColumnIndex];
				// IsValidMapping may switch SourceDataColumn and DestinationDataColumn to the
				// mapped columns, so the copy below uses the mapped names, not the positional
				// ones.
				if (IsValidMapping(dataTransferInfo, sourceDataColumnIndex))
				{
					dataTransferInfo.DestinationDataRow[dataTransferInfo.DestinationDataColumn.ColumnName] = sourceDataRow[dataTransferInfo.SourceDataColumn.ColumnName];

					// only id the data type is "byte()"
					if (dataTransferInfo.SourceDataColumn.DataType.Name.Equals("Byte[]"))
					{
						// get the value from the source record
						object bcBuffer = sourceDataRow[dataTransferInfo.SourceDataColumn.ColumnName];
						if (bcBuffer == null || bcBuffer == DBNull.Value)
						{
							// if it's null or Nothing then we can't write it (as null) to a non-nullable field
							// here we're making sure it's not null just in case it gets sent to a non-nullable field
							dataTransferInfo.DestinationDataRow[dataTransferInfo.DestinationDataColumn.ColumnName] = new byte[] { };
						}
					}

					// Set by any one accepted column and never cleared, so unmapped columns do not
					// fail the row.
					validationPassed = true;
				}
			}

			return validationPassed;
		}

		/// <summary>
		/// Works in one of two ways. When the mapping lists hold columns for this table, the column
		/// must be named in both lists, and then the entries at position index are paired; this
		/// holds because GetDataAdapter selects columns in list order, so source column i is list
		/// entry i. Otherwise a source column is accepted only if the destination has a column of
		/// the same name. In both cases the types must pass IsValidDataType.
		/// </summary>
		private static bool IsValidMapping(DataTransferInfo dataTransferInfo, int index)
		{
			bool isValidMapping = false;

			DataMappingInfo dataMappingInfo = dataTransferInfo.DataMappingInfo;
			// The dictionary indexer throws KeyNotFoundException for a table missing from the
			// mapping.
			List<DataColumnMappingInfo> sourceList = dataMappingInfo.SourceMappedFields[dataTransferInfo.CurrentSourceTableName];
			// With no destination tables mapped, the source list also serves as the destination
			// list, so the same column names are used on both sides.
			List<DataColumnMappingInfo> destinationList = (dataMappingInfo.DestinationTablesToTransfer.Count > 0)
				? dataMappingInfo.DestinationMappedFields[dataTransferInfo.CurrentDestinationTableName]
				: sourceList;

			if (sourceList != null && sourceList.Count > 0 && destinationList != null && destinationList.Count > 0)
			{
				DataColumnMappingInfo currentSourceColumnMappingInfo = new DataColumnMappingInfo() { ColumnName = dataTransferInfo.SourceDataColumn.ColumnName };
				// Contains compares with whatever equality DataColumnMappingInfo defines.
				if (sourceList.Contains(currentSourceColumnMappingInfo))
				{
					DataColumnMappingInfo currentDestinationColumnMappingInfo = new DataColumnMappingInfo() { ColumnName = dataTransferInfo.DestinationDataColumn.ColumnName };
					if (destinationList.Contains(currentDestinationColumnMappingInfo))
					{
						dataTransferInfo.SourceDataColumn = dataTransferInfo.SourceDataRow.Table.Columns[sourceList[index].ColumnName];
						isValidMapping = SetDestinationDataColumn(dataTransferInfo, destinationList[index].ColumnName);
					}
				}
			}
			else if (dataTransferInfo.DestinationDataRow.Table.Columns.Contains(dataTransferInfo.SourceDataColumn.ColumnName))
			{
				// This name-matching branch is taken also when only one of the two lists is empty.
				isValidMapping = SetDestinationDataColumn(dataTransferInfo, dataTransferInfo.SourceDataColumn.ColumnName);
			}

			return isValidMapping;
		}

		/// <summary>
		/// Points DestinationDataColumn at the named column and accepts the pair when the types
		/// fit; the property stays changed even when the pair is rejected.
		/// </summary>
		private static bool SetDestinationDataColumn(DataTransferInfo dataTransferInfo, string columnName)
		{
			bool isValidMapping = false;

			dataTransferInfo.DestinationDataColumn = dataTransferInfo.DestinationDataRow.Table.Columns[columnName];
			if (IsValidDataType(dataTransferInfo.SourceDataColumn, dataTransferInfo.DestinationDataColumn))
			{
				isValidMapping = true;
			}

			return isValidMapping;
		}

		/// <summary>
		/// Identical types always pass; otherwise only the numeric widenings of the next method do.
		/// Example: string to string passes, while int to string fails because it is listed
		/// nowhere.
		/// </summary>
		private static bool IsValidDataType(DataColumn sourceDataColumn, DataColumn destinationDataColumn)
		{
			if (sourceDataColumn.DataType == destinationDataColumn.DataType)
				return true;
			if (CanNumericDestinationDataTypeHoldSourceDataType(sourceDataColumn, destinationDataColumn))
				return true;
			return false;
		}

		/// <summary>
		/// A fixed table of allowed pairs. Unsigned destinations accept only unsigned sources and
		/// byte; long, int and short also accept narrower signed types and unsigned types that fit
		/// (long takes uint, int takes ushort). Double and float accept decimal and every listed
		/// integer type; decimal accepts integers but not float or double. Examples: int to long
		/// passes, long to int and int to uint fail.
		/// </summary>
		private static bool CanNumericDestinationDataTypeHoldSourceDataType(DataColumn sourceDataColumn, DataColumn destinationDataColumn)
		{
			Type sourceDataType = sourceDataColumn.DataType;
			Type destinationDataType = destinationDataColumn.DataType;

			if (destinationDataType == typeof(ulong))
				return sourceDataType == typeof(ulong) || sourceDataType == typeof(uint)
				|| sourceDataType == typeof(ushort) || sourceDataType == typeof(byte);
			if (destinationDataType == typeof(uint))
				return sourceDataType == typeof(uint) || sourceDataType == typeof(ushort) || sourceDataType == typeof(byte);
			if (destinationDataType == typeof(ushort))
				return sourceDataType == typeof(ushort) || sourceDataType == typeof(byte);
			if (destinationDataType == typeof(long))
				return sourceDataType == typeof(long) || sourceDataType == typeof(uint) || sourceDataType == typeof(int)
				|| sourceDataType == typeof(ushort) || sourceDataType == typeof(short) || sourceDataType == typeof(byte);
			if (destinationDataType == typeof(int))
				return sourceDataType == typeof(int) || sourceDataType == typeof(ushort) || sourceDataType == typeof(short)
				|| sourceDataType == typeof(byte);
			if (destinationDataType == typeof(short))
				return sourceDataType == typeof(short) || sourceDataType == typeof(byte);
			if (destinationDataType == typeof(byte))
				return sourceDataType == typeof(byte);
			if (destinationDataType == typeof(double))
				return sourceDataType == typeof(double) || sourceDataType == typeof(float) || sourceDataType == typeof(decimal)
					|| sourceDataType == typeof(ulong) || sourceDataType == typeof(long) || sourceDataType == typeof(uint)
					|| sourceDataType == typeof(int) || sourceDataType == typeof(ushort) || sourceDataType == typeof(short)
					|| sourceDataType == typeof(byte);
			if (destinationDataType == typeof(float))
				return sourceDataType == typeof(float) || sourceDataType == typeof(decimal) || sourceDataType == typeof(ulong)
					|| sourceDataType == typeof(long) || sourceDataType == typeof(uint) || sourceDataType == typeof(int)
					|| sourceDataType == typeof(ushort) || sourceDataType == typeof(short) || sourceDataType == typeof(byte);
			// Any destination type not handled above passes only when it is decimal.
			return destinationDataType == typeof(decimal)
				&& (sourceDataType == typeof(decimal) || sourceDataType == typeof(ulong)
				|| sourceDataType == typeof(long) || sourceDataType == typeof(uint) || sourceDataType == typeof(int)
				|| sourceDataType == typeof(ushort) || sourceDataType == typeof(short) || sourceDataType == typeof(byte));
		}

		/// <summary>
		/// Resolves a registered provider by its invariant name; an unknown name makes
		/// DbProviderFactories throw, and the caller's catch block receives it.
		/// </summary>
		private static DbProviderFactory GetProviderFactory(string providerName)
		{
			return DbProviderFactories.GetFactory(providerName);
		}

		/// <summary>
		/// Creates the connection without opening it; returns null when the factory yields none,
		/// which callers report through ConnectionErrorEvent.
		/// </summary>
		private static DbConnection GetConnection(DbProviderFactory factory, string connectionString)
		{
			DbConnection connection = factory.CreateConnection();
			if (connection == null)
			{
				return null;
			}
			connection.ConnectionString = connectionString;
			return connection;
		}

		/// <summary>
		/// Builds an adapter whose SELECT reads the mapped columns of the current table, using the
		/// source or destination factory and connection. With isCollectData false the query ends in
		/// WHERE 1=0, so a fill returns the schema only. Returns null when the factory cannot
		/// create the command, adapter or command builder.
		/// </summary>
		private static DbDataAdapter GetDataAdapter(DataTransferInfo dataTransferInfo, bool isSourceAdapter, bool isCollectData)
		{
			DbDataAdapter dataAdapter = null;

			try
			{
				StringBuilder fieldNames = new StringBuilder();
				DataMappingInfo dataMappingInfo = dataTransferInfo.DataMappingInfo;

				// The source side, and the destination side when no destination tables are mapped,
				// read the source list; otherwise the destination list of the current destination
				// table is used.
				List<DataColumnMappingInfo> mappedColumns = (isSourceAdapter || dataMappingInfo.DestinationTablesToTransfer.Count == 0) ? dataMappingInfo.SourceMappedFields[dataTransferInfo.CurrentSourceTableName] : dataMappingInfo.DestinationMappedFields[dataTransferInfo.CurrentDestinationTableName];
				if (mappedColumns.Count > 0)
				{
					foreach (DataColumnMappingInfo mappedColumn in mappedColumns)
					{
						// Example: mapped columns Id then Name for table Items, not collecting,
						// give "SELECT Id, Name FROM Items WHERE 1=0"; an empty list gives SELECT
						// *.
						fieldNames.Append((fieldNames.Length > 0) ? ", " + mappedColumn.ColumnName : mappedColumn.ColumnName);
					}
				}
				else
				{
					fieldNames.Append("*");
				}
				string commandText = string.Format
					(
						"SELECT {0} FROM {1}",
						fieldNames,
						isSourceAdapter ? dataTransferInfo.CurrentSourceTableName + (isCollectData ? "" : " WHERE 1=0") : dataTransferInfo.CurrentDestinationTableName + (isCollectData ? "" : " WHERE 1=0")
					);

				DbProviderFactory factory = isSourceAdapter ? dataTransferInfo.SourceFactory : dataTransferInfo.DestinationFactory;

				DbCommand adapterCommand = factory.CreateCommand();
				if (adapterCommand == null)
				{
					return null;
				}
				adapterCommand.CommandText = commandText;
				adapterCommand.Connection = isSourceAdapter ? dataTransferInfo.SourceConnection : dataTransferInfo.DestinationConnection;

				dataAdapter = factory.CreateDataAdapter();
				if (dataAdapter == null)
				{
					return null;
				}
				dataAdapter.SelectCommand = adapterCommand;

				DbCommandBuilder commandBuilder = factory.CreateCommandBuilder();
				if (commandBuilder == null)
				{
					return null;
				}
				// The builder must be attached to the adapter before it can generate commands from
				// the SELECT's schema.
				commandBuilder.DataAdapter = dataAdapter;
				// The destination side gets a hand-built INSERT from BuildInsertCommand, which
				// runs the SELECT once to learn the columns; the source side uses the builder's
				// INSERT.
				dataAdapter.InsertCommand = (!isSourceAdapter) ? BuildInsertCommand(factory, dataAdapter, dataTransferInfo.CurrentDestinationTableName) : commandBuilder.GetInsertCommand();
				dataAdapter.UpdateCommand = commandBuilder.GetUpdateCommand();
				dataAdapter.DeleteCommand = commandBuilder.GetDeleteCommand();
			}
			catch (Exception ex)
			{
				if (ExceptionExtension.HandleException(ex))
					throw;
			}

			return dataAdapter;
		}

		private static DbCommand BuildInsertCommand(DbProviderFactory factory, DbDataAdapter adapter, String tableName)
		{
			StringBuilder columnNamesBuilder = new StringBuilder(255);
			StringBuilder paramNamesBuilder = new StringBuilder(255);

			int p = 1;

			DataTable sourceTable = new DataTable();
			adapter.Fill(sourceTable);

			DbCommand command = factory.CreateCommand();
			if (command != null)
			{
				foreach (DataColumn column in sourceTable.Columns)
				{
					string name = string.Concat("@p", p);

					if (columnNamesBuilder.Length > 0)
					{
						columnNamesBuilder.Append(", ");
					}
					columnNamesBuilder.Append(column.ColumnName);

					if (paramNamesBuilder.Length > 0)
					{
						paramNamesBuilder.Append(", ");
					}
					paramNamesBuilder.Append(name);

					// Chosen by the adapter's runtime class name: a SqlDataAdapter gets
					// SqlParameter objects, any other adapter gets factory parameters with only a
					// name set.
					string dbClass = adapter.GetType().Name;
					if (dbClass == "SqlDataAdapter")
					{
						command.Parameters.Add(new System.Data.SqlClient.SqlParameter(name, column.DataType));
					}
					else
					{
						DbParameter parameter = factory.CreateParameter();
						parameter.ParameterName = name;
						command.Parameters.Add(parameter);
					}

					// Both lines look the parameter up by the name just added.
					command.Parameters[name].Direction = ParameterDirection.Input;
					command.Parameters[name].SourceColumn = column.ColumnName;

					p++;
				}

				command.CommandText = string.Format(InsertStatementFormat, tableName, columnNamesBuilder, paramNamesBuilder);
			}

			return command;
		}

		/// <summary>
		/// Returns true when a handler set Cancel and false when no handler is attached; the other
		/// before-stage raisers follow the same pattern.
		/// </summary>
		private bool OnBeforeTransferProcessEvent()
		{
			bool cancelEvent = false;

			if (BeforeTransferProcessEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs();

				BeforeTransferProcessEvent(this, e);
				cancelEvent = e.Cancel;
			}

			return cancelEvent;
		}

		private void OnAfterTransferProcessEvent()
		{
			if (AfterTransferProcessEvent != null)
			{
				AfterTransferProcessEvent(this, new DbTransferServicesEventArgs());
			}
		}

		/// <summary>
		/// Passes the table count as MaxSourceIndex.
		/// </summary>
		private bool OnBeforeTransferEvent(int tableCount)
		{
			bool cancelEvent = false;

			if (BeforeTransferEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs() { MaxSourceIndex = tableCount };

				BeforeTransferEvent(this, e);
				cancelEvent = e.Cancel;
			}

			return cancelEvent;
		}

		private void OnAfterTransferEvent()
		{
			if (AfterTransferEvent != null)
			{
				AfterTransferEvent(this, new DbTransferServicesEventArgs());
			}
		}

		/// <summary>
		/// A Cancel here skips the current table: the delete pass moves on to the next one, while
		/// the copy pass ends.
		/// </summary>
		private bool OnBeforeCurrentTableEvent(DataTransferInfo dataTransferInfo, int currentIndex, int maxIndex, bool isTransferEvent)
		{
			bool cancelEvent = false;

			if (BeforeCurrentTableEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					CurrentIndex = currentIndex,
					MaxSourceIndex = maxIndex,
					IsTransferEvent = isTransferEvent
				};

				BeforeCurrentTableEvent(this, e);
				cancelEvent = e.Cancel;
			}

			return cancelEvent;
		}

		private void OnAfterCurrentTableEvent(DataTransferInfo dataTransferInfo, int currentIndex, int maxIndex, bool isTransferEvent)
		{
			if (AfterCurrentTableEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					CurrentIndex = currentIndex,
					MaxSourceIndex = maxIndex,
					IsTransferEvent = isTransferEvent
				};

				AfterCurrentTableEvent(this, e);
			}
		}

		/// <summary>
		/// A Cancel here skips the current row only.
		/// </summary>
		private bool OnBeforeCurrentRecordEvent(DataTransferInfo dataTransferInfo, int currentIndex, int maxIndex)
		{
			bool cancelEvent = false;

			if (BeforeCurrentRecordEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					CurrentIndex = currentIndex,
					MaxSourceIndex = maxIndex
				};

				BeforeCurrentRecordEvent(this, e);
				cancelEvent = e.Cancel;
			}

			return cancelEvent;
		}

		private void OnAfterCurrentRecordEvent(DataTransferInfo dataTransferInfo, int currentIndex, int maxIndex)
		{
			if (AfterCurrentRecordEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					CurrentIndex = currentIndex,
					MaxSourceIndex = maxIndex
				};

				AfterCurrentRecordEvent(this, e);
			}
		}

		/// <summary>
		/// Raised when the factory returns no connection; exceptions from Open go to
		/// HandleException instead.
		/// </summary>
		private void OnConnectionErrorEvent(DataTransferInfo dataTransferInfo, bool isSourceError)
		{
			if (ConnectionErrorEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					IsSourceError = isSourceError
				};

				ConnectionErrorEvent(this, e);
			}
		}

		/// <summary>
		/// Raised when an adapter cannot be built, with IsSourceError telling which side failed.
		/// </summary>
		private void OnAdapterErrorEvent(DataTransferInfo dataTransferInfo, bool isSourceError)
		{
			if (AdapterErrorEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					IsSourceError = isSourceError
				};

				AdapterErrorEvent(this, e);
			}
		}

		/// <summary>
		/// Carries both row counts so handlers can report the difference.
		/// </summary>
		private void OnValidationErrorEvent(DataTransferInfo dataTransferInfo, int sourceRecordCount, int destinationRecordCount)
		{
			if (ValidationErrorEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs()
				{
					DataTransferInfo = dataTransferInfo,
					MaxSourceIndex = sourceRecordCount,
					MaxDestinationIndex = destinationRecordCount
				};

				ValidationErrorEvent(this, e);
			}
		}

		// return true when TransferCanceled been processed
		private bool OnTransferCancelEvent()
		{
			// A true result tells the caller to stop. Callers invoke this only while IsCancelled
			// is true and CancelHasBeenProcessed is false; an approval sets
			// CancelHasBeenProcessed, so later boundaries stop without asking again.
			bool userApprovedOfCancellation = true;

			if (TransferCancelEvent != null)
			{
				DbTransferServicesEventArgs e = new DbTransferServicesEventArgs();

				TransferCancelEvent(this, e);
				userApprovedOfCancellation = !e.Cancel;
				// Setting Cancel in the handler vetoes the cancellation: IsCancelled is cleared
				// and the request is forgotten. With no handler attached, nothing vetoes it: true
				// is returned and IsCancelled stays true.
				IsCancelled = !e.Cancel;
				CancelHasBeenProcessed = !e.Cancel;
			}

			return userApprovedOfCancellation;
		}

		#endregion

		#region Fields and Constants

		/// <summary>
		/// The shared instance, created by CreateInstance and dropped by Reset.
		/// </summary>
		private static DbTransferServices _instance;
		/// <summary>
		/// The placeholders take the table name, the column list and the parameter list in that
		/// order.
		/// </summary>
		private const string InsertStatementFormat = "INSERT INTO {0} ({1}) VALUES ({2})";
		/// <summary>
		/// Serializes instance creation and the write in CancelTransfer.
		/// </summary>
		private static readonly object LockObject = new object();

		#endregion

		#region Static Methods

		/// <summary>
		/// The null check sits inside the lock, so two threads calling Instance at once still get a
		/// single instance.
		/// </summary>
		private static void CreateInstance()
		{
			lock (LockObject)
			{
				if (_instance == null)
				{
					_instance = new DbTransferServices();
				}
			}
		}

		#endregion
	}
}
