namespace Dalladex.Database.FormEditor.Properties
{
    /// <summary>
    /// The editor's embedded resources (Properties/Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Dalladex.Database.FormEditor.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// The eyedropper cursor of the colour picker (a .cur file).
        /// </summary>
        internal static byte[] Eyedropper
        {
            get { return (byte[])ResourceManager.GetObject("Eyedropper"); }
        }
    }
}
