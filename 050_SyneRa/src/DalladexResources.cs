/*
 * Maps icon and image enum values to embedded resources and converts icons for WPF. Most Icons
 * names are aliases sharing the number of DalladexLogo or SmartCard, and GetIcon switches on that
 * number, so each alias returns its target's resource; Carnegie, DalladexAssistant,
 * TranslationIcon and Info have no case and give null. GetWpfIcon builds on GetIcon by turning the
 * icon into a GDI bitmap handle, copying it into a WPF BitmapSource and then freeing the handle.
 */
using System;
using System.Drawing;
using SyneRa.Exceptions;
using SyneRa.Properties;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SyneRa
{
    public static class DalladexResources
    {
        public enum Icons
        {
            DalladexLogo = 0,
            SmartCard = 1,
            Carnegie = 2,
            DalladexAssistant = 3,
            TranslationIcon = 4,
            Info = 5,
            /// <summary>
            /// Aliases share the value 0, so they equal DalladexLogo in switches and comparisons,
            /// and ToString on such a value may yield any of these names.
            /// </summary>
            Dalladex64 = DalladexLogo,
            Dalladex = DalladexLogo,
            AppFile = DalladexLogo,
            DalladexSoftwareLogo = DalladexLogo,
            Icon_dalladex = DalladexLogo,
            DalladexIcon = DalladexLogo,
            APPICON = DalladexLogo,
            Logo = DalladexLogo,
            DalladexEncoders = SmartCard,
            DataObject = SmartCard,
            dalladex = DalladexLogo,
            Form = DalladexLogo,
            Application = DalladexLogo,
            DalladexDatabase = DalladexLogo,
            DALLADEX_YELLOW_ICON = DalladexLogo
        }

        public enum Images
        {
            DalladexLogo = 0
        }

        /// <summary>
        /// Frees the GDI bitmap handle made by GetHbitmap, which is not released automatically.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        public static Icon GetIcon(Icons resource)
        {
            switch (resource)
            {
                case Icons.DalladexLogo:
                    return Resources.DalladexIcon;
                case Icons.SmartCard:
                    return Resources.SmartCardIcon;
            }

            return null;
        }

        public static ImageSource GetWpfIcon(Icons resource)
        {
            try
            {
                Icon icon = GetIcon(resource);
                if (icon == null)
                {
                    return null;
                }

                // GetHbitmap creates a new GDI object on each call; the BitmapSource copies its
                // pixels, so the handle can be deleted right afterwards.
                IntPtr handle = icon.ToBitmap().GetHbitmap();
                ImageSource wpfIcon = Imaging.CreateBitmapSourceFromHBitmap(handle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                DeleteObject(handle);

                return wpfIcon;
            }
            catch(Exception e)
            {
                // Any failure is passed to HandleException and yields null without a rethrow.
                e.HandleException();
                return null;
            }
        }

        #region "Image Methods"
        /// <summary>
        /// Returns null for any value that has no case.
        /// </summary>
        public static Image GetImage(Images resource)
        {
            switch (resource)
            {
                case Images.DalladexLogo:
                    return Resources.DalladexLogo;

            }

            return null;
        }

        #endregion
    }
}
