/*
 * Holds two lists of key/value search criteria for a watch list and answers whether they are
 * mapped, valid and filled in. Subclasses decide validity and required fields for each list.
 * Values from card XML are loaded into both lists, and the distinct non-empty values can be
 * listed. Both lists are read from and written to XML under their own element names.
 */
using System.Collections.Generic;
using System.Xml;
using SyneRa;

namespace Dalladex.WatchListManager.Utilities
{
    public abstract class WatchListSearchData : DalladexBaseClass<WatchListSearchData>
    {
        #region Constants
        public const string DefaultXmlTagText = "SearchData";
        #endregion Constants

        #region Private
        protected WatchListSearchData()
        {
            SearchCriteria1 = new List<DalladexKeyValuePair<string, string>>();
            SearchCriteria2 = new List<DalladexKeyValuePair<string, string>>();
        }

        /// <summary>
        /// Called once per criteria list by the public overload, with this object's list first and
        /// the original mappings' matching list second.
        /// </summary>
        protected abstract bool AreRequiredFieldsEntered(List<DalladexKeyValuePair<string, string>> searchCriteria, List<DalladexKeyValuePair<string, string>> fieldMappings);
        protected abstract bool AreCriteriaMappingsValid(List<DalladexKeyValuePair<string, string>> searchCriteria);
        #endregion Private

        #region Public
        public List<DalladexKeyValuePair<string, string>> SearchCriteria1 { get; set; }
        public List<DalladexKeyValuePair<string, string>> SearchCriteria2 { get; set; }

        /// <summary>
        /// True when either list has at least one mapped item, so one usable list is enough.
        /// </summary>
        public virtual bool AreWatchListFieldsMapped()
        {
            return DalladexKeyValuePairUtilities.AreAnyListItemsMapped(SearchCriteria1) ||
                   DalladexKeyValuePairUtilities.AreAnyListItemsMapped(SearchCriteria2);
        }

        /// <summary>
        /// Both lists must pass the subclass check.
        /// </summary>
        public virtual bool AreFieldMappingsValid()
        {
            return AreCriteriaMappingsValid(SearchCriteria1) &&
                   AreCriteriaMappingsValid(SearchCriteria2);
        }

        public virtual bool AreRequiredFieldsEntered(WatchListSearchData originalMappings)
        {
            return AreRequiredFieldsEntered(SearchCriteria1, originalMappings.SearchCriteria1) &&
                   AreRequiredFieldsEntered(SearchCriteria2, originalMappings.SearchCriteria2);
        }

        /// <summary>
        /// A null document is ignored; otherwise both lists are filled from the same document.
        /// </summary>
        public void LoadSearchData(XmlDocument cardData)
        {
            if(cardData == null)
                return;

            MiscUtilities.LoadSearchData(SearchCriteria1, cardData);
            MiscUtilities.LoadSearchData(SearchCriteria2, cardData);
        }

        /// <summary>
        /// Returns values in first-seen order, list 1 before list 2, skipping null, empty and
        /// repeated values. For example, values "A", "", "B" and "B", "C" give "A", "B", "C". The
        /// comparison is case-sensitive.
        /// </summary>
        public List<string> GetUniqueCriteriaValueList()
        {
            var retVal = new List<string>();
            for (var i = 0; i < SearchCriteria1.Count; i++)
            {
                var val = SearchCriteria1[i].Value;
                if (!string.IsNullOrEmpty(val) && !retVal.Contains(val))
                    retVal.Add(val);
            }
            for (var i = 0; i < SearchCriteria2.Count; i++)
            {
                var val = SearchCriteria2[i].Value;
                if (!string.IsNullOrEmpty(val) && !retVal.Contains(val))
                    retVal.Add(val);
            }

            return retVal;
        }

        #endregion Public

        #region DalladexBaseClass
        public override string XmlTag
        {
            get { return DefaultXmlTagText; }
        }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "SearchCriteria1":
                    XmlListReader<DalladexKeyValuePair<string, string>>.ProcessList(reader, SearchCriteria1);
                    break;
                case "SearchCriteria2":
                    XmlListReader<DalladexKeyValuePair<string, string>>.ProcessList(reader, SearchCriteria2);
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteList("SearchCriteria1", SearchCriteria1);
            xmlClassWriter.WriteList("SearchCriteria2", SearchCriteria2);
        }

        #endregion DalladexBaseClass
        #region Public
        /// <summary>
        /// Appends copies of every pair to cloneItem's lists and returns cloneItem. Pass an object
        /// with empty lists, such as a newly constructed one; otherwise its existing entries stay
        /// ahead of the copies.
        /// </summary>
        public WatchListSearchData DeepClone(WatchListSearchData cloneItem)
        {
            for (int i = 0; i < SearchCriteria1.Count; i++)
            {
                cloneItem.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>(SearchCriteria1[i],
                                                                                    "DalladexKeyValuePair"));
            }

            for (int i = 0; i < SearchCriteria2.Count; i++)
            {
                cloneItem.SearchCriteria2.Add(new DalladexKeyValuePair<string, string>(SearchCriteria2[i],
                                                                                    "DalladexKeyValuePair"));
            }
            return cloneItem;
        }
        #endregion Public
    }
}
