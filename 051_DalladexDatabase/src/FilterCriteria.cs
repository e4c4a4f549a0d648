namespace Dalladex.Database
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Text;
	using System.Linq;

	using SyneRa;
	using SyneRa.Exceptions;
	using SyneRa.Extensions;
	using Dalladex.Database.Extensions;

	/// <summary>
	/// Summary description for FilterCriterion.
	/// </summary>
	public class FilterCriteria : DalladexBaseClass<FilterCriteria>
	{
		/// <summary>
		/// The only valid value should be "("
		/// </summary>
		public string BeginParenthesis { get; set; }

		/// <summary>
		/// Gets or sets the uncomparable value for this Criterion.
		/// </summary>
		public ColumnValue LeftValue { get; set; }

		/// <summary>
		/// Gets or sets the comparemethod for comparing two values within this Criterion.
		/// </summary>
		public DalladexCompareMethod CompareMethod { get; set; }

		/// <summary>
		/// Gets or sets the comparable value for this Criterion
		/// </summary>
		public ColumnValue RightValue { get; set; }

		/// <summary>
		/// The only valid value should be ")"
		/// </summary>
		public string EndParenthesis { get; set; }

		/// <summary>
		/// Gets or sets the logicaloperation for this Criterion which can be either None, AND or OR
		/// and is used to append the matchcondition for this Criterion to the next Criterion
		/// </summary>
		public JdoFilterLogicalOperation LogicalOperation { get; set; }

		/// <summary>
		/// The <see cref="LogicalOperation"/> formatted as an SQL compliant string.
		/// </summary>
		internal string LogicalOperationString
		{
			get
			{
				switch (this.LogicalOperation)
				{
					case JdoFilterLogicalOperation.And:
						return " AND ";
					case JdoFilterLogicalOperation.Or:
						return " OR ";
					default:
						return "";
				}
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterCriteria"/> class.
		/// </summary>
		public FilterCriteria()
		{
			this.BeginParenthesis = "(";
			this.LeftValue = new ColumnValue();
			this.CompareMethod = DalladexCompareMethod.None;
			this.RightValue = new ColumnValue();
			this.EndParenthesis = ")";
			this.LogicalOperation = JdoFilterLogicalOperation.End;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilterCriteria"/> class.
		/// </summary>
		/// <param name="columnName">The name of the column which should be evaluated.</param>
		/// <param name="compareMethod">The selected comparison operator (i.e. equal)</param>
		/// <param name="columnValue">A text-value which represents the value which should be compared.</param>
		public FilterCriteria(
			string columnName,
			DalladexCompareMethod compareMethod,
			object columnValue)
		{
			this.BeginParenthesis = "(";
			this.LeftValue = new ColumnValue { ColumnValueType = JdoColumnValueType.ColumnName, Value = columnName };
			this.CompareMethod = compareMethod;
			this.RightValue = new ColumnValue { ColumnValueType = JdoColumnValueType.String, Value = columnValue };
			this.EndParenthesis = ")";
			this.LogicalOperation = JdoFilterLogicalOperation.End;
		}

		/// <summary>
		/// Renames the table.
		/// </summary>
		/// <param name="oldTableName">Old name of the table.</param>
		/// <param name="newTableName">New name of the table.</param>
		public void RenameTable(string oldTableName, string newTableName)
		{
			this.LeftValue.RenameTable(oldTableName, newTableName);
			this.RightValue.RenameTable(oldTableName, newTableName);
		}

		/// <summary>
		/// Renames a column of a table is is in the lhsValue or rhsValue.
		/// </summary>
		/// <param name="tableName">Name of the table.</param>
		/// <param name="oldlhsValue">The old <see cref="LeftValue"/>.</param>
		/// <param name="newLhsValue">The new <see cref="LeftValue"/>.</param>
		public void RenameColumn(string tableName, string oldlhsValue, string newLhsValue)
		{
			this.LeftValue.RenameColumn(tableName, oldlhsValue, newLhsValue);
			this.RightValue.RenameColumn(tableName, oldlhsValue, newLhsValue);
		}

		/// <summary>
		/// Gets the compare string for the columns and the datatypes of the surrounding
		/// <see cref="FilterCriteria"/> class.
		/// </summary>
		/// <param name="jdoLiterals">The literals.</param>
		/// <returns>So sql compliant representation of the matchcondition.</returns>
		public string GetMatchCondition(Literals jdoLiterals)
		{
			return GetMatchCondition(jdoLiterals, false, "", "");
		}

		public string GetMatchCondition(Literals jdoLiterals, bool isValidForFilterProperty)
		{
			return GetMatchCondition(jdoLiterals, isValidForFilterProperty, "", "");
		}

		/// <summary>
		/// Gets the compare string for the columns and the datatypes of the surrounding
		/// <see cref="FilterCriteria"/> class.
		/// </summary>
		/// <param name="jdoLiterals">The literals.</param>
/// <param name="isValidForFilterProperty">if set to <c>true</c> if the match condition should be built for the filter property.</param>
/// <param name="loggedInUser">The logged in user.</param>
/// <param name="workstationLocation">The workstation location.</param>
/// <returns>
/// So sql compliant representation of the matchcondition.
/// </returns>
		public string GetMatchCondition(Literals jdoLiterals, bool isValidForFilterProperty, string loggedInUser, string workstationLocation)
		{
			StringBuilder matchCondition = new StringBuilder();

			if (this.CompareMethod == DalladexCompareMethod.BooleanEqual
				|| this.CompareMethod == DalladexCompareMethod.BooleanNotEqual)
			{
				matchCondition.Append(this.GetBooleanMatchCondition(jdoLiterals, isValidForFilterProperty));
			}
			else
			{
				matchCondition.Append(this.BeginParenthesis);
				matchCondition.Append(this.LeftValue.GetSqlString(jdoLiterals, this.CompareMethod, loggedInUser, workstationLocation));
				matchCondition.Append(" ");
				matchCondition.Append(FilterHelper.GetCompareMethodString(this.CompareMethod, isValidForFilterProperty));
				matchCondition.Append(" ");
				matchCondition.Append(this.RightValue.GetSqlString(jdoLiterals, this.CompareMethod, loggedInUser, workstationLocation));
				matchCondition.Append(this.EndParenthesis);
				matchCondition.Append(this.LogicalOperationString);
			}

			matchCondition.Append(" ");
			return matchCondition.ToString();
		}

		public string GetMatchConditionForDisjointRs()
		{
			Literals literals = new Literals();
			literals.SetIdentifierPrefix(literals.GetDisjointRsPreffix());
			literals.SetIdentifierSuffix(literals.GetDisjointRsSuffix());
			return this.GetMatchCondition(literals);
		}
/// <summary>
/// Determines whether the criteria is a valid <see cref="CompareMethod"/> for the specified <paramref name="columns"/>,
/// by checking the data types of the columns referenced by <see cref="LeftValue"/> or <see cref="RightValue"/>.
/// </summary>
/// <param name="columns">The columns to run the comparison check on.</param>
/// <returns>
///   <c>true</c> if the Comparison is valid, otherwise <c>false</c>.
/// </returns>
		public bool IsValidComparison(List<DalladexSchemaColumn> columns)
		{
			if (columns == null)
			{
				return false;
			}

			// Check whether the left value is a column, if it is...
			if (this.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName)
			{
				// Check whether the value is valid for the CompareMethod...
				if (!IsValidSqlColumnComparison(columns, this.LeftValue.Value.ToString()))
				{
					return false;
				}
			}

			// Check whether the right value is a column, if it is...
			if (this.RightValue.ColumnValueType == JdoColumnValueType.ColumnName)
			{
				// Check whether the value is valid for the CompareMethod...
				if (!IsValidSqlColumnComparison(columns, this.RightValue.Value.ToString()))
				{
					return false;
				}
			}

			return true;
		}

/// <summary>
/// Synchs this <see cref="FilterCriteria"/> with the update <paramref name="columns"/>.
/// </summary>
/// <param name="columns">The columns.</param>
/// <returns><c>true</c> if the  <see cref="FilterCriteria"/> was synced correctly, otherwise <c>false</c>.</returns>
		public bool Synchonize(List<DalladexSchemaColumn> columns)
		{
			if (columns == null)
			{
				return false;
			}

			// Check whether the left value is a column, if it is...
			if (this.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName)
			{
				// Check whether the value is valid for the CompareMethod...
				if (!SynchronizeColumn(columns, this.LeftValue.Value.ToString()))
				{
					return false;
				}
			}

			// Check whether the right value is a column, if it is...
			if (this.RightValue.ColumnValueType == JdoColumnValueType.ColumnName)
			{
				// Check whether the value is valid for the CompareMethod...
				if (!SynchronizeColumn(columns, this.RightValue.Value.ToString()))
				{
					return false;
				}
			}

			return true;
		}

/// <summary>
/// Gets the <see cref="GetMatchCondition"/> for a <see cref="FilterCriteria"/> with
/// <see cref="CompareMethod"/> <see cref="DalladexCompareMethod.BooleanEqual"/> or
/// <see cref="DalladexCompareMethod.BooleanNotEqual"/>
/// </summary>
/// <param name="literals">The literals.</param>
/// <param name="isForFilterProperty">if set to <c>true</c> if the match condition should be built for the filter property.</param>
/// <returns>
/// So sql compliant representation of the matchcondition.
/// </returns>
		private string GetBooleanMatchCondition(Literals literals, bool isForFilterProperty)
		{
			try
			{
				bool lhsIsColumn = this.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName;
				bool rhsIsColumn = this.RightValue.ColumnValueType == JdoColumnValueType.ColumnName;
				DalladexCompareMethod adjustedCompareMethod = this.CompareMethod;

				string matchCondition;
				if (lhsIsColumn && !rhsIsColumn)
				{
					string rhsValue = this.GetBooleanSqlExpression(
						this.RightValue,
						isForFilterProperty,
						literals,
						true,
						ref adjustedCompareMethod);
					matchCondition = this.GetBooleanSqlExpression(this.LeftValue, isForFilterProperty, literals, false)
						+ " " + FilterHelper.GetCompareMethodString(adjustedCompareMethod, isForFilterProperty) + " " + rhsValue;
				}
				else if (!lhsIsColumn && rhsIsColumn)
				{
					string lhsValue = this.GetBooleanSqlExpression(
						this.LeftValue,
						isForFilterProperty,
						literals,
						true,
						ref adjustedCompareMethod);
					matchCondition = lhsValue + " " + FilterHelper.GetCompareMethodString(adjustedCompareMethod, isForFilterProperty)
						+ " " + this.GetBooleanSqlExpression(this.RightValue, isForFilterProperty, literals, false);
				}
				else
				{
					matchCondition = this.GetBooleanSqlExpression(this.LeftValue, isForFilterProperty, literals, false)
						+ " " + FilterHelper.GetCompareMethodString(this.CompareMethod, isForFilterProperty) + " "
						+ this.GetBooleanSqlExpression(this.RightValue, isForFilterProperty, literals, false);
				}

				return this.BeginParenthesis + matchCondition + this.EndParenthesis + this.LogicalOperationString;
			}
			catch (Exception exc)
			{
				exc.HandleException();
			}

			return string.Empty;
		}

		/// <summary>
		/// Gets the boolean SQL expression for a given <see cref="ColumnValue"/>, by calling
		/// <see cref="M:GetBooleanSqlExpression(ColumnValue, bool, Literals, bool, ref DalladexCompareMethod)"/>.
		/// </summary>
		/// <param name="columnValue">The column value.</param>
		/// <param name="isForFilterProperty">if set to <c>true</c> if the match condition should be built for the filter property.</param>
		/// <param name="literals">The literals.</param>
		/// <param name="convertValue">if set to <c>true</c> the value should be converted.</param>
		/// <returns>
		/// So sql compliant representation of the left value of this <see cref="FilterCriteria"/>.
		/// </returns>
		private string GetBooleanSqlExpression(
			ColumnValue columnValue,
			bool isForFilterProperty,
			Literals literals,
			bool convertValue)
		{
			DalladexCompareMethod dummy = DalladexCompareMethod.None;
			return this.GetBooleanSqlExpression(columnValue, isForFilterProperty, literals, convertValue, ref dummy);
		}

		/// <summary>
		/// Gets the SQL compliant condition to compare the given <paramref name="columnValue"/>.
		/// <para>
		/// If the <paramref name="columnValue"/> is a string or a fixed boolean and should be converted,
		/// it is compared against the database specific representation of <c>false</c>.
		/// </para>
		/// <para>
		/// If the value evaluates to <c>true</c>, the <paramref name="adjustedCompareMethod"/> is changed from
		/// <see cref="DalladexCompareMethod.BooleanEqual"/> to <see cref="DalladexCompareMethod.BooleanNotEqual"/> or
		/// from <see cref="DalladexCompareMethod.BooleanNotEqual"/> to <see cref="DalladexCompareMethod.BooleanEqual"/>.
		/// </para>
		/// </summary>
		/// <param name="columnValue">The colum value.</param>
/// <param name="isForFilterProperty">if set to <c>true</c> if the match condition should be built for the filter property.</param>
/// <param name="jdoLiterals">The jdo literals.</param>
		/// <returns>
		/// So sql compliant representation of the left value of this <see cref="FilterCriteria"/>.
		/// </returns>
		/// <param name="adjustedCompareMethod">
		/// Gets or sets the final comparison method, where <see cref="DalladexCompareMethod.BooleanEqual"/>
		/// and <see cref="DalladexCompareMethod.BooleanNotEqual"/> are swapped depending on the <paramref name="columnValue"/> and the
		/// <see cref="CompareMethod"/>
		/// .
		/// </param>
		/// <param name="convertValue">if set to <c>true</c> the value in the filter should be converted.</param>
		private string GetBooleanSqlExpression(
			ColumnValue columnValue,
			bool isForFilterProperty,
			Literals jdoLiterals,
			bool convertValue,
			ref DalladexCompareMethod adjustedCompareMethod)
		{
			if (
				(columnValue.ColumnValueType != JdoColumnValueType.String
					&& columnValue.ColumnValueType != JdoColumnValueType.FixedBoolean) || !convertValue)
			{
				return columnValue.GetSqlString(jdoLiterals, this.CompareMethod);
			}

			ColumnValue clonedColumnValue = columnValue.DeepClone();
			clonedColumnValue.Value = FilterHelper.GetBooleanDbValueForDbType(false, jdoLiterals.DbType);

			if (!Convert.ToBoolean(columnValue.Value))
			{
				return clonedColumnValue.GetSqlString(jdoLiterals, this.CompareMethod);
			}
			else
			{
				string modifiedSqlString;
				if (this.CompareMethod == DalladexCompareMethod.BooleanEqual)
				{
					adjustedCompareMethod = DalladexCompareMethod.BooleanNotEqual;

					modifiedSqlString = clonedColumnValue.GetSqlString(
						jdoLiterals,
						adjustedCompareMethod);
				}
				else
				{
					adjustedCompareMethod = DalladexCompareMethod.BooleanEqual;

					modifiedSqlString = clonedColumnValue.GetSqlString(
						jdoLiterals,
						adjustedCompareMethod);
				}

				return modifiedSqlString;
			}
		}

		/// <summary>
		/// Gets the column from the given columns and checks whether the datatype of the column matches with the
		/// compare method.
		/// </summary>
		/// <param name="columns">The list of the colums which will be compared against.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns><c>true</c> if the syntax is valid, otherwise <c>false</c>.</returns>
		private bool IsValidSqlColumnComparison(List<DalladexSchemaColumn> columns, string columnName)
		{
			if (columns == null)
			{
				return false;
			}

			DalladexSchemaColumn dalladexSchemaColumn = columns.SingleOrDefault(x => x.ColumnName == columnName);

			if (dalladexSchemaColumn == null)
			{
				return false;
			}

			DbType dbType = dalladexSchemaColumn.DbType;
			return this.IsValidCompareMethod(dbType);
		}

		/// <summary>
		/// Determines whether the selected <see cref="DalladexCompareMethod"/> is valid for the specified <paramref name="type" />.
		/// </summary>
		/// <param name="type">The  <see cref="DalladexCompareMethod"/>.</param>
		/// <returns>
		///   <c>true</c> if the <paramref name="type" /> is valid, otherwise <c>false</c>.
		/// </returns>
		public bool IsValidCompareMethod(DbType type)
		{
			switch (this.CompareMethod)
			{
				case DalladexCompareMethod.Equal:
				case DalladexCompareMethod.NotEqual:
					return type.IsNumericDataType() || type.IsBooleanDataType();

				case DalladexCompareMethod.LessThan:
				case DalladexCompareMethod.LessThanOrEqual:
				case DalladexCompareMethod.GreaterThan:
				case DalladexCompareMethod.GreaterThanOrEqual:
					return type.IsNumericDataType();

				case DalladexCompareMethod.Before:
				case DalladexCompareMethod.On:
				case DalladexCompareMethod.After:
				case DalladexCompareMethod.NotBefore:
				case DalladexCompareMethod.NotOn:
				case DalladexCompareMethod.NotAfter:
					return type.IsDateTimeDataType();

				case DalladexCompareMethod.Empty:
				case DalladexCompareMethod.NotEmpty:
				case DalladexCompareMethod.StartsWith:
				case DalladexCompareMethod.Contains:
				case DalladexCompareMethod.EndsWith:
				case DalladexCompareMethod.Matches:
				case DalladexCompareMethod.NotStartsWith:
				case DalladexCompareMethod.NotContains:
				case DalladexCompareMethod.NotEndsWith:
				case DalladexCompareMethod.NotMatches:
					return type.IsCharacterDataType();

				case DalladexCompareMethod.Is:
				case DalladexCompareMethod.IsNot:
					return true;

				case DalladexCompareMethod.BooleanEqual:
				case DalladexCompareMethod.BooleanNotEqual:
					return type.IsBooleanDataType();

				default:
					return false;
			}
		}

		/// <summary>
		/// Gets the column from the given columns and checks whether the datatype of the column matches with the
		/// compare method.
		/// </summary>
		/// <param name="columns">The list of the colums which will be synced.</param>
		/// <param name="columnName">Name of the column.</param>
		/// <returns><c>true</c> if the syntax is valid, otherwise <c>false</c>.</returns>
		private bool SynchronizeColumn(List<DalladexSchemaColumn> columns, string columnName)
		{
			if (columns == null)
			{
				return false;
			}

			DalladexSchemaColumn dalladexSchemaColumn = columns.SingleOrDefault(c => c.ColumnName == columnName);

			if (dalladexSchemaColumn == default(DalladexSchemaColumn))
			{
				return false;
			}

			return this.IsValidCompareMethod(dalladexSchemaColumn.DbType);
		}

/// <summary>
/// Determines whether the specified <see cref="FilterCriteria"/> is the same as this <see cref="FilterCriteria"/>.
/// <para>
/// Only <see cref="BeginParenthesis"/>, <see cref="EndParenthesis"/>, <see cref="LeftValue"/>, <see cref="RightValue"/>
/// and <see cref="CompareMethod"/> are considered by the comparison. The <see cref="LogicalOperation"/> is ignored.
/// </para>
/// </summary>
/// <param name="filterCriteria">The <see cref="FilterCriteria"/> to comparee.</param>
/// <returns>
///   <see langword="true"/> if the specified <paramref name="filterCriteria" /> is same; otherwise, <see langword="false"/>.
/// </returns>
		public bool IsSameAs(FilterCriteria filterCriteria)
		{
			if (this.BeginParenthesis != filterCriteria.BeginParenthesis)
			{
				return false;
			}

			if (this.EndParenthesis != filterCriteria.EndParenthesis)
			{
				return false;
			}

			if (!this.LeftValue.IsSameAs(filterCriteria.LeftValue))
			{
				return false;
			}

			if (!this.RightValue.IsSameAs(filterCriteria.RightValue))
			{
				return false;
			}

			if (this.CompareMethod != filterCriteria.CompareMethod)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Determines whether this instance is blank.
		/// </summary>
		/// <returns>
		///   <c>true</c> if this instance is blank; otherwise, <c>false</c>.
		/// </returns>
		public bool IsBlank()
		{
			if (this.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName)
			{
				if (this.CompareMethod == DalladexCompareMethod.Is
					|| this.CompareMethod == DalladexCompareMethod.IsNot)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The xml tag for the <see cref="FilterCriteria"/> class, which gets also used
		/// to store the elements.
		/// </summary>
		/// <returns>The xml tag of this class.</returns>
		public override string XmlTag
		{
			get
			{
				return "FilterCriteria";
			}
		}

		/// <summary>
		/// Reads the Xml element, with the specified <paramref name="currentElement"/> value from
		/// the given <paramref name="reader"/>.
		/// </summary>
		/// <param name="reader">The <see cref="XmlReader"/> to raw the <see cref="XmlNode"/> from.</param>
		/// <param name="currentElement">The <see cref="XmlNode.Name"/> of the xml element to parse.</param>
		public override void ReadXmlElement(System.Xml.XmlReader reader, string currentElement)
		{
			switch (currentElement)
			{
				case "BegParenthesis":
				case "BegParanthesis":
					this.BeginParenthesis = GetParenthesisValue(reader.GetElementValue(), '(', "(");
					break;
				case "ColumnName":
				case "FieldName":
					this.LeftValue.ColumnValueType = JdoColumnValueType.ColumnName;
					this.LeftValue.Value = reader.GetElementValue();
					this.LeftValue.FixDateFormulaValue();
					break;
				case "LhsValue":
					this.LeftValue.ReadXml(reader);
					this.LeftValue.FixDateFormulaValue();
					break;
				case "CompareMethod":
					this.CompareMethod = (DalladexCompareMethod)Convert.ToInt32(reader.GetElementValue());
					break;
				case "FieldValue":
					this.RightValue.ColumnValueType = JdoColumnValueType.String;
					this.RightValue.Value = reader.GetElementValue();
					this.RightValue.FixDateFormulaValue();
					break;
				case "ColumnValue":
				case "RhsValue":
					this.RightValue.ReadXml(reader);
					this.RightValue.FixDateFormulaValue();
					break;
				case "EndParenthesis":
				case "EndParanthesis":
					this.EndParenthesis = GetParenthesisValue(reader.GetElementValue(), ')', ")");
					break;
				case "LogicalOperation":
					this.LogicalOperation =
						(JdoFilterLogicalOperation)Convert.ToInt32(reader.GetElementValue());
					break;
			}
		}

		public override void WriteXml(XmlClassWriter xmlClassWriter)
		{
			xmlClassWriter.WriteString("BegParenthesis", this.BeginParenthesis);
			xmlClassWriter.WriteClass<ColumnValue>("LhsValue", this.LeftValue);
			xmlClassWriter.WriteEnum("CompareMethod", this.CompareMethod);
			xmlClassWriter.WriteClass<ColumnValue>("RhsValue", this.RightValue);
			xmlClassWriter.WriteString("EndParenthesis", this.EndParenthesis);
			xmlClassWriter.WriteEnum("LogicalOperation", this.LogicalOperation);
		}

		public void CorrectValueTypes()
		{
			this.LeftValue.FixDateFormulaValue();
			this.RightValue.FixDateFormulaValue();
		}

		/// <summary>
		/// Returns the given parenthesis value if it only consists of the expected parenthesis
		/// character and white space, otherwise the default value.
		/// </summary>
		/// <param name="value">The value read from the xml.</param>
		/// <param name="parenthesis">The expected parenthesis character.</param>
		/// <param name="defaultValue">The default value.</param>
		/// <returns>The parenthesis value.</returns>
		private static string GetParenthesisValue(string value, char parenthesis, string defaultValue)
		{
			if (value == null || value.All(c => c == parenthesis || char.IsWhiteSpace(c)))
			{
				return value;
			}

			return defaultValue;
		}
	}
}
