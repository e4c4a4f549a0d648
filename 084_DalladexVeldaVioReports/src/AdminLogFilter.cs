/*
 * Holds the set of filters chosen for the admin log report and saves and loads them as XML.
 * ReportFilters owns ten child filter objects, each behind a property whose getter creates a
 * default when its field is null and whose setter stores a DeepClone of the given value, or a
 * fresh default when given null. Reading sends each XML element name, including older alternative
 * names, to the matching child's ReadXml, while writing uses only the current names, so loading
 * and then saving rewrites old names into new ones. ReportFilterSessions chooses between all
 * sessions and a list of session names, and turns that list into a SQL condition on
 * logPerson.SessionName.
 */
using System;
using System.Collections.Generic;
using SyneRa;
using SyneRa.Extensions;
using Dalladex.Database;
using Dalladex.RecordLookup;
using System.Xml;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// This class holds the report Filters/Options for the admin log (archive log)
    /// </summary>
    public class ReportFilters : DalladexBaseClass<ReportFilters>
    {
        /// <summary>
        /// Backing field for ActionFilter; the same pattern repeats for every filter below: the
        /// constructor fills it, the getter recreates a default if it is null, and the setter
        /// stores value.DeepClone() or a new default rather than value itself.
        /// </summary>
        private ReportFilterActions _actionFilter;
        /// <summary>
        /// Action type filter
        /// </summary>
        public ReportFilterActions ActionFilter
        {
            get
            {
                // Creating the object on demand lets callers reach into ActionFilter without a
                // null check of their own.
                if(_actionFilter == null)
                {
                    _actionFilter = new ReportFilterActions();
                }
                return _actionFilter;
            }

            set
            {
                // Assigning null resets the filter to its default state instead of storing null,
                // so the getter keeps returning an object.
                if (value == null)
                {
                    _actionFilter = new ReportFilterActions();
                    return;
                }

                // The caller's object itself is not stored; later reads return the clone made
                // here.
                _actionFilter = value.DeepClone(); 
            }
        }

        private ReportFilterCardSources _cardSourceFilter;
        /// <summary>
        /// Card source filter
        /// </summary>
        public ReportFilterCardSources CardSourceFilter
        {
            get
            {
                if(_cardSourceFilter == null)
                {
                    _cardSourceFilter = new ReportFilterCardSources();
                }
                return _cardSourceFilter;
            }

            set
            {
                if (value == null)
                {
                    _cardSourceFilter = new ReportFilterCardSources();
                    return;
                }
                _cardSourceFilter = value.DeepClone();
            }
        }

        private ReportFilterDate _dateFilter;
        /// <summary>
        /// Date Filter.
        /// </summary>
        public ReportFilterDate DateFilter
        {
            get
            {
                if (_dateFilter == null)
                {
                    _dateFilter = new ReportFilterDate();
                }
                return _dateFilter;
            }

            set
            {
                if (value == null)
                {
                    _dateFilter = new ReportFilterDate();
                    return; 
                }
                _dateFilter = value.DeepClone();
            }
        }

        private ReportFilterDbColumns _columnFilter;
        /// <summary>
        /// Database column filter
        /// </summary>
        public ReportFilterDbColumns ColumnFilter
        {
            get
            {
                if (_columnFilter == null)
                {
                    _columnFilter = new ReportFilterDbColumns();
                }
                return _columnFilter;
            }

            set
            {
                if (value == null)
                {
                    _columnFilter = new ReportFilterDbColumns();
                    return;
                }
                _columnFilter = value.DeepClone(); 
            }
        }

        private ReportFilterFlags _flagFilter;
        /// <summary>
        /// Flag filter
        /// </summary>
        public ReportFilterFlags FlagFilter
        {
            get
            {
                if(_flagFilter == null)
                {
                    _flagFilter = new ReportFilterFlags(); 
                }
                return _flagFilter;
            }

            set
            {
                if (value == null)
                {
                    _flagFilter = new ReportFilterFlags();
                    return; 
                }
                _flagFilter = value.DeepClone(); 
            }
        }

        private ReportFilterLocations _locationFilters;
        /// <summary>
        /// Workstation location filter
        /// </summary>
        public ReportFilterLocations LocationFilter
        {
            get
            {
                if(_locationFilters == null)
                {
                    _locationFilters = new ReportFilterLocations(); 
                }
                return _locationFilters; 
            }

            set
            {
                if(value == null)
                {
                    _locationFilters = new ReportFilterLocations();
                    return; 
                }
                _locationFilters = value.DeepClone(); 
            }
        }

        private ReportFilterLookupSearchFields _searchFieldFilter;
        /// <summary>
        /// Filter on lookup search fields, written under SearchFieldFilters and read from that name
        /// or either of two older names.
        /// </summary>
        public ReportFilterLookupSearchFields SearchFieldFilter
        {
            get
            {
                if (_searchFieldFilter == null)
                {
                    _searchFieldFilter = new ReportFilterLookupSearchFields();
                }
                return _searchFieldFilter;
            }

            set
            {
                if (value == null)
                {
                    _searchFieldFilter = new ReportFilterLookupSearchFields();
                    return;
                }
                _searchFieldFilter = value.DeepClone();
            }
        }

        private ReportFilterLookupSearchFields _hostBorrowerSearchFieldFilter;
        /// <summary>
        /// A second, separate instance of the same filter type, kept apart from SearchFieldFilter
        /// and written and read only under HostBorrowerReportFieldFilters.
        /// </summary>
        public ReportFilterLookupSearchFields HostBorrowerSearchFieldFilter
        {
            get
            {
                if (_hostBorrowerSearchFieldFilter == null)
                {
                    _hostBorrowerSearchFieldFilter = new ReportFilterLookupSearchFields();
                }
                return _hostBorrowerSearchFieldFilter;
            }

            set
            {
                if (value == null)
                {
                    _hostBorrowerSearchFieldFilter = new ReportFilterLookupSearchFields();
                    return;
                }
                _hostBorrowerSearchFieldFilter = value.DeepClone();
            }
        }
        
        private ReportFilterSessions _sessionFilter;
        /// <summary>
        /// Session name(workstation name) filter
        /// </summary>
        public ReportFilterSessions SessionFilter
        {
            get
            {
                if(_sessionFilter == null)
                {
                    _sessionFilter = new ReportFilterSessions();
                }
                return _sessionFilter;
            }

            set
            {
                if(value == null)
                {
                    _sessionFilter = new ReportFilterSessions();
                    return; 
                }
                _sessionFilter = value.DeepClone();
            }
        }

        private ReportFilterUsers _userFilter;
        /// <summary>
        /// User filter
        /// </summary>
        public ReportFilterUsers UserFilter
        {
            get
            {
                if (_userFilter == null)
                {
                    _userFilter = new ReportFilterUsers();
                }
                return _userFilter;
            }

            set
            {
                if (value == null)
                {
                    _userFilter = new ReportFilterUsers();
                    return;
                }
                _userFilter = value.DeepClone();
            }
        }

        /// <summary>
        /// Constructor to initialize fields
        /// </summary>
        public ReportFilters()
        {
            // Every field starts as a default instance, so a new ReportFilters needs no setup
            // before use and writes all ten child elements.
            _actionFilter = new ReportFilterActions();
            _cardSourceFilter = new ReportFilterCardSources();
            _dateFilter = new ReportFilterDate();
            _columnFilter = new ReportFilterDbColumns();
            _flagFilter = new ReportFilterFlags();
            _locationFilters = new ReportFilterLocations();
            _searchFieldFilter = new ReportFilterLookupSearchFields();
            _hostBorrowerSearchFieldFilter = new ReportFilterLookupSearchFields();
            _sessionFilter = new ReportFilterSessions();
            _userFilter = new ReportFilterUsers(); 
        }

        /// <inheritdoc />
        #region IXmlData
        public override string XmlTag
        {
            // Element name returned as this class's XML tag.
            get { return "ReportFilters"; } 
        }

        /// <inheritdoc />
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Each case reads into the instance returned by the getter, so the child is filled in
            // place rather than replaced; element names not listed here are ignored.
            switch (currentElement)
            {
                case "DateFilter":
                // The second label in each pair is an alternative element name accepted alongside
                // the current one; WriteXml never emits these alternatives.
                case "AdminLogChoiceDate":
                    DateFilter.ReadXml(reader);
                    break;

                case "ActionFilter":
                case "AdminLogChoiceAction":
                    ActionFilter.ReadXml(reader); 
                    break;

                case "SessionFilter":
                case "AdminLogChoiceSession":
                    SessionFilter.ReadXml(reader);
                    break;

                case "LocationFilter":
                case "AdminLogChoiceLocation":
                    LocationFilter.ReadXml(reader);
                    break;
                case "CardSourceFilter":
                case "AdminLogChoiceCardSource":
                    CardSourceFilter.ReadXml(reader);
                    break;

                case "UserFilter":
                case "AdminLogChoiceUser":
                    UserFilter.ReadXml(reader);
                    break;

                case "ColumnFilter":
                // Unlike the other alternatives this one carries a cls prefix, and it must match
                // exactly to be recognised.
                case "clsAdminLogChoiceColumn":
                    ColumnFilter.ReadXml(reader);
                    break;

                case "FlagFilter":
                case "AdminLogChoiceFlag":
                    FlagFilter.ReadXml(reader);
                    break;

                // Three names map to the search field filter; only SearchFieldFilters is written
                // back.
                case "SearchFieldFilters":
                case "ReportFieldFilters":
                case "AdminLogRFFilters":
                    SearchFieldFilter.ReadXml(reader);
                    break;

                // Only one element name maps to this filter, unlike the others.
                case "HostBorrowerReportFieldFilters":
                    HostBorrowerSearchFieldFilter.ReadXml(reader);
                    break; 
            }
        }

        /// <summary>
        /// Children are written in a fixed order that differs from the field order; because
        /// ReadXmlElement matches by name, not position, the order does not affect reading.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteClass<ReportFilterDate>("DateFilter", DateFilter);
            xmlClassWriter.WriteClass<ReportFilterActions>("ActionFilter", ActionFilter);
            xmlClassWriter.WriteClass<ReportFilterSessions>("SessionFilter", SessionFilter);
            xmlClassWriter.WriteClass<ReportFilterLocations>("LocationFilter", LocationFilter);
            xmlClassWriter.WriteClass<ReportFilterCardSources>("CardSourceFilter", CardSourceFilter);
            xmlClassWriter.WriteClass<ReportFilterUsers>("UserFilter", UserFilter);
            xmlClassWriter.WriteClass<ReportFilterDbColumns>("ColumnFilter", ColumnFilter);
            xmlClassWriter.WriteClass<ReportFilterFlags>("FlagFilter", FlagFilter);
            // SearchFieldFilters is among the names ReadXmlElement accepts, so a written file
            // reads back into the same property.
            xmlClassWriter.WriteClass<ReportFilterLookupSearchFields>("SearchFieldFilters", SearchFieldFilter);
            xmlClassWriter.WriteClass<ReportFilterLookupSearchFields>("HostBorrowerReportFieldFilters", HostBorrowerSearchFieldFilter);
        }
        #endregion

        public override ReportFilters DeepClone()
        {
            // Each child is cloned here and then cloned again by its property setter, so the new
            // object holds clones of clones.
            return new ReportFilters
            {
                DateFilter = DateFilter.DeepClone(),
                ActionFilter = ActionFilter.DeepClone(),
                SessionFilter = SessionFilter.DeepClone(),
                LocationFilter = LocationFilter.DeepClone(),
                CardSourceFilter = CardSourceFilter.DeepClone(),
                UserFilter = UserFilter.DeepClone(),
                ColumnFilter = ColumnFilter.DeepClone(),
                FlagFilter = FlagFilter.DeepClone(),
                SearchFieldFilter = SearchFieldFilter.DeepClone(),
                HostBorrowerSearchFieldFilter = HostBorrowerSearchFieldFilter.DeepClone()
            }; 
        }
    }

    /// <summary>
    /// Session filter for the Report Filters.
    /// </summary>
    public class ReportFilterSessions : DalladexBaseClass<ReportFilterSessions>
    {
        /// <summary>
        /// ComVisible exposes the enum to COM clients.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(true)]
        public enum LogChoiceSession
        {
            /// <summary>
            /// Value 0, also the constructor's choice; GetSqlString then generates no session
            /// condition.
            /// </summary>
            AllSessions,
            /// <summary>
            /// Value 1; GetSqlString builds a condition from SessionList.
            /// </summary>
            SelectedSessions
        }
        public LogChoiceSession SessionOption { get; set; }
        /// <summary>
        /// Names compared against logPerson.SessionName; the list is consulted only when
        /// SessionOption is SelectedSessions.
        /// </summary>
        public List<string> SessionList { get; set; }

        /// <summary>
        /// Constructor to initialize values
        /// </summary>
        public ReportFilterSessions()
        {
            // With these defaults a fresh filter places no restriction on sessions and carries an
            // empty, non-null list.
            SessionOption = LogChoiceSession.AllSessions;
            SessionList = new List<string>();
        }

        /// <summary>
        /// Gets a formatted string for the session list.
        /// </summary>
        public string GetSqlString()
        {
            // An empty string stands for no restriction on sessions.
            string strSessions = string.Empty; 
            if (SessionOption == LogChoiceSession.AllSessions)
            {
                return strSessions;
            }

            // Example: the list ["WS1", "O'Neil"] builds "(logPerson.SessionName='WS1') OR
            // (logPerson.SessionName='O''Neil')" before it is wrapped.
            foreach (string session in SessionList)
            {
                // " OR " goes only between terms, never before the first one.
                if (!string.IsNullOrEmpty(strSessions))
                {
                    strSessions = strSessions + " OR ";
                }

                // Doubling single quotes keeps a name that contains an apostrophe inside the SQL
                // string literal; a null entry concatenates as an empty string, giving
                // SessionName=''.
                string escapedSession = session == null ? null : session.Replace("'", "''");
                strSessions = strSessions + "(logPerson.SessionName='" + escapedSession + "')";
            }

            // With SelectedSessions and an empty list, the empty string is what gets passed here.
            return Queries.EncaseSqlStringInParenthesis(strSessions);
        }

        /// <inheritdoc />
        #region IXmlData
        public override string XmlTag
        {
            get { return "ReportFilterSessions"; }
        }

        /// <inheritdoc />
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Sessions may arrive either as one SelectedSessionsList element or as separate Item1
            // to Item50 elements, and both forms add to the same SessionList.
            switch (currentElement)
            {
                case "SessionOption":
                    {
                        // The value read replaces SessionOption outright.
                        SessionOption = reader.ReadEnum(LogChoiceSession.AllSessions);
                        break;
                    }

                case "SelectedSessionsList":
                    {
                        // Items are appended to the existing list, which the constructor leaves
                        // empty, so reading into a new instance yields just the file's entries.
                        XmlSimpleListReader.ProcessList(reader, SessionList, "item");
                        break;
                    }
                // One element per session, capped at fifty; Item51 or any higher number falls
                // through the switch and is dropped.
                case "Item1":
                case "Item2":
                case "Item3":
                case "Item4":
                case "Item5":
                case "Item6":
                case "Item7":
                case "Item8":
                case "Item9":
                case "Item10":
                case "Item11":
                case "Item12":
                case "Item13":
                case "Item14":
                case "Item15":
                case "Item16":
                case "Item17":
                case "Item18":
                case "Item19":
                case "Item20":
                case "Item21":
                case "Item22":
                case "Item23":
                case "Item24":
                case "Item25":
                case "Item26":
                case "Item27":
                case "Item28":
                case "Item29":
                case "Item30":
                case "Item31":
                case "Item32":
                case "Item33":
                case "Item34":
                case "Item35":
                case "Item36":
                case "Item37":
                case "Item38":
                case "Item39":
                case "Item40":
                case "Item41":
                case "Item42":
                case "Item43":
                case "Item44":
                case "Item45":
                case "Item46":
                case "Item47":
                case "Item48":
                case "Item49":
                case "Item50":
                    // Entries keep the order they appear in the document, not the numeric order of
                    // their Item suffix.
                    SessionList.Add(reader.ReadString());            
                    break; 
            }
        }

        /// <summary>
        /// Only the SelectedSessionsList form is written, so a file read in the ItemN layout is
        /// saved back in the list layout.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The option and the list are both saved regardless of each other, so names chosen
            // earlier survive a save while AllSessions is selected.
            xmlClassWriter.WriteEnum("SessionOption", SessionOption);
            xmlClassWriter.WriteSimpleList("SelectedSessionsList", SessionList, "item"); 
        }
        #endregion

        /// <inheritdoc />
        public override ReportFilterSessions DeepClone()
        {
            // The list is copied so that adding or removing names on the clone leaves this
            // instance's list unchanged; the strings themselves are immutable and can be shared.
            var sessionList = new List<string>();
            foreach (var session in SessionList)
            {
                sessionList.Add(session); 
            }
            return new ReportFilterSessions
            {
                SessionOption = SessionOption,
                SessionList = sessionList
            }; 
        }
    }
}
