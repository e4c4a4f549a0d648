/*
 * Holds the settings for looking up records in either a database table or a list of LDAP settings,
 * and runs that lookup. DataSourceOption decides which source IsConfigured checks, which source
 * ExecuteRecordLookup queries and where PrimaryKey is read from. ReadXmlElement is given each
 * element name in turn. On the class's own XmlTag it resets the LDAP list and both field
 * collections, and the later elements then fill them, under either current or legacy tag names.
 * WriteXml writes only the current names, and subclasses supply XmlTag and DeepClone, using the
 * protected DeepClone to copy the shared state.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Desktop.Common.Services;
using Dalladex.Ldap;

namespace Dalladex.RecordLookup.Settings
{
	[ClassInterface(ClassInterfaceType.None)]
	public abstract class RecordLookupSettings : DalladexBaseClass<RecordLookupSettings>
	{
		/// <summary>
		/// Shared by WriteXml and ReadXmlElement so the LDAP list is read back under the same tag
		/// it was written with.
		/// </summary>
		private const string LdapSettingsListTag = "LdapSettingsList";

		/// <summary>
		/// Size of SearchFields; ReadXmlElement and WriteXml hard-code indices 0 to 3, and the
		/// legacy field loop stops at this bound, so changing it means changing those cases too.
		/// </summary>
		public const int NumSearchFields = 4;

		public enum DataSourceOptions
		{
			Database,
			Ldap
		}

		public enum UsageOptions
		{
			HostLookup,
			BorrowerLookup,
			ImportLookup,
			VisitorLookup,
			CardholderLookup,
		}

		/// <summary>
		/// Backing value only reported while the source is LDAP; for Database the getter ignores
		/// it.
		/// </summary>
		private string _primaryKey;
		public abstract override string XmlTag { get; }
		public abstract override RecordLookupSettings DeepClone();

		public DataSourceOptions DataSourceOption { get; set; }

		/// <summary>
		/// With Database selected, the getter returns the table info's key, so assigning a value
		/// only shows once the source is switched to Ldap. For example, after setting "uid" in
		/// Database mode the getter still returns the table key.
		/// </summary>
		public string PrimaryKey
		{
			get
			{
				return DataSourceOption == DataSourceOptions.Database ? DatabaseSettings.TableInfo.PrimaryKey : _primaryKey;
			}
			set
			{
				_primaryKey = value;
			}
		}

		public string BarcodeField { get; set; }
		public string BarcodeFieldCaption { get; set; }
		public DalladexDatabaseSettings DatabaseSettings { get; set; }
		public List<LdapSettings> LdapSettingsList { get; set; }
		public RecordLookupFieldCollection SearchFields { get; set; }
		/// <summary>
		/// Size of LogFields; indices 0 to 7 are hard-coded in ReadXmlElement and WriteXml.
		/// </summary>
		public const int NumLogFields = 8;
		public RecordLookupFieldCollection LogFields { get; set; }
		public bool EnableChooseFromMultipleMatches { get; set; }
		public bool EnableStrictMatching { get; set; }
		public bool EnableSelectFromList { get; set; }
		public bool EnableConfirmationScreen { get; set; }
		public bool MaskBarcodeField { get; set; }

		/// <summary>
		/// New instances start on LDAP with no LDAP entries and empty field slots. Strict matching
		/// and barcode masking start false; the other three flags start true.
		/// </summary>
		protected RecordLookupSettings()
		{
			DataSourceOption = DataSourceOptions.Ldap;

			DatabaseSettings = new DalladexDatabaseSettings();
			LdapSettingsList = new List<LdapSettings>();

			SearchFields = new RecordLookupFieldCollection(NumSearchFields);
			LogFields = new RecordLookupFieldCollection(NumLogFields);

			EnableChooseFromMultipleMatches = true;
			EnableConfirmationScreen = true;
			EnableSelectFromList = true;
		}

		/// <summary>
		/// The source check fails first: Database needs DatabaseSettings.IsConfigured, and LDAP
		/// needs at least one entry. An enum value outside the two cases skips the source check and
		/// is judged on field mapping alone.
		/// </summary>
		public bool IsConfigured()
		{
			switch (DataSourceOption)
			{
				case DataSourceOptions.Database:
					if (!DatabaseSettings.IsConfigured())
					{
						return false;
					}
					break;
				case DataSourceOptions.Ldap:
					if (LdapSettingsList.Count == 0)
					{
						return false;
					}
					break;
			}

			return IsFieldMappingComplete();
		}

		private bool IsFieldMappingComplete()
		{
			// Needs at least one mapped search field and a primary key for the current source.
			return SearchFields.IsAnyFieldMapped() && !string.IsNullOrEmpty(PrimaryKey);
		}

		/// <summary>
		/// Maps field name to caption. The primary key goes first with an empty caption, then named
		/// search fields, then named log fields; unnamed slots are skipped.
		/// </summary>
		public virtual TokenValueDictionary GetListOfFieldsToRetrieve()
		{
			var listOfFields = new TokenValueDictionary();

			if (!String.IsNullOrEmpty(PrimaryKey))
			{
				listOfFields.AddTokenValuePair(PrimaryKey, String.Empty);
			}
			foreach (var field in SearchFields.Where(field => !string.IsNullOrEmpty(field.FieldName)))
			{
				listOfFields.Add(field.FieldName, field.Caption);
			}
			foreach (var field in LogFields.Where(field => !string.IsNullOrEmpty(field.FieldName)))
			{
				listOfFields.Add(field.FieldName, field.Caption);
			}

			return listOfFields;
		}

		public DataTable ExecuteRecordLookup(TokenValueDictionary searchFieldsAndValues, TokenValueDictionary displayFields, bool ignoreBinaryColumns)
		{
			DataTable results;
			if (DataSourceOption == DataSourceOptions.Ldap)
			{
				// Strict matching is passed inverted, so loose matching is requested whenever
				// strict matching is off; ignoreBinaryColumns has no effect on this path.
				LdapUtilities.Search(LdapSettingsList, searchFieldsAndValues, displayFields, PrimaryKey, !EnableStrictMatching, out results);
			}
			else
			{
				results = ExecuteRecordLookup(DatabaseSettings, searchFieldsAndValues, displayFields, ignoreBinaryColumns);
			}
			return results;
		}

		private DataTable ExecuteRecordLookup(DalladexDatabaseSettings databaseSettings, TokenValueDictionary searchFieldsAndValues, TokenValueDictionary displayFields, bool ignoreBinaryColumns)
		{
			try
			{
				var dbConnectionInfo = databaseSettings.DatabaseConnectionInfo;
				// When IsVeldaVio is set, the stored connection info is replaced by the one
				// ApplicationServices returns, while the table name and key still come from the
				// stored table info.
				if (dbConnectionInfo.IsVeldaVio)
				{
					dbConnectionInfo = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
				}
				var tableSource = new TableSource(dbConnectionInfo.CreateDatabase(), databaseSettings.TableInfo.TableName, databaseSettings.TableInfo.PrimaryKey, dbConnectionInfo.DatabaseType);

				var filterCriteriaList = new List<FilterCriteria>();
				// Entries with empty values add no criterion. Strict matching uses Equal and
				// otherwise Like, so for example a value of "smith" becomes one Like criterion on
				// its field.
				foreach (var searchField in searchFieldsAndValues)
				{
					if (!String.IsNullOrEmpty(searchField.Value))
					{
						filterCriteriaList.Add(EnableStrictMatching ? new FilterCriteria(searchField.Key, DalladexCompareMethod.Equal, searchField.Value) : new FilterCriteria(searchField.Key, DalladexCompareMethod.Like, searchField.Value));
					}
				}

				var tableRows = new TableRows(tableSource);
				var columnNamesToRetrieve = new List<string>();
				// Only displayFields keys are retrieved; search keys filter rows but are not
				// returned unless also listed for display.
				columnNamesToRetrieve.AddRange(displayFields.Keys.ToArray());
				tableRows.Read(columnNamesToRetrieve, ignoreBinaryColumns, filterCriteriaList, null);

				return tableRows.Table;
			}
			catch (Exception exception)
			{
				exception.HandleException();
				return null;
			}
		}

		public override void ReadXmlElement(XmlReader reader, string currentElement)
		{
			if (currentElement == XmlTag)
			{
				// Resetting here keeps a repeated read from appending LDAP entries onto earlier
				// ones; DatabaseSettings, PrimaryKey and the flags are not reset.
				LdapSettingsList = new List<LdapSettings>();
				SearchFields = new RecordLookupFieldCollection(NumSearchFields);
				LogFields = new RecordLookupFieldCollection(NumLogFields);
			}
			else
			{
				switch (currentElement)
				{
					case LdapSettingsListTag:
						XmlListReader<LdapSettings>.ProcessList(reader, LdapSettingsList);
						break;

					case "Dalladex.Database.DalladexDatabaseSettings":
						DatabaseSettings.ReadXml(reader);
						break;

					case "Vb6LdapSettings":
						XmlListReader<LdapSettings>.ProcessList(reader, LdapSettingsList);
						// Whether the key becomes sAMAccountName depends on DataSourceOption
						// having been read before this element.
						if (DataSourceOption == DataSourceOptions.Ldap) PrimaryKey = "sAMAccountName";
						break;

					case "HostJDOSession":
						// Read through a subtree reader, which leaves the reader on this element's
						// end tag; ReadInnerXml would leave it on the next node, which the reading
						// loop then skips.
						string newXml;
						using (var subtree = reader.ReadSubtree())
						{
							subtree.MoveToContent();
							newXml = subtree.ReadInnerXml();
						}
						DatabaseSettings.DatabaseConnectionInfo = ConnectionInfoUtilities.ParseJdoSessionXml(newXml);
						var newTableInfo = new DalladexSchemaTable();
						newTableInfo.LoadTableInfoFromVb6Xml(newXml);
						DatabaseSettings.TableInfo = newTableInfo;
						// If the legacy table info carries no key, DatabaseSettings works one out
						// before PrimaryKey is copied below.
						if (string.IsNullOrEmpty(DatabaseSettings.TableInfo.PrimaryKey))
						{
							DatabaseSettings.DetermineAndSetPrimaryKey();
						}
						if (DataSourceOption == DataSourceOptions.Database) PrimaryKey = DatabaseSettings.TableInfo.PrimaryKey;
						break;

					case "DataSourceOption":
					case "HostDataSource":
						// The integer maps by enum order, 0 to Database and 1 to Ldap; both the
						// current and the legacy tag land here.
						DataSourceOption = (DataSourceOptions) Convert.ToInt32(reader.GetElementValue());
						break;

					case "IdFieldName":
						// In Database mode this only fills the backing field, since the getter
						// returns the table key.
						PrimaryKey = reader.GetElementValue();
						break;

					case "ConfirmHostDetailes":
					case "EnableConfirmationScreen":
						EnableConfirmationScreen = Convert.ToBoolean(reader.GetElementValue());
						break;

					case "ShowMultipleMatches":
					case "EnableChooseFromMultipleMatches":
						EnableChooseFromMultipleMatches = Convert.ToBoolean(reader.GetElementValue());
						break;

					case "UseStrictMatching":
					case "EnableStrictMatching":
						EnableStrictMatching = Convert.ToBoolean(reader.GetElementValue());
						break;

					case "EnableSelectFromList":
						EnableSelectFromList = reader.ReadBool(true);
						break;

					case "SearchField0":
						SearchFields[0].ReadXml(reader);
						break;

					case "SearchField1":
						SearchFields[1].ReadXml(reader);
						break;

					case "SearchField2":
						SearchFields[2].ReadXml(reader);
						break;

					case "SearchField3":
						SearchFields[3].ReadXml(reader);
						break;

					case "LogField0":
						LogFields[0].ReadXml(reader);
						break;

					case "LogField1":
						LogFields[1].ReadXml(reader);
						break;

					case "LogField2":
						LogFields[2].ReadXml(reader);
						break;

					case "LogField3":
						LogFields[3].ReadXml(reader);
						break;

					case "LogField4":
						LogFields[4].ReadXml(reader);
						break;

					case "LogField5":
						LogFields[5].ReadXml(reader);
						break;

					case "LogField6":
						LogFields[6].ReadXml(reader);
						break;

					case "LogField7":
						LogFields[7].ReadXml(reader);
						break;

					// Legacy support
					case "HostFieldsForImport":
					case "HostFieldsForLookup":
						string[] tempArray;
						using (var subtree = reader.ReadSubtree())
						{
							subtree.MoveToContent();
							tempArray = XmlUtilities.GetStringArrayFromXmlString(subtree.ReadInnerXml());
						}
						if (tempArray != null && tempArray.Length >= 1)
						{
							for (var field = 0; field < NumSearchFields; field++)
							{
								if (field >= tempArray.Length)
								{
									break;
								}
								if (!String.IsNullOrEmpty(tempArray[field]))
								{
									var currentFieldName = tempArray[field].ToLower();
									string currentCaption = null;
									if (DataSourceOption == DataSourceOptions.Ldap)
									{
										// A friendly LDAP name becomes the caption when one is
										// found; otherwise the lowercased field name is used.
										currentCaption = LdapUtilities.GetLdapFieldFriendlyName(currentFieldName);
									}
									if (currentElement.Equals("HostFieldsForLookup", StringComparison.OrdinalIgnoreCase))
									{
										SearchFields[field].FieldName = currentFieldName;
										SearchFields[field].Caption = currentCaption ?? currentFieldName;
									}
									else
									{
										LogFields[field].FieldName = currentFieldName;
										LogFields[field].Caption = currentCaption ?? currentFieldName;
									}
								}
							}
						}
						break;
				}
			}
		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			// Only current tag names are written, so legacy tags read in are saved under their new
			// names; BarcodeField, BarcodeFieldCaption and MaskBarcodeField are not written by
			// this method.
			xmlClassWriter.WriteEnum("DataSourceOption", DataSourceOption);
			xmlClassWriter.WriteClass("Dalladex.Database.DalladexDatabaseSettings", DatabaseSettings);
			// Written through the getter, so in Database mode the table's key is saved.
			xmlClassWriter.WriteString("IdFieldName", PrimaryKey);
			xmlClassWriter.WriteList(LdapSettingsListTag, LdapSettingsList);
			xmlClassWriter.WriteClass("SearchField0", SearchFields[0]);
			xmlClassWriter.WriteClass("SearchField1", SearchFields[1]);
			xmlClassWriter.WriteClass("SearchField2", SearchFields[2]);
			xmlClassWriter.WriteClass("SearchField3", SearchFields[3]);
			xmlClassWriter.WriteClass("LogField0", LogFields[0]);
			xmlClassWriter.WriteClass("LogField1", LogFields[1]);
			xmlClassWriter.WriteClass("LogField2", LogFields[2]);
			xmlClassWriter.WriteClass("LogField3", LogFields[3]);
			xmlClassWriter.WriteClass("LogField4", LogFields[4]);
			xmlClassWriter.WriteClass("LogField5", LogFields[5]);
			xmlClassWriter.WriteClass("LogField6", LogFields[6]);
			xmlClassWriter.WriteClass("LogField7", LogFields[7]);
			xmlClassWriter.WriteBool("EnableConfirmationScreen", EnableConfirmationScreen);
			xmlClassWriter.WriteBool("EnableStrictMatching", EnableStrictMatching);
			xmlClassWriter.WriteBool("EnableSelectFromList", EnableSelectFromList);
			xmlClassWriter.WriteBool("EnableChooseFromMultipleMatches", EnableChooseFromMultipleMatches);
		}

		/// <summary>
		/// LDAP entries are appended to the target's existing list, so the target should arrive
		/// with an empty list as the constructor leaves it. PrimaryKey is copied through the
		/// getter, so a Database-mode source stores its table key into the target's backing field.
		/// </summary>
		protected void DeepClone(RecordLookupSettings recordLookupSettings)
		{
			recordLookupSettings.DataSourceOption = DataSourceOption;
			recordLookupSettings.DatabaseSettings = DatabaseSettings.DeepClone();
			recordLookupSettings.PrimaryKey = PrimaryKey;
			recordLookupSettings.EnableConfirmationScreen = EnableConfirmationScreen;
			recordLookupSettings.EnableChooseFromMultipleMatches = EnableChooseFromMultipleMatches;
			recordLookupSettings.EnableStrictMatching = EnableStrictMatching;
			recordLookupSettings.EnableSelectFromList = EnableSelectFromList;
			foreach (var ldapSetting in LdapSettingsList)
			{
				recordLookupSettings.LdapSettingsList.Add(ldapSetting.DeepClone());
			}
			recordLookupSettings.SearchFields = SearchFields.DeepClone();
			recordLookupSettings.LogFields = LogFields.DeepClone();
		}
	}
}
