/*
 * Holds the cardholder-group filter for a log report: which groups to include, the chosen group
 * ids, and an override flag. GetSqlString turns the chosen option into an OR-joined condition on
 * the card source id column. SynchronizeSelection trims the chosen ids to the ones a workstation
 * offers. The XML members save and restore the filter. DeepClone copies it and drops every id that
 * is zero or negative.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Reports
{
    public class ReportFilterCardSources : DalladexBaseClass<ReportFilterCardSources>
    {
        [ComVisible(true)]
        public enum LogChoiceCardSources
        {
            CurrentCardholderGroup,
            AllCardholderGroups,
            SelectedCardholderGroups
        }

        public LogChoiceCardSources CardSourceOption { get; set; }

        /// <summary>
        /// These ids are used for the SQL only when CardSourceOption is SelectedCardholderGroups.
        /// The other options ignore them.
        /// </summary>
        public List<int> CardSourceList { get; set; }

        /// <summary>
        /// Within this class the flag is only compared, written to XML, read back and cloned.
        /// </summary>
        public bool AllowOverride { get; set; }

        public ReportFilterCardSources()
        {
            // A new filter defaults to all groups with an empty selection, and AllowOverride
            // starts out false.
            CardSourceOption = LogChoiceCardSources.AllCardholderGroups;
            CardSourceList = new List<int>();
        }

        public bool IsSameAs(ReportFilterCardSources cardSourceChoice)
        {
            if (CardSourceOption != cardSourceChoice.CardSourceOption)
            {
                return false;
            }

            if (AllowOverride != cardSourceChoice.AllowOverride)
            {
                return false;
            }

            // Equal counts plus the containment loop below make the comparison ignore order, so
            // [3,7] matches [7,3]. Only containment is checked, so repeated ids such as [1,1]
            // against [1,2] also compare equal.
            if (cardSourceChoice.CardSourceList == null || CardSourceList.Count != cardSourceChoice.CardSourceList.Count)
            {
                return false;
            }

            for (int i = 0; i < CardSourceList.Count; i++)
            {
                if (!cardSourceChoice.CardSourceList.Contains(CardSourceList[i]))
                {
                    return false;
                }
            }

            return true;
        }

        public void AddCardSourceToSelection(int id)
        {
            // Ids of zero or less are ignored. Together with the Contains check, this keeps the
            // list free of duplicates and non-positive ids when it is built through this method.
            if (id <= 0)
            {
                return;
            }

            if (CardSourceList.Contains(id))
            {
                return;
            }

            CardSourceList.Add(id);
        }

        public void RemoveCardSourceFromSelection(int id)
        {
            if (id <= 0)
            {
                return;
            }

            // List.Remove deletes only the first match and does nothing if the id is absent.
            CardSourceList.Remove(id);
        }

        public void SynchronizeSelection(List<int> workstationCardSourceIds)
        {
            if (workstationCardSourceIds == null)
            {
                return;
            }

            // With the all-groups option the list plays no part in the SQL, so it is left
            // untouched.
            if (CardSourceOption == LogChoiceCardSources.AllCardholderGroups)
            {
                return;
            }

            // The loop walks over a copy because removing items from the list being enumerated
            // would throw. Example: a selection of [2,5,9] with workstation ids [2,9] becomes
            // [2,9].
            foreach (int cardsourceId in new List<int>(CardSourceList))
            {
                if (!workstationCardSourceIds.Contains(cardsourceId))
                {
                    CardSourceList.Remove(cardsourceId);
                }
            }
        }

        public string GetSqlString(long currentCardSourceId, bool generateForCharts, List<int> availableCardSourceIds)
        {
            string returnValue = string.Empty;

            // Chart queries filter on the card source table's own ID. Log queries filter on the
            // log row's CardSourceID.
            string cardSourceColName = generateForCharts ? "cardSource.ID" : "logPerson.CardSourceID";

            switch (CardSourceOption)
            {
                case LogChoiceCardSources.AllCardholderGroups:
                    // "All groups" is expressed as an explicit list of the ids passed in, not as
                    // an absent condition. A null or empty availableCardSourceIds therefore yields
                    // an empty condition.
                    returnValue = GetSelectedCardSourceSqlString(availableCardSourceIds, cardSourceColName);
                    break;

                case LogChoiceCardSources.SelectedCardholderGroups:
                    returnValue = GetSelectedCardSourceSqlString(CardSourceList, cardSourceColName);
                    break;

                case LogChoiceCardSources.CurrentCardholderGroup:
                    // Example: currentCardSourceId 4 gives "(logPerson.CardSourceID=4)", or
                    // "(cardSource.ID=4)" for charts.
                    returnValue = "(" + cardSourceColName + "=" + currentCardSourceId + ")";
                    break;
            }

            // Every branch, including an empty result, goes through EncaseSqlStringInParenthesis
            // before it is returned.
            return Queries.EncaseSqlStringInParenthesis(returnValue);
        }

        /// <summary>
        /// Joins one equality term per id with OR. For example, [3,7] gives "(col=3) OR (col=7)". A
        /// null list and an empty list both return an empty string.
        /// </summary>
        private string GetSelectedCardSourceSqlString(List<int> cardSourceIds, string cardSourceColName)
        {
            string returnValue = string.Empty;

            if (cardSourceIds == null)
            {
                return string.Empty;
            }

            foreach (int cardSourceId in cardSourceIds)
            {
                if (!string.IsNullOrEmpty(returnValue))
                {
                    returnValue += " OR ";
                }

                returnValue = returnValue + "(" + cardSourceColName + "=" + cardSourceId + ")";
            }

            return returnValue;
        }

        #region XML

        public override string XmlTag
        {
            get { return "ReportFilterCardSources"; }
        }

        /// <summary>
        ///     Reads a class value from the xml file.
        /// </summary>
        /// <param name="reader">The open XmlReader.</param>
        /// <param name="currentElement">The XML element being processed.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Element names here must match those written by WriteXml. Unknown elements fall
            // through the switch and are ignored.
            switch (currentElement)
            {
                case "CardSourceOption":
                    CardSourceOption = reader.ReadEnum<LogChoiceCardSources>(LogChoiceCardSources.AllCardholderGroups);
                    break;

                case "SelectedCardSources":
                    // A fresh list replaces the current one. Any ids already added from Item
                    // elements earlier in the same read are discarded, so the order of elements
                    // matters.
                    CardSourceList = new List<int>();
                    XmlSimpleListReader.ProcessList(reader, CardSourceList, "item");
                    break;

                case "AllowOverride":
                    AllowOverride = reader.ReadBool(false);
                    break;

                // Item1 to Item32 each add one id to the existing list, with 0 as the fallback
                // value. WriteXml never writes these elements. A 0 added here stays in the list
                // until DeepClone filters it out.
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
                    CardSourceList.Add(reader.ReadInt(0));
                    break;
            }
        }

        /// <summary>
        ///     Writes class variable to the given XmlClassWriter. This list MUST be updated if new properties are added. (can be removed post Rev 7.30)
        /// </summary>
        /// <param name="xmlClassWriter">The open XmlClassWriter object.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("CardSourceOption", CardSourceOption);
            // The list is saved under SelectedCardSources, which is the name ReadXmlElement
            // expects for the list form.
            xmlClassWriter.WriteSimpleList("SelectedCardSources", CardSourceList, "item");
            xmlClassWriter.WriteBool("AllowOverride", AllowOverride);
        }

        /// <summary>
        ///     Performs a deep clone of this object.<para> If the object will be used as base-class /</para>
        ///     abstract object it is ABSOLUTELY ESSENTIAL that the Clone() method is overriden in all derived classes to perform a true deep-clone.
        ///     <para>&#160;</para><para> Any object that is derived from this base class, should therefore include</para>
        ///     <para>public override Authorizations Clone()</para>
        ///     <para>Since the DalladexBaseClass object is derived from System.ICloneable,</para>
        ///     <para>performing the normal MemberwiseClone will only clone the base-class members (in this case, those lacking).</para>
        ///     <para>That is, MemberwiseClone will execute a shallow-copy of the object.</para>
        /// </summary>
        /// <returns>cloned object</returns>
        public override ReportFilterCardSources DeepClone()
        {
            // The clone gets a new list, so changing either object's selection does not affect the
            // other. Ids of zero or less are dropped, which removes the 0 fallbacks that reading
            // Item elements can add.
            List<int> newCardSourceList = new List<int>();
            foreach (int id in CardSourceList)
            {
                if (id > 0)
                {
                    newCardSourceList.Add(id);
                }
            }

            return new ReportFilterCardSources
            {
                CardSourceOption = CardSourceOption,
                CardSourceList = newCardSourceList,
                AllowOverride = AllowOverride
            };
        }

        #endregion
    }
}
