using System.Runtime.InteropServices;

using Dalladex.RecordLookup.Settings;

namespace Dalladex.RecordLookup.Settings
{
   /// <summary>
   /// Class that encapsulates the settings pertaining to host lookup, such as used by PgPrintPack.
   /// </summary>
   [ClassInterface(ClassInterfaceType.None)]
   public class HostLookupSettings : RecordLookupSettings
   {
      #region Constants

      /// <summary>
      /// Tag wrapping the XML serialized version of an instance of this class.
      /// </summary>
      private const string HostLookupSettingsTag = "HostLookupSettings";

      #endregion

      #region Properties
      /// <summary>
      /// Read-only string property that identifies the XML tag this instance of this class uses
      /// when serializing.
      /// </summary>
      public override string XmlTag
      {
          // Renaming this tag makes host settings already saved unreadable.
          get { return HostLookupSettingsTag; }
      }
      #endregion

      #region Methods

      /// <summary>
      /// Make a deep copy of this instance.
      /// </summary>
      /// <returns>A deep copy of this instance.</returns>
      public override RecordLookupSettings DeepClone()
      {
         // The clone is created as this type so that it keeps host behaviour.
         HostLookupSettings clone = new HostLookupSettings();

         // The base class copies everything, since this class has no members of its own.
         DeepClone(clone);
         return clone;
      }
      #endregion
   }
}
