/*
 * Carries the values handed to the Kantech driver for one record: access level, card type, record
 * id, card number, user name, dates and six card info fields. DriverManager fills a fresh instance
 * per command from the record XML. KantechSettings holds another instance that names the record
 * column feeding each text field; access level and card type are copied as they stand.
 * ReadXmlElement and WriteXml persist the class through the SyneRa base class, and DeepClone gives
 * an independent copy.
 */
using System.Xml;
using SyneRa;

namespace Dalladex.AccessControl.Kantech
{
	internal class KantechFieldMappings:DalladexBaseClass<KantechFieldMappings>
	{
		public const string SaveTag = "KantechFieldMappings";

		/// <summary>
		/// This is never null after construction, because the constructor and the setter both leave
		/// an object here.
		/// </summary>
		private KantechAccessLevel _accessLevel;
		public KantechAccessLevel AccessLevel
		{
			get { return _accessLevel; }
			// A deep copy is stored, so later edits to the caller's object do not reach this
			// instance. This covers, for example, Settings.FieldMappings.AccessLevel when
			// DriverManager assigns it. A null value resets the field to an empty access level.
			set
			{
				if (value == null)
				{
					_accessLevel = new KantechAccessLevel();
					return;
				}
				_accessLevel = value.DeepClone();
			}
		}
		public string CardType { get; set; }
		public string KantechRecordId { get; set; }
		public string CardNumber { get; set; }
		public string KantechUserName { get; set; }
		public string StartDate { get; set; }
		public string EndDate { get; set; }
		public string CardInfo1 { get; set; }
		public string CardInfo2 { get; set; }
		public string CardInfo3 { get; set; }
		public string CardInfo4 { get; set; }
		public string CardInfo5 { get; set; }
		public string CardInfo6 { get; set; }

		public KantechFieldMappings()
		{
			_accessLevel = new KantechAccessLevel();
			// The record id starts as "0", while every other string property starts as null.
			KantechRecordId = "0";
		}
		/// <summary>
		/// Strings are shared, which is harmless since they are immutable. The access level goes
		/// through the setter, so the clone owns its own copy.
		/// </summary>
		public override KantechFieldMappings DeepClone()
		{
			return new KantechFieldMappings()
			{
				AccessLevel = AccessLevel.DeepClone(),
				CardType = CardType,
				KantechRecordId = KantechRecordId,
				CardNumber =CardNumber,
				KantechUserName = KantechUserName,
				StartDate = StartDate,
				EndDate = EndDate,
				CardInfo1 = CardInfo1,
				CardInfo2 = CardInfo2,
				CardInfo3 = CardInfo3,
				CardInfo4 = CardInfo4,
				CardInfo5 = CardInfo5,
				CardInfo6 = CardInfo6
			};
		}

		#region Implementation of DalladexBaseClass

		public override string XmlTag
		{
			get { return SaveTag; }
		}

        public override void ReadXmlElement(XmlReader reader, string currentElement) {
            switch (currentElement) {
                case "AccessLevel":
                    // This reads into the existing access level in place, which works only because
                    // _accessLevel is never null.
                    _accessLevel.ReadXml(reader);
                    break;

                case "CardType":
                    CardType = reader.ReadString();
                    break;

                case "KantechRecordId":
                    KantechRecordId = reader.ReadString();
                    break;

                case "CardNumber":
                    CardNumber = reader.ReadString();
                    break;

                case "KantechUserName":
                    KantechUserName = reader.ReadString();
                    break;

                case "StartDate":
                    StartDate = reader.ReadString();
                    break;

                case "EndDate":
                    EndDate = reader.ReadString();
                    break;

                case "CardInfo1":
                    CardInfo1 = reader.ReadString();
                    break;

                case "CardInfo2":
                    CardInfo2 = reader.ReadString();
                    break;

                case "CardInfo3":
                    CardInfo3 = reader.ReadString();
                    break;

                case "CardInfo4":
                    CardInfo4 = reader.ReadString();
                    break;

                case "CardInfo5":
                    CardInfo5 = reader.ReadString();
                    break;

                case "CardInfo6":
                    CardInfo6 = reader.ReadString();
                    break;
            }

		}

		/// <summary>
		/// Element names, including the nested AccessLevel class, must match the case labels in
		/// ReadXmlElement. Otherwise values written here are dropped on the next read.
		/// </summary>
		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			xmlClassWriter.WriteClass("AccessLevel", _accessLevel);
			xmlClassWriter.WriteString("CardType", CardType);
			xmlClassWriter.WriteString("KantechRecordId", KantechRecordId);
			xmlClassWriter.WriteString("CardNumber", CardNumber);
			xmlClassWriter.WriteString("KantechUserName", KantechUserName);
			xmlClassWriter.WriteString("StartDate", StartDate);
			xmlClassWriter.WriteString("EndDate", EndDate);
			xmlClassWriter.WriteString("CardInfo1", CardInfo1);
			xmlClassWriter.WriteString("CardInfo2", CardInfo2);
			xmlClassWriter.WriteString("CardInfo3", CardInfo3);
			xmlClassWriter.WriteString("CardInfo4", CardInfo4);
			xmlClassWriter.WriteString("CardInfo5", CardInfo5);
			xmlClassWriter.WriteString("CardInfo6", CardInfo6);
		}
		#endregion
	}
}
