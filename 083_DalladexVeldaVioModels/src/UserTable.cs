using SyneRa.Exceptions;
using Dalladex.Database;
using Dalladex.Database.Extensions;
using System;
using System.Data;

namespace Dalladex.VeldaVio.Models
{
   /// <summary>
   /// Maps a User to the accUser table. The Column constants must match the table's column names
   /// and the FullColumn constants prefix them with the table name for joined queries.
   /// </summary>
   public class UserTable : User, IMapsToTable
   {
      public const string TableName = "accUser";

      public const string ColumnId = "ID";
      public const string ColumnFullName = "FullName";
      public const string ColumnUserName = "UserName";
      public const string ColumnIsBuiltIn = "IsBuiltIn";
      public const string ColumnExternalUserName = "ExternalUserName";
      public const string ColumnContent = "Content";
      public const string ColumnUserPreferences = "UserPreferences";

      public const string FullColumnId = "accUser.ID";
      public const string FullColumnFullName = "accUser.FullName";
      public const string FullColumnUserName = "accUser.UserName";
      public const string FullColumnIsBuiltIn = "accUser.IsBuiltIn";
      public const string FullColumnExternalUserName = "accUser.ExternalUserName";
      public const string FullColumnContent = "accUser.Content";
      public const string FullColumnUserPreferences = "accUser.UserPreferences";

      public UserTable() { }

      public UserTable(Vb6User vb6User)
      {
         // A null or empty Id from the VB6 side becomes null, which marks a user not yet stored.
         // Any other text must parse as an int or Convert.ToInt32 throws, for example "abc" or a
         // value above 2147483647.
         Id = string.IsNullOrEmpty(vb6User.Id) ? (int?)null : Convert.ToInt32(vb6User.Id);
         FullName = vb6User.FullName;
         UserName = vb6User.UserName;
         IsBuiltIn = vb6User.IsBuiltIn;
         // The VB6 property is named ExternalUserAccount, unlike ExternalUserName here, so the
         // names alone do not show this pairing.
         ExternalUserName = vb6User.ExternalUserAccount;
         Content = vb6User.Content;
         UserPreferences = vb6User.UserPreferences;
      }

      /// <summary>
      /// Reads a DataRow and sets the values of the current instance.
      /// </summary>
      /// <param name="dataRow">An ADO.NET DataRow that the instance will read.</param>
      /// <returns>true is the read was successfull, false otherwise.</returns>
      public bool ReadFromDataRow(DataRow dataRow)
      {
         try
         {
            // If any read throws, the fields already assigned keep their new values, so the
            // instance can be partly updated when false is returned.
            Id = dataRow.GetColumnIntValue(ColumnId);
            FullName = dataRow.GetColumnStringValue(ColumnFullName);
            UserName = dataRow.GetColumnStringValue(ColumnUserName);
            IsBuiltIn = dataRow.GetColumnBoolValue(ColumnIsBuiltIn);
            ExternalUserName = dataRow.GetColumnStringValue(ColumnExternalUserName);
            Content = dataRow.GetColumnByteArray(ColumnContent);
            UserPreferences = dataRow.GetColumnStringValue(ColumnUserPreferences);
            return true;
         }
         catch (Exception ex)
         {
            // Rethrows only when HandleException returns true; otherwise the exception is
            // swallowed and false is returned.
            if (ex.HandleException())
               throw;
         }
         return false;
      }

      /// <summary>
      /// Writes the values of the current instance into a DataRow.
      /// </summary>
      /// <param name="dataRow">An ADO.NET DataRow that the instance will be used for writing.</param>
      /// <returns>true is the write was successful, false otherwise.</returns>
      public bool WriteToDataRow(DataRow dataRow)
      {
         try
         {
            // Id is written with the other fields even though it is also the identity column, so
            // the row receives whatever Id this instance holds, null included.
            this.SetField(dataRow, ColumnId, Id);
            this.SetField(dataRow, ColumnFullName, FullName);
            this.SetField(dataRow, ColumnUserName, UserName);
            this.SetField(dataRow, ColumnIsBuiltIn, IsBuiltIn);
            this.SetField(dataRow, ColumnExternalUserName, ExternalUserName);
            this.SetField(dataRow, ColumnContent, Content);
            this.SetField(dataRow, ColumnUserPreferences, UserPreferences);
            return true;
         }
         catch (Exception ex)
         {
            // Same handling as the read: fields written before the failure stay in the DataRow.
            if (ex.HandleException())
               throw;
         }
         return false;
      }

      /// <summary>
      /// Gets the name of the table in which the instance maps to.
      /// </summary>
      /// <returns>The name of the table.</returns>
      public string GetTableName()
      {
         return TableName;
      }

      /// <summary>
      /// Gets column's name that is the primary key.
      /// </summary>
      /// <returns>Column name.</returns>
      public string GetPrimaryColumnName()
      {
         return ColumnId;
      }

      /// <summary>
      /// Gets column's name that is the identity.
      /// </summary>
      /// <returns>Column name.</returns>
      public string GetIdentityColumnName()
      {
         // The primary key and the identity are the same ID column.
         return ColumnId;
      }
      /// <summary>
      /// Gets value of a column.
      /// </summary>
      /// <param name="columnName">The name of a column.</param>
      /// <returns>The value of the column if found, null otherwise.</returns>
      public object GetColumnValue(string columnName)
      {
         // Matching ignores case, so "fullname" and "FULLNAME" both resolve to FullName. Names are
         // compared bare, so a FullColumn value such as "accUser.ID" matches nothing and gives
         // null.
         if (string.Compare(columnName, ColumnId, StringComparison.OrdinalIgnoreCase) == 0)
            return Id;

         if (string.Compare(columnName, ColumnFullName, StringComparison.OrdinalIgnoreCase) == 0)
            return FullName;

         if (string.Compare(columnName, ColumnUserName, StringComparison.OrdinalIgnoreCase) == 0)
            return UserName;

         if (string.Compare(columnName, ColumnIsBuiltIn, StringComparison.OrdinalIgnoreCase) == 0)
            return IsBuiltIn;

         if (string.Compare(columnName, ColumnExternalUserName, StringComparison.OrdinalIgnoreCase) == 0)
            return ExternalUserName;

         if (string.Compare(columnName, ColumnContent, StringComparison.OrdinalIgnoreCase) == 0)
            return Content;

         if (string.Compare(columnName, ColumnUserPreferences, StringComparison.OrdinalIgnoreCase) == 0)
            return UserPreferences;

         // Null here cannot be told apart from a known column whose value is null.
         return null;
      }
   }
}
