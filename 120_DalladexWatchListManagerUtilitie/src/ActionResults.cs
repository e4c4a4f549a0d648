/*
 * Holds the outcome of a watch list check: separate result codes and error messages for the
 * database and online sides, plus the list of fields that were searched. A driver writes only one
 * side, chosen by its result-code flag. WriteXml serializes all five values as child elements.
 */
using System.Collections.Generic;
using System.Xml;
using SyneRa;

namespace Dalladex.WatchListManager.Utilities
{
    public class ActionResults : DalladexBaseClass<ActionResults>
    {
        public WatchListResultCodes DatabaseResultCode { get; set; }
        public WatchListResultCodes OnlineResultCode { get; set; }
        public List<string> SearchedFields { get; set; }
        public string DatabaseErrorMessage { get; set; }
        public string OnlineErrorMessage { get; set; }

        /// <summary>
        /// Both codes start as PersonNotOnWatchList, so a side that is never checked reports that
        /// value rather than an error. Messages start empty, not null.
        /// </summary>
        public ActionResults()
        {
            DatabaseResultCode = WatchListResultCodes.PersonNotOnWatchList;
            OnlineResultCode = WatchListResultCodes.PersonNotOnWatchList;
            SearchedFields = new List<string>();
            DatabaseErrorMessage = "";
            OnlineErrorMessage = "";
        }

        #region DalladexBaseClass
        public override string XmlTag
        {
            get { return "ActionResults"; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // implemented to satisfy interface requirements
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // Codes are written as their integer enum values.
            xmlClassWriter.WriteNumber("DatabaseResultCode", (int)DatabaseResultCode);
            xmlClassWriter.WriteNumber("OnlineResultCode", (int)OnlineResultCode);
            xmlClassWriter.WriteString("DatabaseErrorMessage", DatabaseErrorMessage);
            xmlClassWriter.WriteString("OnlineErrorMessage", OnlineErrorMessage);
            xmlClassWriter.WriteRaw(MiscUtilities.WriteStringListToXml("SearchedFields", SearchedFields));
        }

        #endregion DalladexBaseClass

        #region DalladexBaseClass
        /// <summary>
        /// The clone gets a new SearchedFields list holding the same strings, so adding to the
        /// clone's list leaves this one unchanged.
        /// </summary>
        public ActionResults DeepClone()
        {
            return new ActionResults
            {
                DatabaseErrorMessage = DatabaseErrorMessage, 
                DatabaseResultCode = DatabaseResultCode, 
                OnlineErrorMessage = OnlineErrorMessage, 
                OnlineResultCode = OnlineResultCode,
                SearchedFields = new List<string>(SearchedFields)
            };
        }
        #endregion DalladexBaseClass
    }
}
