/*
 * Maps a borrow record to the "Borrow" database table by building on the inherited Borrow fields.
 * The Column properties supply the table and column names, and every mapping path uses them:
 * ReadFromDataRow fills the fields from a DataRow, WriteToDataRow copies them back, and
 * GetColumnValue returns one field for a given column name. A second constructor turns a
 * Vb6Borrow, whose ids and dates arrive as text, into typed nullable values. Renaming a Column
 * property changes reads, writes and lookups together. Both row methods catch exceptions and let
 * HandleException decide whether to rethrow or to return false.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using System.Data.SqlTypes;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Models
{
    /// <summary>
    /// The fixed GUID keeps the COM identity of the class stable across builds.
    /// ClassInterfaceType.None stops COM from generating a class interface, so COM clients reach
    /// this object only through the interfaces it implements, such as IVb6BorrowTable.
    /// </summary>
    [Guid("974F1ACA-C6AE-4ACE-A22D-B12AEBD63AC2")]
    [ClassInterface(ClassInterfaceType.None)]
    public class BorrowTable : Borrow, IMapsToTable, IVb6BorrowTable
    {
        /// <summary>
        /// The table name that GetTableName reports to code that works through IMapsToTable.
        /// </summary>
        public string TableName
        {
            get { return "Borrow"; }
        }

        /// <summary>
        /// The Id column is reported as both the primary key column and the identity column, so it
        /// is the one column that identifies a row.
        /// </summary>
        public string ColumnId
        {
            get { return "Id"; }
        }

        public string ColumnLocationId
        {
            get { return "LocationId"; }
        }

        public string ColumnCardSourceId
        {
            get { return "CardSourceId"; }
        }

        public string ColumnAssetPrimaryKey
        {
            get { return "AssetPrimaryKey"; }
        }

        public string ColumnAssetBarcode
        {
            get { return "AssetBarcode"; }
        }

        /// <summary>
        /// The asset lookup columns are numbered 1 to 4, and each name maps to the inherited
        /// property with the same suffix.
        /// </summary>
        public string ColumnAssetLookupField1
        {
            get { return "AssetLookupField1"; }
        }

        public string ColumnAssetLookupField2
        {
            get { return "AssetLookupField2"; }
        }

        public string ColumnAssetLookupField3
        {
            get { return "AssetLookupField3"; }
        }

        public string ColumnAssetLookupField4
        {
            get { return "AssetLookupField4"; }
        }

        /// <summary>
        /// The borrower columns come from the nested BorrowerInfo in the Vb6Borrow constructor, but
        /// from flat columns of the row in ReadFromDataRow.
        /// </summary>
        public string ColumnBorrowerPrimaryKey
        {
            get { return "BorrowerPrimaryKey"; }
        }

        public string ColumnBorrowerLookupField1
        {
            get { return "BorrowerLookupField1"; }
        }

        public string ColumnBorrowerLookupField2
        {
            get { return "BorrowerLookupField2"; }
        }

        public string ColumnBorrowerLookupField3
        {
            get { return "BorrowerLookupField3"; }
        }

        public string ColumnBorrowerLookupField4
        {
            get { return "BorrowerLookupField4"; }
        }

        /// <summary>
        /// The report columns run from 1 to 8 and are handled like the lookup columns, as plain
        /// strings in every mapping path.
        /// </summary>
        public string ColumnBorrowerReportField1
        {
            get { return "BorrowerReportField1"; }
        }

        public string ColumnBorrowerReportField2
        {
            get { return "BorrowerReportField2"; }
        }

        public string ColumnBorrowerReportField3
        {
            get { return "BorrowerReportField3"; }
        }

        public string ColumnBorrowerReportField4
        {
            get { return "BorrowerReportField4"; }
        }

        public string ColumnBorrowerReportField5
        {
            get { return "BorrowerReportField5"; }
        }

        public string ColumnBorrowerReportField6
        {
            get { return "BorrowerReportField6"; }
        }

        public string ColumnBorrowerReportField7
        {
            get { return "BorrowerReportField7"; }
        }

        public string ColumnBorrowerReportField8
        {
            get { return "BorrowerReportField8"; }
        }

        /// <summary>
        /// The three date columns map to nullable DateTime properties, so a missing date stays null
        /// instead of becoming a default date.
        /// </summary>
        public string ColumnBorrowDate
        {
            get { return "BorrowDate"; }
        }

        public string ColumnExpectedReturnDate
        {
            get { return "ExpectedReturnDate"; }
        }

        public string ColumnReturnDate
        {
            get { return "ReturnDate"; }
        }

        // Default constructor
        public BorrowTable()
        {
        }

        /// <summary>
        /// Builds a typed record from a Vb6Borrow that carries ids and dates as strings. The method
        /// has no try/catch, so any conversion error reaches the caller, and fields assigned before
        /// the error are lost along with the partly built object.
        /// </summary>
        public BorrowTable(Vb6Borrow vb6Borrow)
        {
            // A null or empty string becomes null, and any other text goes to Convert.ToInt32. For
            // example "12" gives 12 and "" gives null, but "abc" or " " throws FormatException. A
            // value beyond the int range throws OverflowException.
            Id = !string.IsNullOrEmpty(vb6Borrow.Id) ? Convert.ToInt32(vb6Borrow.Id) : default(int?);
            LocationId = !string.IsNullOrEmpty(vb6Borrow.LocationId) ? Convert.ToInt32(vb6Borrow.LocationId) : default(int?);
            CardSourceId = !string.IsNullOrEmpty(vb6Borrow.CardSourceId) ? Convert.ToInt32(vb6Borrow.CardSourceId) : default(int?);
            // The asset strings are copied as they are, so an empty string stays empty here, while
            // an empty id turns into null.
            AssetPrimaryKey = vb6Borrow.AssetPrimaryKey;
            AssetBarcode = vb6Borrow.AssetBarcode;
            AssetLookupField1 = vb6Borrow.AssetLookupField1;
            AssetLookupField2 = vb6Borrow.AssetLookupField2;
            AssetLookupField3 = vb6Borrow.AssetLookupField3;
            AssetLookupField4 = vb6Borrow.AssetLookupField4;

            // When BorrowerInfo is null, every borrower field keeps whatever value Borrow starts
            // with, and no exception is raised.
            if (vb6Borrow.BorrowerInfo != null)
            {
                BorrowerPrimaryKey = vb6Borrow.BorrowerInfo.BorrowerPrimaryKey;
                BorrowerLookupField1 = vb6Borrow.BorrowerInfo.BorrowerLookupField1;
                BorrowerLookupField2 = vb6Borrow.BorrowerInfo.BorrowerLookupField2;
                BorrowerLookupField3 = vb6Borrow.BorrowerInfo.BorrowerLookupField3;
                BorrowerLookupField4 = vb6Borrow.BorrowerInfo.BorrowerLookupField4;
                BorrowerReportField1 = vb6Borrow.BorrowerInfo.BorrowerReportField1;
                BorrowerReportField2 = vb6Borrow.BorrowerInfo.BorrowerReportField2;
                BorrowerReportField3 = vb6Borrow.BorrowerInfo.BorrowerReportField3;
                BorrowerReportField4 = vb6Borrow.BorrowerInfo.BorrowerReportField4;
                BorrowerReportField5 = vb6Borrow.BorrowerInfo.BorrowerReportField5;
                BorrowerReportField6 = vb6Borrow.BorrowerInfo.BorrowerReportField6;
                BorrowerReportField7 = vb6Borrow.BorrowerInfo.BorrowerReportField7;
                BorrowerReportField8 = vb6Borrow.BorrowerInfo.BorrowerReportField8;
            }

            // Convert.ToDateTime parses with the current culture. Text such as a day/month date
            // can therefore be read as month/day on a machine with other regional settings, and
            // text that cannot be parsed throws FormatException.
            BorrowDate = !string.IsNullOrEmpty(vb6Borrow.BorrowDate) ? Convert.ToDateTime(vb6Borrow.BorrowDate) : default(DateTime?);
            ExpectedReturnDate = !string.IsNullOrEmpty(vb6Borrow.ExpectedReturnDate) ? Convert.ToDateTime(vb6Borrow.ExpectedReturnDate) : default(DateTime?);
            ReturnDate = !string.IsNullOrEmpty(vb6Borrow.ReturnDate) ? Convert.ToDateTime(vb6Borrow.ReturnDate) : default(DateTime?);
        }

        /// <summary>
        /// Copies the values from the dataRow to this object.
        /// </summary>
        public bool ReadFromDataRow(DataRow dataRow)
        {
            // The fields are assigned one at a time in column order. If a later column fails, the
            // earlier fields already hold the new row's values, so a false result can leave the
            // object partly updated.
            try
            {
                // The integer, string and date extension methods pick the typed read for each
                // column, and they must match the property types inherited from Borrow.
                Id = dataRow.GetColumnIntValue(ColumnId);
                LocationId = dataRow.GetColumnIntValue(ColumnLocationId);
                CardSourceId = dataRow.GetColumnIntValue(ColumnCardSourceId);
                AssetPrimaryKey = dataRow.GetColumnStringValue(ColumnAssetPrimaryKey);
                AssetBarcode = dataRow.GetColumnStringValue(ColumnAssetBarcode);
                AssetLookupField1 = dataRow.GetColumnStringValue(ColumnAssetLookupField1);
                AssetLookupField2 = dataRow.GetColumnStringValue(ColumnAssetLookupField2);
                AssetLookupField3 = dataRow.GetColumnStringValue(ColumnAssetLookupField3);
                AssetLookupField4 = dataRow.GetColumnStringValue(ColumnAssetLookupField4);
                BorrowerPrimaryKey = dataRow.GetColumnStringValue(ColumnBorrowerPrimaryKey);
                BorrowerLookupField1 = dataRow.GetColumnStringValue(ColumnBorrowerLookupField1);
                BorrowerLookupField2 = dataRow.GetColumnStringValue(ColumnBorrowerLookupField2);
                BorrowerLookupField3 = dataRow.GetColumnStringValue(ColumnBorrowerLookupField3);
                BorrowerLookupField4 = dataRow.GetColumnStringValue(ColumnBorrowerLookupField4);
                BorrowerReportField1 = dataRow.GetColumnStringValue(ColumnBorrowerReportField1);
                BorrowerReportField2 = dataRow.GetColumnStringValue(ColumnBorrowerReportField2);
                BorrowerReportField3 = dataRow.GetColumnStringValue(ColumnBorrowerReportField3);
                BorrowerReportField4 = dataRow.GetColumnStringValue(ColumnBorrowerReportField4);
                BorrowerReportField5 = dataRow.GetColumnStringValue(ColumnBorrowerReportField5);
                BorrowerReportField6 = dataRow.GetColumnStringValue(ColumnBorrowerReportField6);
                BorrowerReportField7 = dataRow.GetColumnStringValue(ColumnBorrowerReportField7);
                BorrowerReportField8 = dataRow.GetColumnStringValue(ColumnBorrowerReportField8);
                BorrowDate = dataRow.GetColumnDateTimeValue(ColumnBorrowDate);
                ExpectedReturnDate = dataRow.GetColumnDateTimeValue(ColumnExpectedReturnDate);
                ReturnDate = dataRow.GetColumnDateTimeValue(ColumnReturnDate);
                return true;
            }
            catch (Exception ex)
            {
                // When HandleException returns true, the bare throw rethrows the same exception
                // with its original stack trace. Otherwise the error is absorbed and the caller
                // only sees false.
                if (ex.HandleException())
                {
                    throw;
                }
                return false;
            }        
        }

        /// <summary>
        /// Copies this object to the dataRow
        /// </summary>
        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                // Each field is written under the name from its Column property. The DataRow
                // therefore needs columns spelled the way those properties return them, and they
                // are all written in the same order as ReadFromDataRow reads them.
                this.SetField(dataRow, ColumnId, Id);
                this.SetField(dataRow, ColumnLocationId, LocationId);
                this.SetField(dataRow, ColumnCardSourceId, CardSourceId);
                this.SetField(dataRow, ColumnAssetPrimaryKey, AssetPrimaryKey);
                this.SetField(dataRow, ColumnAssetBarcode, AssetBarcode);
                this.SetField(dataRow, ColumnAssetLookupField1, AssetLookupField1);
                this.SetField(dataRow, ColumnAssetLookupField2, AssetLookupField2);
                this.SetField(dataRow, ColumnAssetLookupField3, AssetLookupField3);
                this.SetField(dataRow, ColumnAssetLookupField4, AssetLookupField4);
                this.SetField(dataRow, ColumnBorrowerPrimaryKey, BorrowerPrimaryKey);
                this.SetField(dataRow, ColumnBorrowerLookupField1, BorrowerLookupField1);
                this.SetField(dataRow, ColumnBorrowerLookupField2, BorrowerLookupField2);
                this.SetField(dataRow, ColumnBorrowerLookupField3, BorrowerLookupField3);
                this.SetField(dataRow, ColumnBorrowerLookupField4, BorrowerLookupField4);
                this.SetField(dataRow, ColumnBorrowerReportField1, BorrowerReportField1);
                this.SetField(dataRow, ColumnBorrowerReportField2, BorrowerReportField2);
                this.SetField(dataRow, ColumnBorrowerReportField3, BorrowerReportField3);
                this.SetField(dataRow, ColumnBorrowerReportField4, BorrowerReportField4);
                this.SetField(dataRow, ColumnBorrowerReportField5, BorrowerReportField5);
                this.SetField(dataRow, ColumnBorrowerReportField6, BorrowerReportField6);
                this.SetField(dataRow, ColumnBorrowerReportField7, BorrowerReportField7);
                this.SetField(dataRow, ColumnBorrowerReportField8, BorrowerReportField8);
                // The dates are passed as nullable values, so a null date is handed to SetField as
                // null rather than as a default DateTime.
                this.SetField(dataRow, ColumnBorrowDate, BorrowDate);
                this.SetField(dataRow, ColumnExpectedReturnDate, ExpectedReturnDate);
                this.SetField(dataRow, ColumnReturnDate, ReturnDate);
                return true;
            }
            catch (Exception ex)
            {
                // Errors are handled as in ReadFromDataRow: rethrow when HandleException asks for
                // it, otherwise return false. Columns set before the failure keep their new values
                // in the row.
                if (ex.HandleException())
                {
                    throw;
                }
                return false;
            }        
        }

        #region IMapsToTable Implementation

        /// <summary>
        /// The IMapsToTable members return the Column properties, so the table mapping cannot drift
        /// apart from the names used in ReadFromDataRow and WriteToDataRow.
        /// </summary>
        public string GetTableName()
        {
            return TableName;
        }

        public string GetPrimaryColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// The primary column and the identity column both return ColumnId, so callers that treat
        /// the two separately still get the same column.
        /// </summary>
        public string GetIdentityColumnName()
        {
            return ColumnId;
        }

        /// <summary>
        /// Looks up a single field by column name with an ordinal, case-insensitive compare, so
        /// "assetbarcode" and "AssetBarcode" both return AssetBarcode. The chain is checked from
        /// top to bottom and stops at the first match.
        /// </summary>
        public object GetColumnValue(string columnName)
        {
            if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // A nullable Id is boxed on return. An Id with no value comes back as a null
                // reference, and one with a value comes back as a boxed int.
                return Id;
            }
            else if (string.Compare(columnName, ColumnLocationId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return LocationId;
            }
            else if (string.Compare(columnName, ColumnCardSourceId, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return CardSourceId;
            }
            else if (string.Compare(columnName, ColumnAssetPrimaryKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AssetPrimaryKey;
            }
            else if (string.Compare(columnName, ColumnAssetBarcode, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AssetBarcode;
            }
            else if (string.Compare(columnName, ColumnAssetLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AssetLookupField1;
            }
            else if (string.Compare(columnName, ColumnAssetLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AssetLookupField2;
            }
            else if (string.Compare(columnName, ColumnAssetLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AssetLookupField3;
            }
            else if (string.Compare(columnName, ColumnAssetLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return AssetLookupField4;
            }
            else if (string.Compare(columnName, ColumnBorrowerPrimaryKey, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerPrimaryKey;
            }
            else if (string.Compare(columnName, ColumnBorrowerLookupField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerLookupField1;
            }
            else if (string.Compare(columnName, ColumnBorrowerLookupField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerLookupField2;
            }
            else if (string.Compare(columnName, ColumnBorrowerLookupField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerLookupField3;
            }
            else if (string.Compare(columnName, ColumnBorrowerLookupField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerLookupField4;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField1, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField1;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField2, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField2;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField3, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField3;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField4, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField4;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField5, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField5;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField6, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField6;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField7, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField7;
            }
            else if (string.Compare(columnName, ColumnBorrowerReportField8, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return BorrowerReportField8;
            }
            else if (string.Compare(columnName, ColumnBorrowDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                // The date fields are boxed the same way, so a missing date gives null and a set
                // date gives a boxed DateTime.
                return BorrowDate;
            }
            else if (string.Compare(columnName, ColumnExpectedReturnDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ExpectedReturnDate;
            }
            else if (string.Compare(columnName, ColumnReturnDate, StringComparison.OrdinalIgnoreCase) == 0)
            {
                return ReturnDate;
            }
            else
            {
                // An unknown column name also returns null, so callers cannot tell it apart from a
                // known column whose value is null.
                return null;
            }
        }
        #endregion
    } // class BorrowTable
}// namespace Dalladex.VeldaVio.Models
