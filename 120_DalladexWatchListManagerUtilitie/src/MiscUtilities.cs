/*
 * Static helpers with no shared state that convert watchlist data between lists and XML. A string
 * list is written as a Collection element holding a Count and numbered Item children under a
 * caller-chosen tag, and read back from that same shape. Search criteria are filled from a record
 * document by treating each criterion's value as a column name and swapping in that column's text.
 * A separate helper merges string lists, skipping empty entries and ones already present.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.WatchListManager.Utilities
{
	// Miscellaneous utilities that are helpful even if the entire lib isn't used.
	[System.Runtime.InteropServices.ComVisible(false)]
	public static class MiscUtilities
	{
		public const string XmlNodeCardSourceProperties = "cardsourceproperties";
		public const string XmlNodeCardSourceName = "cardsourcename";
		public const string XmlNodeDbColumn = "databasecolumn";
		public const string XmlNodeRecordValues = "recordvalues";
		public const string XmlAttributeColumnName = "columnname";
		public const string XmlFirstName = "FirstName";
		public const string XmlLastName = "LastName";

		/*********************************************************************/
		public static string WriteStringListToXml(string saveTag, List<string> stringList)
		{
			string xml;
			using (StringWriter sw = new StringWriter())
			{
				XmlWriterSettings xws = new XmlWriterSettings() { Indent = true, OmitXmlDeclaration = true };
				using (XmlWriter xw = XmlWriter.Create(sw, xws))
				{
					xw.WriteStartElement(saveTag);

					xw.WriteStartElement("Collection");
					// Example: saveTag "Fields" with ["A","B"] gives Fields/Collection containing
					// Count 2, Item0 A and Item1 B.
					var n = stringList.Count;
					xw.WriteElementString("Count", n.ToString(CultureInfo.InvariantCulture));
					for (int i = 0; i < n; i++)
					{
						xw.WriteElementString("Item" + i, stringList[i]);
					}
					xw.WriteEndElement();	// </ Collection>

					xw.WriteEndElement();	// </saveTag>
					// Closing flushes the writer, so the StringWriter holds the finished XML
					// before it is read.
					xw.Close();
					xml = sw.ToString();
				}
			}
			return xml;
		}

		/*********************************************************************/
		public static List<string> ReadStringListFromXml(XmlNode node)
		{
			if (node == null)
			{
				// A null node yields null, while a missing Collection or Count yields an empty
				// list, so callers can tell the two cases apart.
				return null;
			}

			List<string> strList = new List<string>();
			var collectionNode = node.SelectSingleNode("Collection");
			if (collectionNode == null)
			{
				return strList;
			}
			var countNode = collectionNode.SelectSingleNode("Count");
			if (countNode == null)
			{
				return strList;
			}
			// int.Parse throws on a non-numeric Count; an Item missing for some index is skipped,
			// so the list can be shorter than Count.
			var count = int.Parse(countNode.InnerText);

			for (int i = 0; i < count; i++)
			{
				var itemNode = collectionNode.SelectSingleNode("Item" + i);
				if (itemNode != null)
				{
					strList.Add(itemNode.InnerText);
				}
			}

			return strList;
		}

		/*********************************************************************/
		public static void LoadSearchData(List<DalladexKeyValuePair<string, string>> watchListCriteria, XmlDocument cardData)
		{
			if (watchListCriteria == null || cardData == null)
			{
				return;
			}

			for (int i = 0; i < watchListCriteria.Count; i++)
			{
				try
				{
					// The criterion's Value goes in as a column name and is overwritten in place
					// with that column's text, or with an empty string when the column isn't
					// found.
					string colValue = GetRecordColumnValue(cardData, watchListCriteria[i].Value);
					watchListCriteria[i].Value = colValue;
				}
				catch (Exception ex)
				{
					// The exception is rethrown only when HandleException returns true; otherwise
					// the loop moves on to the next criterion.
					if (ex.HandleException())
					{
						throw;
					}
				}
			}
		}

		/*********************************************************************/
		public static string GetRecordColumnValue(XmlNode xmlDocument, string columnName)
		{
			string sValue = String.Empty;

			if (xmlDocument == null || String.IsNullOrEmpty(columnName))
			{
				return String.Empty;
			}

			// The path starts at the document root, so it matches only databasecolumn elements
			// directly under a root recordvalues element.
			var columnNodes = xmlDocument.SelectNodes("/" + XmlNodeRecordValues + "/" + XmlNodeDbColumn);
			if (columnNodes != null)
			{
				foreach (XmlNode columnNode in columnNodes)
				{
					var attribute = columnNode.Attributes?[XmlAttributeColumnName];
					if (attribute != null && attribute.Value == columnName)
					{
						sValue = columnNode.InnerText;
						// The first matching column wins, and if none match the method returns an
						// empty string.
						break;
					}
				}
			}

			return sValue;
		}

		/*********************************************************************/
		public static void AppendUniqueListItems(List<string> destList, List<string> sourceList)
		{
			if (destList == null || sourceList == null || sourceList.Count < 1)
			{
				return;
			}

			for (int i = 0; i < sourceList.Count; i++)
			{
				var s = sourceList[i];
				if (String.IsNullOrEmpty(s))
				{
					continue;
				}
				// Contains uses case-sensitive string equality, so "Name" and "name" are both
				// kept.
				if (!destList.Contains(s))
				{
					destList.Add(s);
				}
			}
		}
	}
}
