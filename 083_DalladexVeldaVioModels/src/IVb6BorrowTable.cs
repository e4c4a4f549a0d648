/*
 * Exposes a table name and one string per column name behind a fixed COM Guid, all read-only.
 * Because there are getters only, implementers fix the names and callers cannot change them
 * through this interface.
 */
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Models
{
    [Guid("74222683-F6DA-41F2-B483-28DFB7428079")]
    public interface IVb6BorrowTable
    {
        string TableName { get; }

        string ColumnId { get; }

        string ColumnLocationId { get; }

        string ColumnCardSourceId { get; }

        string ColumnAssetPrimaryKey { get; }

        string ColumnAssetBarcode { get; }

        /// <summary>
        /// The asset columns are a primary key, a barcode and four lookup fields, with no report
        /// fields, unlike the borrower columns below.
        /// </summary>
        string ColumnAssetLookupField1 { get; }

        string ColumnAssetLookupField2 { get; }

        string ColumnAssetLookupField3 { get; }

        string ColumnAssetLookupField4 { get; }

        /// <summary>
        /// The borrower columns mirror IVb6BorrowerInfo: a primary key, four lookup and eight
        /// report fields.
        /// </summary>
        string ColumnBorrowerPrimaryKey { get; }

        string ColumnBorrowerLookupField1 { get; }

        string ColumnBorrowerLookupField2 { get; }

        string ColumnBorrowerLookupField3 { get; }

        string ColumnBorrowerLookupField4 { get; }

        string ColumnBorrowerReportField1 { get; }

        string ColumnBorrowerReportField2 { get; }

        string ColumnBorrowerReportField3 { get; }

        string ColumnBorrowerReportField4 { get; }

        string ColumnBorrowerReportField5 { get; }

        string ColumnBorrowerReportField6 { get; }

        string ColumnBorrowerReportField7 { get; }

        string ColumnBorrowerReportField8 { get; }

        /// <summary>
        /// Three date columns close the list: borrow date, expected return date and return date.
        /// </summary>
        string ColumnBorrowDate { get; }

        string ColumnExpectedReturnDate { get; }

        string ColumnReturnDate { get; }
    }
}
