namespace Dalladex.VeldaVio.Models
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Borrow interface.
    /// </summary>
    [Guid("F3A4C5D6-BED9-406C-AD97-E611BB12D90B")]
    public interface IBorrow
    {
        /// <summary>
        /// Gets or sets the borrow Id.
        /// </summary>
        string Id { get; set; }

        /// <summary>
        /// Gets or sets the Id of the absolute location and it's child locations where this borrow can be returned from.
        /// </summary>
        string LocationId { get; set; }

        /// <summary>
        /// Gets or sets the Id of the origin/home location for the asset.
        /// </summary>
        string CardSourceId { get; set; }

        /// <summary>
        /// Gets or sets the asset's primary key.
        /// </summary>
        string AssetPrimaryKey { get; set; }

        /// <summary>
        /// Gets or sets the asset's barcode.
        /// </summary>
        string AssetBarcode { get; set; }

        /// <summary>
        /// Gets or sets the asset's lookup field value 1.
        /// </summary>
        string AssetLookupField1 { get; set; }

        /// <summary>
        /// Gets or sets the asset's lookup field value 2.
        /// </summary>
        string AssetLookupField2 { get; set; }

        /// <summary>
        /// Gets or sets the asset's lookup field value 3.
        /// </summary>
        string AssetLookupField3 { get; set; }

        /// <summary>
        /// Gets or sets the asset's lookup field value 4.
        /// </summary>
        string AssetLookupField4 { get; set; }

        /// <summary>
        /// Gets or sets the borrower object.
        /// </summary>
        Vb6BorrowerInfo BorrowerInfo { get; set; }

        /// <summary>
        /// Gets or sets the borrow date.
        /// </summary>
        string BorrowDate { get; set; }

        /// <summary>
        /// Gets or sets the expected return date.
        /// </summary>
        string ExpectedReturnDate { get; set; }

        /// <summary>
        /// Gets or sets the return date.
        /// </summary>
        string ReturnDate { get; set; }
    }
}
