using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace SyneRa.SystemInfo
{
    /// <summary>
    /// Reads the Windows install records (the Uninstall keys of HKLM, 64- and 32-bit views) and
    /// lists the Dalladex products found there with their install folders.
    /// </summary>
    public class InstallInfo
    {
        private static readonly string[] UninstallKeys =
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\Wow6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        /// <summary>
        /// The product's title, as its install record names it.
        /// </summary>
        public static string GetProductDisplayName(Product product)
        {
            return Features.Instance().GetProductTitle(product);
        }

        public ProductDescriptor[] GetProductInstallationDescriptors()
        {
            var descriptors = new List<ProductDescriptor>();
            foreach (var uninstallKey in UninstallKeys)
            {
                using (var key = Registry.LocalMachine.OpenSubKey(uninstallKey))
                {
                    if (key == null)
                    {
                        continue;
                    }

                    foreach (var subKeyName in key.GetSubKeyNames())
                    {
                        using (var subKey = key.OpenSubKey(subKeyName))
                        {
                            var displayName = subKey == null ? null : subKey.GetValue("DisplayName") as string;
                            var product = GetProduct(displayName);
                            if (product == Product.Unknown)
                            {
                                continue;
                            }

                            descriptors.Add(new ProductDescriptor(product, displayName,
                                                                  subKey.GetValue("InstallLocation") as string ?? string.Empty));
                        }
                    }
                }
            }
            return descriptors.ToArray();
        }

        /// <summary>
        /// The product whose title the display name starts with, the longest title first so that
        /// "Lobby Track Mobile" is not taken for "Lobby Track".
        /// </summary>
        private static Product GetProduct(string displayName)
        {
            if (string.IsNullOrEmpty(displayName))
            {
                return Product.Unknown;
            }

            var found = Product.Unknown;
            var foundLength = 0;
            for (var product = Product.IdFlow; product < Product.Count; product++)
            {
                var title = Features.Instance().GetProductTitle(product);
                if (title != Features.Instance().GetProductTitle(Product.Unknown) && title.Length > foundLength &&
                    displayName.StartsWith(title, StringComparison.OrdinalIgnoreCase))
                {
                    found = product;
                    foundLength = title.Length;
                }
            }
            return found;
        }
    }
}
