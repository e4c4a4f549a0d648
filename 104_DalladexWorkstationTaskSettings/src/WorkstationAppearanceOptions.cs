using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Windows.Media;
using System.Xml;

using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    /// <summary>
    /// Display settings for the workstation background and on-screen keyboard; persisted as XML
    /// under the tag WorkstationAppearanceOptions.
    /// </summary>
    public class WorkstationAppearanceOptions : DalladexBaseClass<WorkstationAppearanceOptions>
    {
        internal const Enums.ImagePosition DefaultBackgroundImagePosition = Enums.ImagePosition.Stretch;
        internal const int DefaultBackgroundColor = 16777215;
        // For applying background image to PS3
        // Screens with a resolution above this value will not have the background image loaded
        internal const int MaxScreenResForBackgroundImage = 2500;
        internal const bool DefaultApplyBackgroundImageToAllScreens = true;
        internal const bool DefaultAllowHideOnscreenKeyboard = true;

        public Enums.ImagePosition BackgroundImagePosition { get; set; }

        public int BackgroundColor { get; set; }

        public bool ApplyBackgroundToAllScreens { get; set; }

        public bool AllowOnscreenKeyboard { get; set; }

        public bool AllowHideOnscreenKeyboard { get; set; }

        public WorkstationAppearanceOptions()
        {
            BackgroundImagePosition = DefaultBackgroundImagePosition;
            BackgroundColor = DefaultBackgroundColor;
            ApplyBackgroundToAllScreens = DefaultApplyBackgroundImageToAllScreens;
            // AllowOnscreenKeyboard is left at false, the bool default, matching the fallback used
            // when reading XML.
            AllowHideOnscreenKeyboard = DefaultAllowHideOnscreenKeyboard;
        }

        #region Functions
        // If true, the primary screen's resolution is small enough to display a background image
        public bool IsBackgroundImageSupported()
        {
            return Screen.PrimaryScreen.Bounds.Width <= MaxScreenResForBackgroundImage;
        }

        // Checks to see if the background image is supported, and if the background image exists on the workstation
        public bool IsBackgroundImageAvailable()
        {
            if (!IsBackgroundImageSupported()) return false;

            // The image must be named background_img.jpg and sit directly in the application data
            // folder.
            return File.Exists(AppFolderPaths.GetApplicationDataFolder() + @"\background_img.jpg");
        }

        /// <summary>
        /// Does a conversion from Int background color value to a WPF Brush.
        /// </summary>
        /// <returns>SolidColorBrush created from the background color.</returns>
        public SolidColorBrush GetBackgroundColorBrush()
        {
            // BackgroundColor is an OLE colour (0x00BBGGRR), which the WinForms side reads with
            // FromOle too; FromOle gives it opaque, so the default 16777215 is opaque white.
            System.Drawing.Color color = System.Drawing.ColorTranslator.FromOle(BackgroundColor);

            return new SolidColorBrush(System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B));
        }

        #endregion

        #region DalladexBaseClass

        public override string XmlTag { get { return "WorkstationAppearanceOptions"; } }

        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "BackgroundImagePosition":
                    // Uses the literal Stretch, which equals DefaultBackgroundImagePosition.
                    BackgroundImagePosition = reader.ReadEnum(Enums.ImagePosition.Stretch);
                    break;

                case "BackgroundColor":
                    BackgroundColor = reader.ReadInt(DefaultBackgroundColor);
                    break;

                case "ApplyBackgroundToAllScreens":
                    ApplyBackgroundToAllScreens = reader.ReadBool(defaultData: true);
                    break;

                // Element names spell "OnScreen" with a capital S, unlike the property names;
                // reading and writing must keep the same spelling or saved values will be lost.
                case "AllowOnScreenKeyboard":
                    AllowOnscreenKeyboard = reader.ReadBool(defaultData: false);
                    break;

                case "AllowHideOnScreenKeyboard":
                    AllowHideOnscreenKeyboard = reader.ReadBool(defaultData: true);
                    break;

                default:
                    break;
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("BackgroundImagePosition", BackgroundImagePosition);
            xmlClassWriter.WriteNumber("BackgroundColor", BackgroundColor);
            xmlClassWriter.WriteBool("ApplyBackgroundToAllScreens", ApplyBackgroundToAllScreens);
            xmlClassWriter.WriteBool("AllowOnScreenKeyboard", AllowOnscreenKeyboard);
            xmlClassWriter.WriteBool("AllowHideOnScreenKeyboard", AllowHideOnscreenKeyboard);
        }

        /// <summary>
        /// No DeepClone override is shown here; clones depend on the base class.
        /// </summary>
        public bool IsSameAs(WorkstationAppearanceOptions options)
        {
            if (options == null) { return false; }
            if (BackgroundImagePosition != options.BackgroundImagePosition) { return false; }
            if (BackgroundColor != options.BackgroundColor) { return false; }
            if (ApplyBackgroundToAllScreens != options.ApplyBackgroundToAllScreens) { return false; }
            if (AllowOnscreenKeyboard != options.AllowOnscreenKeyboard) { return false; }
            if (AllowHideOnscreenKeyboard != options.AllowHideOnscreenKeyboard) { return false; }

            return true;
        }
        #endregion
    }
}
