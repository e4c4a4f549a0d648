/*
 * Holds workstation settings read from XML under the Workstation element tag, as stored in the
 * WorkstationProperties blob that LocalApplicationDataManager reads. Each recognized child element
 * sets one property; the two id properties are parsed to integers and everything else is kept as
 * text.
 */
using System;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.LocalApplicationData
{
	public class WorkstationOptions : DalladexBaseClass<WorkstationOptions>
	{
		/// <summary>
		/// These stay null when their elements are absent from the XML.
		/// </summary>
		public int? LocationId { get; set; }
		public int? CurrentCardsourceId { get; set; }
		public string WorkingDirectory { get; set; }
		public string UndoRedoLevel { get; set; }
		public string SaveAsDpi { get; set; }
		public string DefaultAcquistionDevice { get; set; }
		public string DisplayUnits { get; set; }
		public string OptionsShowDialogs { get; set; }
		public string DefaultImageAttributes { get; set; }
		public string WorkstationProfile { get; set; }
		public string SavedRecipients { get; set; }
		public string CardSourcePrinterSettingsList { get; set; }
		public string AltDesignPrinterSettingsList { get; set; }

		public override string XmlTag
		{
			get { return "Workstation"; }
		}

		/// <summary>
		/// The Id and Dpi element names are accepted in two casings; other elements are ignored.
		/// </summary>
		public override void ReadXmlElement(XmlReader reader, string currentElement)
		{
			// Names match case-sensitively apart from the paired cases listed; unknown elements
			// leave every property unchanged.
			switch (currentElement)
			{
				case "LocationId":
				case "LocationID":
					// Convert.ToInt32 on the element text: "12" gives 12, while empty or
					// non-numeric text throws FormatException, which is not caught here.
					LocationId = Convert.ToInt32(reader.GetElementValue());
					break;
				case "CurrentCardsourceId":
				case "CurrentCardsourceID":
					CurrentCardsourceId = Convert.ToInt32(reader.GetElementValue());
					break;
				case "WorkingDirectory":
					WorkingDirectory = reader.GetElementValue();
					break;
				case "UndoRedoLevel":
					UndoRedoLevel = reader.GetElementValue();
					break;
				case "SaveAsDpi":
				case "SaveAsDPI":
					SaveAsDpi = reader.GetElementValue();
					break;
				// Matched exactly as spelled here, so stored XML must use this same spelling.
				case "DefaultAcquistionDevice":
					DefaultAcquistionDevice = reader.GetElementValue();
					break;
				case "DisplayUnits":
					DisplayUnits = reader.GetElementValue();
					break;
				case "OptionsShowDialogs":
					OptionsShowDialogs = reader.GetElementValue();
					break;
				case "DefaultImageAttributes":
					DefaultImageAttributes = reader.GetElementValue();
					break;
				case "WorkstationProfile":
					WorkstationProfile = reader.GetElementValue();
					break;
				case "SavedRecipients":
					SavedRecipients = reader.GetElementValue();
					break;
				case "CardSourcePrinterSettingsList":
					CardSourcePrinterSettingsList = reader.GetElementValue();
					break;
				case "AltDesignPrinterSettingsList":
					AltDesignPrinterSettingsList = reader.GetElementValue();
					break;
			}
		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			throw new NotImplementedException();
		}
	}
}
