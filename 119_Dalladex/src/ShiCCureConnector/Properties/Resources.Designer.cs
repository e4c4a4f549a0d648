using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Resources;

namespace Dalladex.ShiCCureConnector.Properties
{
    /// <summary>
    /// A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (ReferenceEquals(resourceMan, null))
                {
                    ResourceManager temp = new ResourceManager("Dalladex.ShiCCureConnector.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// Overrides the current thread's CurrentUICulture property for all
        /// resource lookups using this strongly typed resource class.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        internal static string StringAbandonChanges
        {
            get
            {
                return ResourceManager.GetString("StringAbandonChanges", resourceCulture);
            }
        }

        internal static string StringImportPathCaption
        {
            get
            {
                return ResourceManager.GetString("StringImportPathCaption", resourceCulture);
            }
        }

        internal static string StringImportPathMessage
        {
            get
            {
                return ResourceManager.GetString("StringImportPathMessage", resourceCulture);
            }
        }

        internal static string StringMissingCaption
        {
            get
            {
                return ResourceManager.GetString("StringMissingCaption", resourceCulture);
            }
        }

        internal static string StringMissingMessage
        {
            get
            {
                return ResourceManager.GetString("StringMissingMessage", resourceCulture);
            }
        }

        internal static string StringWarnOnClose
        {
            get
            {
                return ResourceManager.GetString("StringWarnOnClose", resourceCulture);
            }
        }
    }
}
