/*
 * Wraps a list of schema columns so COM callers can build it one column at a time, and passes the
 * live list to the filter classes that check and synchronize against it. AddColumn turns each ADO
 * DataTypeEnum into a System.Data.DbType through ConvertAdoTypeToDbType before storing it.
 * ClearList empties the same list instance, so any reference already handed out by GetList sees
 * the change. Every exception is routed to HandleException instead of propagating directly to the
 * COM caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using ADODB;
using SyneRa.Exceptions;

namespace Dalladex.Database
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("29B81263-BF31-4798-9CB9-59FA6D44F3EC")]
    [ComVisible(true)]
    public class VbDalladexColumnList : IVbDalladexColumnList
    {

        #region >>Fields<<
        /// <summary>
        /// Created once in the constructor and never replaced, so the reference returned by GetList
        /// stays valid for the wrapper's lifetime.
        /// </summary>
        private List<DalladexSchemaColumn> _columnList;
        #endregion

        public VbDalladexColumnList() {
            _columnList = new List<DalladexSchemaColumn>();
        }

        /// <summary>
        /// Returns the internal list itself rather than a copy, so VbRecordFilter and
        /// VbSelectRecordFilterChoice read whatever columns are present at the time of their call.
        /// </summary>
        public List<DalladexSchemaColumn> GetList() {
            return _columnList;
        }

        /// <summary>
        /// Columns are appended in call order without any check for duplicates, so adding the same
        /// name twice stores two entries.
        /// </summary>
        public void AddColumn(string columnName, DataTypeEnum dataType, int length, string providerDataType) {
            try {
                _columnList.Add(new DalladexSchemaColumn {
                    ColumnName = columnName,
                    DbType = ConvertAdoTypeToDbType(dataType),
                    FieldSize = length,
                    ProviderDataType = providerDataType
                });
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        public void ClearList() {
            try {
                _columnList.Clear();
            } catch (Exception ex) {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Many ADO types fold onto one DbType, so the mapping cannot be reversed. For example,
        /// adVarWChar and adChar both become String, and adDBDate and adFileTime both become
        /// DateTime.
        /// </summary>
        private DbType ConvertAdoTypeToDbType(DataTypeEnum adoDataType) {
            try {
                switch (adoDataType) {
                    case DataTypeEnum.adArray:
                        return DbType.AnsiString;
                    case DataTypeEnum.adBigInt:
                        return DbType.Int64;
                    case DataTypeEnum.adBinary:
                    case DataTypeEnum.adVarBinary:
                    case DataTypeEnum.adLongVarBinary:
                    // adVariant is grouped with the binary types here and maps to Binary.
                    case DataTypeEnum.adVariant:
                        return DbType.Binary;
                    case DataTypeEnum.adBoolean:
                        return DbType.Boolean;
                    case DataTypeEnum.adCurrency:
                        return DbType.Currency;
                    case DataTypeEnum.adDBDate:
                    case DataTypeEnum.adDate:
                        return DbType.DateTime;
                    case DataTypeEnum.adDBTime:
                    case DataTypeEnum.adDBTimeStamp:
                    case DataTypeEnum.adFileTime:
                        return DbType.DateTime;
                    case DataTypeEnum.adDecimal:
                        return DbType.Decimal;
                    case DataTypeEnum.adDouble:
                        return DbType.Double;
                    case DataTypeEnum.adGUID:
                        return DbType.Guid;
                    case DataTypeEnum.adInteger:
                    // adSmallInt maps to Int32, the same as adInteger, rather than to Int16.
                    case DataTypeEnum.adSmallInt:
                        return DbType.Int32;
                    case DataTypeEnum.adTinyInt:
                        return DbType.SByte;
                    case DataTypeEnum.adChar:
                    case DataTypeEnum.adBSTR:
                    case DataTypeEnum.adWChar:
                    case DataTypeEnum.adVarChar:
                    case DataTypeEnum.adLongVarChar:
                    case DataTypeEnum.adVarWChar:
                    case DataTypeEnum.adLongVarWChar:
                        return DbType.String;
                    case DataTypeEnum.adNumeric:
                    case DataTypeEnum.adVarNumeric:
                        return DbType.VarNumeric;
                    case DataTypeEnum.adSingle:
                        return DbType.Single;
                    case DataTypeEnum.adUnsignedBigInt:
                        return DbType.UInt64;
                    case DataTypeEnum.adUnsignedInt:
                        return DbType.UInt32;
                    case DataTypeEnum.adUnsignedSmallInt:
                        return DbType.UInt16;
                    case DataTypeEnum.adUnsignedTinyInt:
                        return DbType.Byte;
                    // Any type without a case, such as adEmpty, maps to Object.
                    default:
                        return DbType.Object;
                }
            } catch (Exception ex) {
                // If HandleException returns, the column is still added, with Object as its type.
                ex.HandleException();
                return DbType.Object;
            }
        }
    }
}
