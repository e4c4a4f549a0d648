using SyneRa;
using System;
using System.Xml;
using SyneRa.Extensions;
using SyneRa.Exceptions;

namespace Dalladex.CardSource
{
    /// <summary>
    ///     TrackInfo options for visitor sign-in
    /// </summary>
    public class OptionsPgSignIn : DalladexBaseClass<OptionsPgSignIn>
    {
        #region Fields

        /// <summary>
        ///     Gets or sets a value indicating whether should print badge.
        /// </summary>
        public bool PrintBadge { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether should activate badge.
        /// </summary>
        public bool ActivateBadge { get; set; }


        /// <summary>
        ///     Gets or sets a value indicating whether should skip license scanning for repeat visitor
        /// </summary>
        public bool SkipLicenseScanForRepeatVisitor { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether should skip record screen for repeat visitor
        /// </summary>
        public bool SkipRecordScreenForRepeatVisitor { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether should skip badge printing for repeat visitor
        /// </summary>
        public bool SkipBadgePrintingForRepeatVisitor { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether should deactivate badge on sign out
        /// </summary>
        public bool DeactivateBadgeOnSignOut { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        ///     Initializes a new instance of the OptionsPgSignIn class.
        /// </summary>
        public OptionsPgSignIn()
        {
            // Badge printing is on by default, so a block that has no PrintBadge element still
            // prints badges.
            PrintBadge = true;
        }

        #endregion
        
        /// <summary>
        ///     Gets xml tag
        /// </summary>
        public override string XmlTag => "OptionsPgSignIn";

        #region Implemented Abstract Members of DalladexBaseClass

        /// <summary>
        ///     Read Xml Element
        /// </summary>
        /// <param name="reader">xml reader</param>
        /// <param name="currentElement">current element</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            // Exceptions are passed to HandleException and never rethrown, so a bad element is
            // skipped.
            try
            {
                switch (currentElement)
                {
                    case nameof(PrintBadge):
                        // The argument given to ReadBool here matches this property's constructor
                        // default: true for PrintBadge and false for the others.
                        PrintBadge = reader.ReadBool(true);
                        break;
                    case nameof(ActivateBadge):
                        ActivateBadge = reader.ReadBool(false);
                        break;
                    case nameof(SkipLicenseScanForRepeatVisitor):
                        SkipLicenseScanForRepeatVisitor = reader.ReadBool(false);
                        break;
                    case nameof(SkipRecordScreenForRepeatVisitor):
                        SkipRecordScreenForRepeatVisitor = reader.ReadBool(false);
                        break;
                    case nameof(SkipBadgePrintingForRepeatVisitor):
                        SkipBadgePrintingForRepeatVisitor = reader.ReadBool(false);
                        break;
                    case nameof(DeactivateBadgeOnSignOut):
                        DeactivateBadgeOnSignOut = reader.ReadBool(false);
                        break;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        ///     Write xml content
        /// </summary>
        /// <param name="xmlClassWriter">
        ///     The xml output file object.
        ///     which has data that is not to be saved in CardSourceConfig.xml
        /// </param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            // The tags come from nameof and match the read cases, so renaming a property changes
            // the stored XML.
            xmlClassWriter.WriteBool(nameof(PrintBadge), PrintBadge);
            xmlClassWriter.WriteBool(nameof(ActivateBadge), ActivateBadge);
            xmlClassWriter.WriteBool(nameof(SkipLicenseScanForRepeatVisitor), SkipLicenseScanForRepeatVisitor);
            xmlClassWriter.WriteBool(nameof(SkipRecordScreenForRepeatVisitor), SkipRecordScreenForRepeatVisitor);
            xmlClassWriter.WriteBool(nameof(SkipBadgePrintingForRepeatVisitor), SkipBadgePrintingForRepeatVisitor);
            xmlClassWriter.WriteBool(nameof(DeactivateBadgeOnSignOut), DeactivateBadgeOnSignOut);
        }

        #endregion
    }
}
