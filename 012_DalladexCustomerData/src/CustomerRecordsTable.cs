/*
 * Maps a customer record to and from a DataRow of the CustomerRecords table, and answers
 * single-column lookups by name. Reading and writing walk the same columns, spreading the display
 * array over the numbered columns DisplayField1 to DisplayField4. Each method catches any
 * exception and rethrows it only when HandleException returns true; otherwise it reports failure
 * by returning false or null.
 */
using System;
using SyneRa.Exceptions;
using Dalladex.Database;
using System.Data;

namespace Dalladex.CustomerData
{
    public class CustomerRecordsTable : CustomerRecords, IMappedTable
    {
        const string TableName = "CustomerRecords";
        const string ColumnNameId = "Id";
        const string ColumnNameCardSourceId = "CardSourceId";
        const string ColumnNameCardHolderId = "CardHolderId";
        const string ColumnNameDisplayField = "DisplayField";
        const string ColumnNamePhoto = "Photo";

        public bool ReadFromDataRow(DataRow dataRow)
        {
            try
            {
                Id = dataRow.GetColumnValue<int?>(ColumnNameId);
                CardSourceId = dataRow.GetColumnValue<int?>(ColumnNameCardSourceId);
                CardHolderId = dataRow.GetColumnValue<string>(ColumnNameCardHolderId);

                for (int i = 0; i < NumDisplayColumns; ++i)
                    DisplayField[i] = dataRow.GetColumnValue<string>(ColumnNameDisplayField + (i + 1));

                Photo = dataRow.GetColumnValue<byte[]>(ColumnNamePhoto);
                return true;
            }
            catch (Exception e)
            {
                // When HandleException returns false, the false return reports the failure, and
                // fields read before the exception stay set.
                if (e.HandleException())
                    throw;

                return false;
            }
        }

        public bool WriteToDataRow(DataRow dataRow)
        {
            try
            {
                // A null Id leaves the row's Id column as it is instead of writing it.
                if (Id.HasValue)
                    dataRow[ColumnNameId] = Id;

                // The cast to object lets a null CardSourceId fall through to DBNull.Value.
                dataRow[ColumnNameCardSourceId] = (object)CardSourceId ?? DBNull.Value;
                dataRow[ColumnNameCardHolderId] = CardHolderId;

                for (int i = 0; i < NumDisplayColumns; ++i)
                    dataRow[ColumnNameDisplayField + (i + 1)] = DisplayField[i];

                dataRow[ColumnNamePhoto] = Photo;
                return true;
            }
            catch (Exception e)
            {
                if (e.HandleException())
                    throw;

                return false;
            }
        }

        public String GetTableName()
        {
            return TableName;
        }

        public string GetPrimaryColumnName()
        {
            return ColumnNameId;
        }

        public object GetColumnValue(string columnName)
        {
            try
            {
                if (columnName.Equals(ColumnNameId, StringComparison.OrdinalIgnoreCase))
                    return Id;

                if (columnName.Equals(ColumnNameCardSourceId, StringComparison.OrdinalIgnoreCase))
                    return CardSourceId;

                if (columnName.Equals(ColumnNameCardHolderId, StringComparison.OrdinalIgnoreCase))
                    return CardHolderId;

                if (columnName.StartsWith(ColumnNameDisplayField, StringComparison.OrdinalIgnoreCase))
                {
                    // Parses the text after the prefix and makes it zero-based, so DisplayField2
                    // gives index 1. A non-numeric or out-of-range suffix throws and ends in the
                    // catch.
                    int index = Convert.ToInt32(columnName.Substring(ColumnNameDisplayField.Length)) - 1;
                    return DisplayField[index];
                }

                if (columnName.Equals(ColumnNamePhoto, StringComparison.OrdinalIgnoreCase))
                    return Photo;

                // An unknown column name yields null, the same result as a property whose value is
                // null.
                return null;
            }
            catch (Exception e)
            {
                if (e.HandleException())
                    throw;

                return null;
            }
        }
    }
}
