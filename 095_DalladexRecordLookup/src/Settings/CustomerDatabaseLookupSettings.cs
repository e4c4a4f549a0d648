using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Settings
{
   /// <summary>
   /// Class encapsulating all information pertaining to a customer database lookup.
   /// </summary>
   internal class CustomerDatabaseLookupSettings : RecordLookupSettings
   {
      /// <summary>
      /// Name of the tag wrapping the XML serialized version of an instance of this class.
      /// </summary>
      public const string CustomerDatabaseLookupSettingsTag = "CustomerDatabaseLookupSettings";

      /// <summary>
      /// A string representing the XML tag wrapping the serialized data member
      /// </summary>
      public override string XmlTag
      {
         get { return CustomerDatabaseLookupSettingsTag; }
      }

      /// <summary>
      /// This method deep copies all members to another instance of a RecordLookupSettings.
      /// </summary>
      /// <returns>A deep copy of this instance.</returns>
      public override RecordLookupSettings DeepClone()
      {
         // Unlike the other settings classes, this one copies every member itself instead of
         // calling the base DeepClone; a member added to the base class must also be added here.
         CustomerDatabaseLookupSettings clone = new CustomerDatabaseLookupSettings
         {
            DataSourceOption = DataSourceOption,
            DatabaseSettings = DatabaseSettings.DeepClone(),
            PrimaryKey = PrimaryKey,
            EnableConfirmationScreen = EnableConfirmationScreen,
            EnableChooseFromMultipleMatches = EnableChooseFromMultipleMatches,
            SearchFields = SearchFields.DeepClone(),
            LogFields = LogFields.DeepClone(),
            MaskBarcodeField = MaskBarcodeField
         };

         // The LDAP settings are copied one by one so the clone does not share them with the
         // original.
         foreach (Ldap.LdapSettings s in LdapSettingsList)
         {
            clone.LdapSettingsList.Add(s.DeepClone());
         }

         return clone;
      }
   }
}
