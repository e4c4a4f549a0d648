namespace SyneRa
{
    public class ProductDescriptor
    {
        /// <summary>
        /// The product
        /// </summary>
        public Product Product { get; set; }
        /// <summary>
        /// Display name of the product
        /// </summary>
        public string DisplayName { get; set; }
        /// <summary>
        /// Installation folder of the product
        /// </summary>
        public string InstallFolder { get; set; }
        /// <summary>
        /// Values are stored exactly as given, without validation.
        /// </summary>
        public ProductDescriptor(Product product, string displayName, string installFolder)
        {
            Product = product;
            DisplayName = displayName;
            InstallFolder = installFolder;
        }
    }
}
