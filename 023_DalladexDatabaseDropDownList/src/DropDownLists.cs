/*
 * Keeps all drop-down list definitions in a serializable dictionary keyed by list name.
 * ReadXmlNode builds it from the older XML layout, AddDropDownListDesc and RemoveDropDownList edit
 * it, and IsSameAs compares two sets value by value in dictionary order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Database.DropDownList
{
    [Serializable]
    public sealed class DropDownLists
    {
        /// <summary>
        /// Name of the element wrapped around the serialized object on write and searched for on
        /// read.
        /// </summary>
        public const string SaveTag = "NewDropDownLists";

        public SerializableDictionary<string, DropDownListProperties> Lists
        {
            get;
            set;
        }

        public DropDownLists()
        {
            Lists = new SerializableDictionary<string, DropDownListProperties>();
        }

        public DropDownLists(DropDownLists dropDownLists)
        {
            if (dropDownLists == null)
                Lists = new SerializableDictionary<string, DropDownListProperties>();
            else
                Lists = new SerializableDictionary<string, DropDownListProperties>(dropDownLists.Lists);
        }

        public DropDownListProperties GetDropDownListProperties(string origListName)
        {
            return Lists.ContainsKey(origListName) ? Lists[origListName] : null;
        }

        /// <summary>
        /// Removes the entry under the old name and then stores the list under properties.Name.
        /// Renaming "Colors" to "Shades" leaves only "Shades", and a list already named "Shades" is
        /// overwritten.
        /// </summary>
        public void AddDropDownListDesc(string origListName, DropDownListProperties properties)
        {
            if (!string.IsNullOrEmpty(origListName) && Lists.ContainsKey(origListName))
                Lists.Remove(origListName);

            Lists[properties.Name] = properties;
        }

        internal int GetNumberOfDropDownListDescs()
        {
            return Lists.Count;
        }

        internal DropDownListProperties GetDropDownListDescAtIndex(int i)
        {
            // The index is one-based: i = 1 picks the first key in dictionary enumeration order,
            // and i = 0 throws.
            string keyNameAtIndex = Lists.Keys.ToList()[(i - 1)];
            return Lists[keyNameAtIndex];
        }

        internal void AssignObject(DropDownLists tmpDropDownLists)
        {
            Lists = new SerializableDictionary<string, DropDownListProperties>(tmpDropDownLists.Lists);
        }

        public void ReadXmlNode(XmlNode node)
        {
            if (node == null)
                return;

            // Accepts either a node with a DropDownLists child or one without it, then descends
            // into an ArrayList child.
            var dLNode = node.SelectSingleNode("DropDownLists") ?? node;
            dLNode = dLNode.SelectSingleNode("ArrayList");

            // A missing ArrayList child or a repeated list name throws inside this block.
            // HandleException decides whether to rethrow; if it does not, the items added before
            // the failure stay.
            try
            {
                var dLNodeList = dLNode.SelectNodes("Item");

                if (dLNodeList == null)
                    return;

                foreach (XmlNode dDLNode in dLNodeList)
                {
                    var dropDownListProperties = new DropDownListProperties();
                    dropDownListProperties.ReadXmlNode(dDLNode);
                    Lists.Add(dropDownListProperties.Name, dropDownListProperties);
                }
            }
            catch (Exception exception)
            {
                if (exception.HandleException()) throw;
            }
        }

        public void RemoveDropDownList(string name)
        {
            if (Lists.ContainsKey(name))
                Lists.Remove(name);
        }

        /// <summary>
        /// Pairs values by enumeration position and never compares keys, so the same lists in a
        /// different order compare as unequal.
        /// </summary>
        public bool IsSameAs(DropDownLists dropDownLists)
        {
            if (dropDownLists == null)
                return false;

            if (Lists.Count != dropDownLists.Lists.Count)
                return false;

            var firstList = Lists.Values.ToList();
            var secondList = dropDownLists.Lists.Values.ToList();

            for (var i = 0; i < firstList.Count; i++)
                if (!firstList[i].IsSameAs(secondList[i]))
                    return false;

            return true;
        }
    }
}
