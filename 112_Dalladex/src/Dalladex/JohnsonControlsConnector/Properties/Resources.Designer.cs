namespace Dalladex.JohnsonControlsConnector.Properties {
    using System.CodeDom.Compiler;
    using System.Diagnostics;
    using System.Reflection;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalladex.JohnsonControlsConnector.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string StringAbandonChanges {
            get {
                return ResourceManager.GetString("StringAbandonChanges", resourceCulture);
            }
        }
        
        internal static string StringLoginCaption {
            get {
                return ResourceManager.GetString("StringLoginCaption", resourceCulture);
            }
        }
        
        internal static string StringLoginFailed {
            get {
                return ResourceManager.GetString("StringLoginFailed", resourceCulture);
            }
        }
        
        internal static string StringLoginFailedCredentails {
            get {
                return ResourceManager.GetString("StringLoginFailedCredentails", resourceCulture);
            }
        }

        internal static string StringLoginFailedServer
        {
            get
            {
                return ResourceManager.GetString("StringLoginFailedServer", resourceCulture);
            }
        }

        internal static string StringLoginSuccess {
            get {
                return ResourceManager.GetString("StringLoginSuccess", resourceCulture);
            }
        }
        
        internal static string StringMissingMessage {
            get {
                return ResourceManager.GetString("StringMissingMessage", resourceCulture);
            }
        }
        
        internal static string StringMustLoginMessage {
            get {
                return ResourceManager.GetString("StringMustLoginMessage", resourceCulture);
            }
        }
        
        internal static string StringUnableToSaveCaption {
            get {
                return ResourceManager.GetString("StringUnableToSaveCaption", resourceCulture);
            }
        }
        
        internal static string StringWarnOnClose {
            get {
                return ResourceManager.GetString("StringWarnOnClose", resourceCulture);
            }
        }
    }
}
