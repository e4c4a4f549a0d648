using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database
{
   /// <summary>
   /// A final, top-most class for all role of a specifc watch list. 
   /// This class serves as the interface between the inner-workings of
   /// a specific watch list and the rest of the program.
   /// </summary>
   public sealed class DriverManager : WatchListDriverManager<
      DbWatchListConnectionSettings, DbWatchListSearchData, DbWatchListSetup, DriverManager, Driver>
   {
      #region Public constant fields

      /// <summary>
      /// Log file name for this connector.
      /// </summary>
      public const string FileNameDbWatchListLog = "databaseWatchlist-connector.log";

      #endregion

      // The following constants corresponds to the Order column in the Collection Name for the underlying data
      #region Constant fields

      public const int ColumnCollectionNameAttributeIndex = 3;
      /// <summary>
      /// Index of the data type attribute in the collection schema; the name attribute sits at
      /// index three.
      /// </summary>
      public const int ColumnCollectionDataTypeAttributeIndex = 11;

      #endregion

      #region Data types

      // The following constants corresponds to the DataType column of the underlying data
      public const string DataTypeBoolean = "Boolean";
      public const string DataTypeByte = "Byte";
      public const string DataTypeByteArray = "Byte[]";
      public const string DataTypeChar = "Char";
      public const string DataTypeCharArray = "Char[]";
      public const string DataTypeDateTime = "DateTime";
      public const string DataTypeDbNull = "DBNull";
      public const string DataTypeDecimal = "Decimal";
      public const string DataTypeDouble = "Double";
      public const string DataTypeEmpty = "Empty";
      public const string DataTypeInt16 = "Int16";
      public const string DataTypeInt32 = "Int32";
      public const string DataTypeInt64 = "Int64";
      public const string DataTypeObject = "Object";
      public const string DataTypeSByte = "SByte";
      public const string DataTypeSByteArray = "SByte[]";
      public const string DataTypeSingle = "Single";
      public const string DataTypeString = "String";
      public const string DataTypeUInt16 = "UInt16";
      public const string DataTypeUInt32 = "UInt32";
      public const string DataTypeUInt64 = "UInt64";

      #endregion

      // This value represents the position of the field within the underlying data table
      public const int DataSourceInformationLiteralsIndex = 12;


      protected override void Initialize()
      {
         // The watch list type is set before base initialization, so the base sees the database
         // list type.
         WatchListType = WatchListTypes.DbWatchList;
         base.Initialize();
      }
   }
}
