using System.Runtime.InteropServices;

using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Settings
{
   /// <summary>
   /// Class that encapsulates all the record lookup settings related to borrower database
   /// record lookup as will be used by DALLADEX Desktop Data Entry.
   /// 
   /// In broad picture, this concept describes people applying a book number, an account number,
   /// or perhaps a mask barcode (whose mask barcode components may include book and account
   /// numbers), to retrieve file-specific information from a database, then copying that
   /// information to printed page boxes.
   /// 
   /// Borrower lookup is limited to systems with a database source containing sufficiently
   /// normalized information to be meaningful.  In the context of library pre-printing, the
   /// databases that are supported are ILS databases, which typically contain account and
   /// book numbers, but as time goes on, patron bar codes may be supported as well.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   public class BorrowerLookupSettings : RecordLookupSettings
   {
      /// <summary>
      /// Name of the tag wrapping the XML serialized version of an instance of this class.
      /// </summary>
      public const string BorrowerLookupSettingsTag = "BorrowerLookupSettings";

      /// <summary>
      /// A string representing the XML tag wrapping the serialized data member
      /// </summary>
      public override string XmlTag
      {
         // This tag is written to and matched in the XML; renaming it makes settings already saved
         // unreadable.
         get { return BorrowerLookupSettingsTag; }
      }

      /// <summary>
      /// This method deep copies all members to another instance of a RecordLookupSettings.
      /// </summary>
      /// <returns>A deep copy of this instance.</returns>
      public override RecordLookupSettings DeepClone()
      {
         // The clone must be created as this type so that XmlTag and any override still behave as
         // borrower settings.
         BorrowerLookupSettings clone = new BorrowerLookupSettings();

         // All copying is done by the base class; this class adds no state of its own.
         DeepClone(clone);
         return clone;
      }
   }
}
