/*
 * Keeps three search-mode flags for a workstation task and saves them as XML. When the Features
 * check reports that networking is not allowed, each getter returns true whatever was stored.
 * IsSameAs and WriteXml both read through those getters, so in that case they see true, and saving
 * writes true over a stored false. The setters always store the value they are given.
 */
using SyneRa;
using SyneRa.Extensions;
using System.Windows.Forms;
using System.Xml;

namespace Dalladex.WorkstationTaskSettings
{
    public class TaskSearchSettings : DalladexBaseClass<TaskSearchSettings>
    {
        #region Properties

        public override string XmlTag => "TaskSearchSettings";

        /// <summary>
        /// These fields hold the last assigned values; the getters return them only when networking
        /// is allowed.
        /// </summary>
        private bool _searchByFields;
        private bool _showMultipleMatches;
        private bool _searchByList;

        public bool SearchByFields
        {
            get
            {
                // Example: with networking not allowed and SearchByFields set to false, reading
                // SearchByFields gives true.
                if (!Features.Instance().AllowNetworking()) return true;
                return _searchByFields;
            }
            set { _searchByFields = value; }
        }
        public bool ShowMultipleMatches
        {
            get
            {
                if (!Features.Instance().AllowNetworking()) return true;
                return _showMultipleMatches;
            }
            set { _showMultipleMatches = value; }
        }
        public bool SearchByList
        {
            get
            {
                if (!Features.Instance().AllowNetworking()) return true;
                return _searchByList;
            }
            set { _searchByList = value; }
        }
        private const int DefaultAutoProceedDelay = 5;
        #endregion

        #region Constructor

        /// <summary>
        /// The defaults are true, the same as the read fallbacks, so stored and reported values
        /// agree from the start whether or not networking is allowed.
        /// </summary>
        public TaskSearchSettings()
        {
            // Set default values
            SearchByFields = true;
            ShowMultipleMatches = true;
            SearchByList = true;
        }

        #endregion

        #region Save & Load

        /// <summary>
        /// A method to compare class instances
        /// </summary>
        public bool IsSameAs(TaskSearchSettings settings)
        {
            // Compares reported values, so two objects whose stored flags differ compare as the
            // same when networking is not allowed.
            if (SearchByFields != settings.SearchByFields) return false;
            if (ShowMultipleMatches != settings.ShowMultipleMatches) return false;
            if (SearchByList != settings.SearchByList) return false;
            return true;
        }



        /// <summary>
        /// A method to read an xml element of class
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Element names without a case are ignored.
            switch (currentElement)
            {
                case "SearchByFields":
                    SearchByFields = reader.ReadBool(true);
                    break;
                case "ShowMultipleMatches":
                    ShowMultipleMatches = reader.ReadBool(true);
                    break;
                case "SearchByList":
                    SearchByList = reader.ReadBool(true);
                    break;
            }
        }

        /// <summary>
        /// A method to build the xml string of class
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteBool("SearchByFields", SearchByFields);
            xmlClassWriter.WriteBool("ShowMultipleMatches", ShowMultipleMatches);
            xmlClassWriter.WriteBool("SearchByList", SearchByList);
        }
        #endregion
    }
}
