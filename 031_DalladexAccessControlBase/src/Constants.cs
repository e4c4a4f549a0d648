/*
 * Lowercase XML element names, plus one attribute name, kept as shared constants so every reader
 * and writer of these documents spells them the same way. ComVisible(false) keeps the class out of
 * COM.
 */
namespace Dalladex.AccessControl.Base
	{
		[System.Runtime.InteropServices.ComVisible (false)]
		public static class Constants
			{
			public const string XmlNodeAccessManager = "accessmanager";
			public const string XmlNodeSettings = "settings";
			public const string XmlNodeCardSourceProperties = "cardsourceproperties";
			public const string XmlNodeCardSourceName = "cardsourcename";
			public const string XmlNodeDbColumn = "databasecolumn";
			public const string XmlNodeCommandResult = "commandresult";
			public const string XmlNodeCommand = "command";
			public const string XmlNodeResultCode = "resultcode";
			public const string XmlNodeErrorMessage = "errormessage";
			public const string XmlNodeResultText = "resulttext";
			public const string XmlNodeDbColumnUpdate = "dbcolumnupdate";
			public const string XmlNodeRecordValues = "recordvalues";

			/// <summary>
			/// Because these are const, their values are compiled into referencing assemblies, so
			/// changing one requires rebuilding those callers.
			/// </summary>
			public const string XmlAttributeColumnName = "columnname";
			}
	}
