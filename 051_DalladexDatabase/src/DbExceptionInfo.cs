/*
 * Extension methods on Exception that attach diagnostic key/value pairs through
 * AddExtendedProperty, describing the database, commands, data adapters and the column, filter and
 * order collections involved in a failed operation. Each method returns at once on a null
 * argument. The database and command collectors key their entries with the runtime type's full
 * name and catch any exception, so a failure while gathering details is not raised over the
 * exception being reported. Connection strings are recorded through their credential-stripped
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using SyneRa.Exceptions;
using Dalladex.Database.Extensions;
using Microsoft.Practices.EnterpriseLibrary.Data;

namespace Dalladex.Database
{
    public static class DbExceptionInfo
    {
        public static void CollectDbExceptionInfo(this Exception ex, Microsoft.Practices.EnterpriseLibrary.Data.Database database)
        {
            if (database == null)
            {
                return;
            }

            try
            {
                ex.AddExtendedProperty(database.GetType().FullName + "::database.DbProviderFactory", database.DbProviderFactory.ToString());
                ex.AddExtendedProperty(database.GetType().FullName + "::database.ConnectionString", database.ConnectionStringWithoutCredentials);
            }
            catch (System.Exception)
            {
            }
        }

        public static void CollectCommandExceptionInfo(this Exception ex, DbCommand command)
        {
            if (command == null)
            {
                return;
            }

            try
            {
                ex.AddExtendedProperty(command.GetType().FullName + "::command.CommandType", command.CommandType.ToString());
                ex.AddExtendedProperty(command.GetType().FullName + "::command.CommandText", command.CommandText);

                foreach (DbParameter dbParameter in command.Parameters)
                {
                    // A parameter with a null Value throws here; the catch swallows it, so later
                    // parameters and the connection string are not recorded.
                    ex.AddExtendedProperty(command.GetType().FullName + "::" + dbParameter.ParameterName, dbParameter.Value.ToString());      
                }

                if (command.Connection != null)
                {
                    ex.AddExtendedProperty(command.GetType().FullName + "::command.Connection.ConnectionString", command.Connection.ConnectionStringWithoutPassword());      
                }
            }
            catch (System.Exception)
            {
            }
        }

        public static void CollectDataAdapterExceptionInfo(this Exception ex, DbDataAdapter adapter)
        {
            if (adapter == null)
            {
                return;
            }

            // Each of the four commands is recorded in turn; unset commands are skipped by the
            // null check in CollectCommandExceptionInfo.
            CollectCommandExceptionInfo(ex, adapter.SelectCommand);
            CollectCommandExceptionInfo(ex, adapter.DeleteCommand);
            CollectCommandExceptionInfo(ex, adapter.InsertCommand);
            CollectCommandExceptionInfo(ex, adapter.UpdateCommand);
        }

        public static void CollectColumnNamesCollectionExceptionInfo(this Exception ex, ICollection<string> columnNames)
        {
            if (columnNames == null)
            {
                return;
            }

            foreach (var columnName in columnNames)
            {
                // The column name serves as both key and value.
                ex.AddExtendedProperty(columnName, columnName);
            }
        }

        public static void CollectColumnCollectionExceptionInfo(this Exception ex, ICollection<KeyValuePair<string, object>> columnCollection)
        {
            if (columnCollection == null)
            {
                return;
            }

            foreach (KeyValuePair<string, object> column in columnCollection)
            {
                // Convert.ToString turns a null column value into an empty string instead of
                // throwing.
                ex.AddExtendedProperty(column.Key, Convert.ToString(column.Value));
            }
        }

        public static void CollectFilterCollectionExceptionInfo(this Exception ex, ICollection<FilterCriteria> filterCollection)
        {
            if (filterCollection == null)
            {
                return;
            }

            foreach (FilterCriteria filter in filterCollection)
            {
                // The key is the left operand's text; the value joins left operand, compare method
                // name and right operand with no separators, e.g. "Age", "Equal", "5" gives
                // "AgeEqual5".
                ex.AddExtendedProperty(filter.LeftValue.Value.ToString(),
                    filter.LeftValue.Value.ToString() + filter.CompareMethod + filter.RightValue.Value);
            }
        }

        public static void CollectOrderCollectionExceptionInfo(this Exception ex, ICollection<KeyValuePair<string, bool>> orderCollection)
        {
            if (orderCollection == null)
            {
                return;
            }

            foreach (KeyValuePair<string, bool> order in orderCollection)
            {
                // Records the flag as "True" or "False" regardless of current culture.
                ex.AddExtendedProperty(order.Key, order.Value.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
