namespace Dalladex.Database
{
	using System;
	using System.Linq;

	using SyneRa.Extensions;
	using Dalladex.Database.Extensions;

	/// <summary>
	/// Static class with helper methods for filters.
	/// </summary>
	public static class FilterHelper
	{
		/// <summary>
		/// The character which is used as <b>open</b> bracket for database queries
		/// </summary>
		internal const string OpenBracketCharacter = "[";

		/// <summary>
		/// The character which is used as <b>close</b> bracket for database queries
		/// </summary>
		internal const string CloseBracketCharacter = "]";

		/// <summary>
		/// The character which is used as <b>underscore</b> character for database queries
		/// </summary>
		internal const string UnderScoreCharacter = "_";

		/// <summary>
		/// The character which is used as <b>percent</b> character for database queries
		/// </summary>
		internal const string PercentCharacter = "%";

		/// <summary>
		/// The character which is used as <b>caret</b> for database queries
		/// </summary>
		internal const string CaretCharacter = "^";

		/// <summary>
		/// The string representation for representing an <b>open</b> bracket unter
		/// the handling in FP, for macro-queries (for special database)
		/// </summary>
		internal const string ExpressionPlaceholderOpenBracket = "<!@#$zxcv21*(+fs>";

		/// <summary>
		/// The string representation for representing an <b>close</b> bracket unter
		/// the handling in FP, for macro-queries (for special database)
		/// </summary>
		internal const string ExpressionPlaceholderCloseBracket = "<&*fbL:po9()@4v>";

		/// <summary>
		/// The string representation for representing an <b>underscore</b> character unter
		/// the handling in FP, for macro-queries (for special database)
		/// </summary>
		internal const string ExpressionPlaceholderUnderscore = "<+-mts6#u4$$xa>";

		/// <summary>
		/// The string representation for representing an <b>percent</b> character unter
		/// the handling in FP, for macro-queries (for special database)
		/// </summary>
		internal const string ExpressionPlaceholderPercent = "<+tza#u4$$xa->";

		/// <summary>
		/// The string representation for representing an <b>caret</b> character unter
		/// the handling in FP, for macro-queries (for special database)
		/// </summary>
		internal const string ExpressionPlaceholderCaret = "<-qxw6#u4$$xa+>";

		/// <summary>
		/// Renames a columns within given string identifier.
		/// The string identifier will either contain columnn or couple tablename and column.
		/// </summary>
		/// <param name="colIdentifier">The column identifier.</param>
/// <param name="tableName">Name of the table.</param>
/// <param name="oldColumnName">Old name of the column.</param>
/// <param name="newColumnName">New name of the column.</param>
/// <returns>A new identifier with the renamed column, if the old columnname was present.</returns>
		public static string RenameColumnForColumnIdentifier(
			string colIdentifier,
			string tableName,
			string oldColumnName,
			string newColumnName)
		{
			// parse all segments of the column identifier
			string[] segments = colIdentifier.Split(new[] { '.' });
			if (segments.Length == 0)
			{
				// unvalid column identifier - no segments available
				return colIdentifier;
			}

			if (segments.Length > 1)
			{
				// we own a segment wich is both tablename and column, check wether table is present
				if (!tableName.Equals(segments.ElementAt(segments.Length - 2)))
				{
					// tablename is not present, we cannot rename it
					return colIdentifier;
				}
			}

			// check wether the correct columnname is in place
			if (!oldColumnName.Equals(segments.ElementAt(segments.Length - 1)))
			{
				return colIdentifier;
			}

			// replace columnname
			segments[segments.Length - 1] = newColumnName;

			return ComposeIdentifierFromSegments(segments);
		}

		/// <summary>
		/// Renames a tableName within given string identifier.
		/// The string identifier will either contain columnn or couple tablename and column.
		/// </summary>
		/// <param name="colIdentifier">The column identifier.</param>
/// <param name="oldTableName">Old name of the table.</param>
/// <param name="newTableName">New name of the table.</param>
/// <returns>A new identifier with the renamed table, if the old tablename was present.</returns>
		public static string RenameTableForColumnIdentifier(
			string colIdentifier,
			string oldTableName,
			string newTableName)
		{
			// parse all segments of the column identifier
			string[] segments = colIdentifier.Split(new[] { '.' });
			if (segments.Length == 0)
			{
				// unvalid column identifier - no segments available
				return colIdentifier;
			}

			if (segments.Length < 2)
			{
				// if we do not have table name and column name, we cannot process any further
				return colIdentifier;
			}

			// check wether the correct tablename is in place
			if (!oldTableName.Equals(segments.ElementAt(segments.Length - 2)))
			{
				return colIdentifier;
			}

			// replace tablename
			segments[segments.Length - 2] = newTableName;

			return ComposeIdentifierFromSegments(segments);
		}

		/// <summary>
		/// Applies the date formula.
		/// </summary>
		/// <param name="formula">The formula.</param>
		/// <param name="adjustment">The adjustment.</param>
		/// <param name="jdoLiterals">The jdo literals.</param>
		/// <returns>An SQL string...</returns>
		public static string ApplyDateFormula(
			DateOptions formula,
			string adjustment,
			Literals jdoLiterals)
		{
			switch (formula)
			{
				case DateOptions.CurrentDate:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:d}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now);
				case DateOptions.CurrentDateMinusDays:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:d}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now.AddDays(-Convert.ToInt32(adjustment)));
				case DateOptions.CurrentDatePlusDays:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:d}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now.AddDays(Convert.ToInt32(adjustment)));
				case DateOptions.CurrentDateNone:
					return string.Empty;
				case DateOptions.CurrentDateSetTime:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:d} {1}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now, adjustment);
				case DateOptions.CurrentDateTime:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:g}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now);
				case DateOptions.CurrentDateTimeMinusHours:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:g}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now.AddHours(-Convert.ToInt32(adjustment)));
				case DateOptions.CurrentDateTimePlusHours:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:g}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now.AddHours(Convert.ToInt32(adjustment)));
				case DateOptions.CurrentDateTimeMinusMinutes:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:g}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now.AddMinutes(-Convert.ToInt32(adjustment)));
				case DateOptions.CurrentDateTimePlusMinutes:
					return string.Format(jdoLiterals.GetDateTimeIdentifierPrefix() + "{0:g}" + jdoLiterals.GetDateTimeIdentifierSuffix(), DateTime.Now.AddMinutes(Convert.ToInt32(adjustment)));
				default:
					return string.Empty;
			}
		}

		/// <summary>
		/// Gets the compare method string.
		/// </summary>
	/// <param name="compareMethod">The compare method.</param>
	/// <param name="isForFilterProperty">if set to <c>true</c> if the match condition should be built for the filter property.</param>
	/// <returns>
	/// So sql compliant representation of the compare method.
	/// </returns>
		public static string GetCompareMethodString(DalladexCompareMethod compareMethod, bool isForFilterProperty)
		{
			switch (compareMethod)
			{
				case DalladexCompareMethod.LessThan:
					return "<";
				case DalladexCompareMethod.LessThanOrEqual:
					return "<=";
				case DalladexCompareMethod.Equal: // '=' for equal expressions
				case DalladexCompareMethod.BooleanEqual: // Boolean equal should be the same as equal...
					return "=";
				case DalladexCompareMethod.NotEqual:
				case DalladexCompareMethod.BooleanNotEqual:
					return "<>";
				case DalladexCompareMethod.GreaterThan:
					return ">";
				case DalladexCompareMethod.GreaterThanOrEqual:
					return ">=";
				case DalladexCompareMethod.Like:
					return "like";
				case DalladexCompareMethod.NotLike:
					return "not like";

				case DalladexCompareMethod.In:
					return "in";
				case DalladexCompareMethod.Between:
					return "between"; // between X and Y

				case DalladexCompareMethod.Empty:
					return "is empty";
				case DalladexCompareMethod.NotEmpty:
					return "is not empty";

				// Insight:
				// Using SqlLike a StartsWith Statement should look like 'mystring%',
				// so we need to append the percentage character at the end...
				case DalladexCompareMethod.StartsWith:
					return "like";
				case DalladexCompareMethod.NotStartsWith:
					return "not like";

				// Insight:
				// Using SqlLike a Contains Statement should look like '%mystring%',
				// so we need to append the percentage charactr at the beginning and the end...
				case DalladexCompareMethod.Contains:
					return "like";
				case DalladexCompareMethod.NotContains:
					return "not like";

				// Insight:
				// Using SqlLike a EndsWith Statement should look like '%mystring',
				// so we need to append the percentage character in the beginning...
				case DalladexCompareMethod.EndsWith:
					return "like";
				case DalladexCompareMethod.NotEndsWith:
					return "not like";

				case DalladexCompareMethod.Matches:
					return "=";
				case DalladexCompareMethod.NotMatches:
					return "<>";

				case DalladexCompareMethod.Before:
					return "<";
				case DalladexCompareMethod.On:
					return "=";
				case DalladexCompareMethod.After:
					return ">";
				case DalladexCompareMethod.NotBefore:
					return ">=";
				case DalladexCompareMethod.NotOn:
					return "<>";
				case DalladexCompareMethod.NotAfter:
					return "<=";

				case DalladexCompareMethod.Is:
					return (isForFilterProperty ? "=" : "is");
				case DalladexCompareMethod.IsNot:
					return (isForFilterProperty ? "<>" : "is not");

				default:
					return "";
			}
		}

		/// <summary>
		/// Refines a token for sql expression.
		/// <para>
		/// This means that all the single quote chacracters will be doubled
		/// after running this method.
		/// </para>
		/// <para>
		/// If the given <paramref name="token"/> needs to be refined for a LIKE statement
		/// the places holders are replaced with the SQL equivalent value.
		/// </para>
		/// </summary>
		/// <param name="token">The token string.</param>
		/// <param name="refineForLikeStatement">if set to <c>true</c> [refine for like statement].</param>
		/// <returns>
		/// The refined token.
		/// </returns>
		public static string RefineTokenForSqlExpression(string token, bool refineForLikeStatement)
		{
			return RefineTokenForSqlExpression(token, refineForLikeStatement, "'");
		}

		/// <summary>
		/// Refines a token for sql expression.
		/// <para>
		/// This means that all the single quote chacracters will be doubled
		/// after running this method.
		/// </para>
		/// <para>
		/// If the given <paramref name="token"/> needs to be refined for a LIKE statement
		/// the places holders are replaced with the SQL equivalent value.
		/// </para>
		/// </summary>
		/// <param name="token">The token string.</param>
		/// <param name="refineForLikeStatement">if set to <c>true</c> [refine for like statement].</param>
		/// <param name="delimiter">The delimiter.</param>
		/// <returns>
		/// The refined token.
		/// </returns>
		public static string RefineTokenForSqlExpression(string token, bool refineForLikeStatement, string delimiter)
		{
			string refinedString = token;
			if (refineForLikeStatement)
			{
				refinedString = RefineTokenForSqlLikeExpression(refinedString);
			}

			// we transform a single quote (') in doulbe quote('')
			refinedString = refinedString.Replace(delimiter, delimiter + delimiter);

			return refinedString;
		}

		/// <summary>
		/// Refines a token for sql like expression.
		/// </summary>
		/// <param name="token">The token.</param>
		/// <returns>The refined token.</returns>
		public static string RefineTokenForSqlLikeExpression(string token)
		{
			return token
			// first replace all types of brackets with placeholders
			.Replace(OpenBracketCharacter, ExpressionPlaceholderOpenBracket)
				.Replace(CloseBracketCharacter, ExpressionPlaceholderCloseBracket)

			// replace all underscores with placeholder
				.Replace(UnderScoreCharacter, ExpressionPlaceholderUnderscore)

			// replace all percents with placeholder
				.Replace(PercentCharacter, ExpressionPlaceholderPercent)

			// replace all carets with placeholder
				.Replace(CaretCharacter, ExpressionPlaceholderCaret)

			// replace open placeholder with real literals
				.Replace(ExpressionPlaceholderOpenBracket, "[[]")

			// replace close placeholder with real literals
				.Replace(ExpressionPlaceholderCloseBracket, "[]]")

			// replace underscore placeholder with real literals
				.Replace(ExpressionPlaceholderUnderscore, "[_]")

			// replace percent placeholder with real literals
				.Replace(ExpressionPlaceholderPercent, "[%]")

			// replace caret placeholder with real literals
				.Replace(ExpressionPlaceholderCaret, "[^]");
		}

		/// <summary>
		/// Gets the boolean Db value for Db type.
		/// </summary>
		/// <param name="booleanValue">if set to <c>true</c> [boolean value].</param>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>The correct representation of a boolean value for the database in int, depending on the DatabaseType.</returns>
		public static string GetBooleanDbValueForDbType(bool booleanValue, DatabaseType dbType)
		{
			switch (dbType)
			{
				case DatabaseType.FoxPro:
					return !booleanValue ? ".F." : ".T.";
				case DatabaseType.SampleDatabase:
				case DatabaseType.MsAccess:
				case DatabaseType.Excel:
				case DatabaseType.TextFile:
				case DatabaseType.DBase:
				case DatabaseType.JltFile:
					return !booleanValue ? "0" : "-1";
				case DatabaseType.VeldaVio:
				case DatabaseType.Paradox:
				case DatabaseType.OdbcDsnFile:
				case DatabaseType.OdbcNamedDsn:
				case DatabaseType.OleDbUdlFile:
				case DatabaseType.OleDbConnectionString:
				case DatabaseType.MsSqlServer:
				case DatabaseType.MySql:
				case DatabaseType.Oracle:
				case DatabaseType.Sqlite:
					return !booleanValue ? "0" : "1";
				default:
					return !booleanValue ? "0" : "1";
			}
		}

		/// <summary>
		/// Converts a boolean <paramref name="value"/> int a <see cref="bool"/> value for the
		/// selected <paramref name="dbType"/>.
		/// </summary>
		/// <param name="value">The boolean string representation.</param>
		/// <param name="dbType">Type of the SQL database.</param>
		/// <returns><see langword="true"/> if the <paramref name="value"/> is true, otherwise <see langword="false"/></returns>
		public static bool GetBooleanTrueFalseValueForDbType(string value, DatabaseType dbType)
		{
			return string.Compare(GetBooleanStringForDbType(value, dbType), "true", true) == 0;
		}

		/// <summary>
		/// Gets the date time identifier prefix for database type.
		/// </summary>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>The prefix for the JdoDatabase.</returns>
		public static string GetDateTimeIdentifierPrefixForDbType(DatabaseType dbType)
		{
			switch (dbType)
			{
				case DatabaseType.FoxPro:
					return "{^";
				case DatabaseType.SampleDatabase:
				case DatabaseType.MsAccess:
				case DatabaseType.Excel:
				case DatabaseType.TextFile:
				case DatabaseType.DBase:
				case DatabaseType.JltFile:
					return "#";
				case DatabaseType.VeldaVio:
				case DatabaseType.Paradox:
				case DatabaseType.OdbcDsnFile:
				case DatabaseType.OdbcNamedDsn:
				case DatabaseType.OleDbUdlFile:
				case DatabaseType.OleDbConnectionString:
				case DatabaseType.MsSqlServer:
				case DatabaseType.MySql:
				case DatabaseType.Oracle:
				case DatabaseType.Sqlite:
					return "'";
				default:
					return "'";
			}
		}

		/// <summary>
		/// Gets the date time identifier suffix for database type.
		/// </summary>
		/// <param name="dbType">Type of the db.</param>
		/// <returns>The suffix for the JdoDatabase.</returns>
		public static string GetDateTimeIdentifierSuffixForDbType(DatabaseType dbType)
		{
			switch (dbType)
			{
				case DatabaseType.FoxPro:
					return "}";
				case DatabaseType.SampleDatabase:
				case DatabaseType.MsAccess:
				case DatabaseType.Excel:
				case DatabaseType.TextFile:
				case DatabaseType.DBase:
				case DatabaseType.JltFile:
					return "#";
				case DatabaseType.VeldaVio:
				case DatabaseType.Paradox:
				case DatabaseType.OdbcDsnFile:
				case DatabaseType.OdbcNamedDsn:
				case DatabaseType.OleDbUdlFile:
				case DatabaseType.OleDbConnectionString:
				case DatabaseType.MsSqlServer:
				case DatabaseType.MySql:
				case DatabaseType.Oracle:
				case DatabaseType.Sqlite:
					return "'";
				default:
					return "'";
			}
		}

		/// <summary>
		/// Determines whether the given <paramref name="compareMethod"/> is valid for disjoint filter.
		/// </summary>
		/// <param name="compareMethod">The operation for comparing tw columns.</param>
		/// <returns>
		///   <c>true</c> if the specified <paramref name="compareMethod"/> is valid for disjoint filter; otherwise, <c>false</c>.
		/// </returns>
		public static bool IsCompareMethodValidForDisjointFilter(DalladexCompareMethod compareMethod)
		{
			switch (compareMethod)
			{
				case DalladexCompareMethod.BooleanEqual:
				case DalladexCompareMethod.LessThan:
				case DalladexCompareMethod.LessThanOrEqual:
				case DalladexCompareMethod.Equal:
				case DalladexCompareMethod.NotEqual:
				case DalladexCompareMethod.GreaterThan:
				case DalladexCompareMethod.GreaterThanOrEqual:
				case DalladexCompareMethod.Like:
				case DalladexCompareMethod.StartsWith:
				case DalladexCompareMethod.Contains:
				case DalladexCompareMethod.EndsWith:
				case DalladexCompareMethod.Matches:
				case DalladexCompareMethod.Before:
				case DalladexCompareMethod.On:
				case DalladexCompareMethod.After:
				case DalladexCompareMethod.Is:
				case DalladexCompareMethod.IsNot:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// A helper method to compose a string from a given array of string segments.
		/// </summary>
		/// <param name="segments">The string segments.</param>
		/// <returns>The composed string.</returns>
		private static string ComposeIdentifierFromSegments(string[] segments)
		{
			if (segments == null)
			{
				return string.Empty;
			}

			string identifierString = "";

			for (int idx = 0; idx < segments.Length; ++idx)
			{
				if (!identifierString.Equals(""))
				{
					identifierString += ".";
				}

				identifierString += segments.ElementAt(idx);
			}

			return identifierString;
		}

        /// <summary>
        /// Converts the bool value <paramref name="value"/> to a <see cref="bool"/> value for the
        /// given Database.
        /// </summary>
		/// <param name="value">The boolean string representation.</param>
        /// <param name="dbType">Type of the SQL database.</param>
/// <returns>
/// <b>TRUE</b> if the <paramref name="value"/>; <b>FALSE</b> otherwise
/// </returns>
		private static string GetBooleanStringForDbType(string value, DatabaseType dbType)
		{
			bool booleanValue = false;
			switch (dbType)
			{
				case DatabaseType.FoxPro:
					booleanValue = value == ".T.";
					break;

				case DatabaseType.SampleDatabase:
				case DatabaseType.MsAccess:
				case DatabaseType.Excel:
				case DatabaseType.TextFile:
				case DatabaseType.DBase:
				case DatabaseType.JltFile:
					booleanValue = value == "-1";
					break;
				case DatabaseType.VeldaVio:
				case DatabaseType.Paradox:
				case DatabaseType.OdbcDsnFile:
				case DatabaseType.OdbcNamedDsn:
				case DatabaseType.OleDbUdlFile:
				case DatabaseType.OleDbConnectionString:
				case DatabaseType.MsSqlServer:
				case DatabaseType.MySql:
				case DatabaseType.Oracle:
				case DatabaseType.Sqlite:
					booleanValue = value == "1";
					break;

				default:
					booleanValue = value == "1";
					break;
			}

			return !booleanValue ? "False" : "True";
		}
	}
}
