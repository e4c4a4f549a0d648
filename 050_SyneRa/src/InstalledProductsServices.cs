/*
 * A lazily created single instance that loads the installed product descriptors once through
 * SystemInfo.InstallInfo and answers queries against them. Instance creates the object under a
 * lock; the descriptor array is loaded on first request and reused afterwards, while a failed load
 * leaves it null and is tried again on the next call.
 */
using System;
using System.Linq;

namespace SyneRa
{
    /// <summary>
    /// Singleton class for get a collection of names and locations of installed Dalladex Products.
    /// </summary>
    public class InstalledProductsServices
    {
        private static InstalledProductsServices _instance;
        private bool _isLoaded;
        private ProductDescriptor[] _productInstallationDescriptors;
        private static readonly object LockObject = new object();
        public static InstalledProductsServices Instance()
        {
            CreateInstance();
            return _instance;
        }

        private static void CreateInstance()
        {
            // The lock ensures that only one instance is created when several threads call
            // Instance at once.
            lock (LockObject)
            {
                if (_instance == null)
                {
                    _instance = new InstalledProductsServices();
                }
            }
        }

        private InstalledProductsServices()
        {
        }

        /// <summary>
        /// A loading exception is swallowed: the flag and array are reset so the next call retries,
        /// and this call returns null.
        /// </summary>
        public ProductDescriptor[] GetProductInstallationDescriptors()
        {
            try
            {
                if (!_isLoaded)
                {
                    var installInfo = new SystemInfo.InstallInfo();
                    _productInstallationDescriptors = installInfo.GetProductInstallationDescriptors();
                    _isLoaded = true;
                }
            }
            catch (Exception)
            {
                _isLoaded = false;
                _productInstallationDescriptors = null;
            }

            return _productInstallationDescriptors;
        }

        /// <summary>
        /// Returns the install folder of the first descriptor for the product, or an empty string
        /// when none matches.
        /// </summary>
        public string GetProductInstallationFolder(Product product)
        {
            ProductDescriptor[] productDescriptors = GetProductInstallationDescriptors();
            var descriptors = productDescriptors.Where(descriptor => descriptor.Product == product);
            foreach (ProductDescriptor desc in descriptors)
            {
                return desc.InstallFolder;
            }
            return string.Empty;
        }

        /// <summary>
        /// True when at least one loaded descriptor is for this product.
        /// </summary>
        public bool IsProductInstalled(Product product)
        {
            ProductDescriptor[] productDescriptors = GetProductInstallationDescriptors();
            return productDescriptors.Any(descriptor => descriptor.Product == product);
        }
    }
}
