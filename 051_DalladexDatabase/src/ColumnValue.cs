/*
 * Holds one operand of a filter condition (a value, its kind and an optional adjustment) and
 * renders it as a SQL fragment or as a display suffix. GetSqlString chooses the rendering from the
 * kind and, for literal kinds, from the comparison method. RenameTable and RenameColumn rewrite
 * only column-name operands in place. ReadXmlElement stores Value as the element text, so a
 * date-formula value stays a string until FixDateFormulaValue parses it into DateOptions; every
 * path that casts Value to DateOptions calls that method first.
 */
using System;
using System.ComponentModel;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.Database
{
    public class ColumnValue : DalladexBaseClass<ColumnValue>
    {
        private const String DefaultValue = "";
        private const JdoColumnValueType DefaultValueType = JdoColumnValueType.None;

        public object Value { get; set; }
        public JdoColumnValueType ColumnValueType { get; set; }
        public string Adjustment { get; set; }

        /// <summary>
        /// Display suffix for the operand: empty for None, ": " plus the Description text of the
        /// DateOptions member for date formulas, otherwise ": value" or ": value, adjustment" when
        /// Adjustment has non-blank text.
        /// </summary>
        public string HyperlinkText
        {
            get
            {
                if (ColumnValueType == JdoColumnValueType.None)
                {
                    return DefaultValue;
                }

                if (ColumnValueType == JdoColumnValueType.DateFormula)
                {
                    FixDateFormulaValue();

                    DateOptions d = (DateOptions)Value;

                    // Reads the DescriptionAttribute on the enum member; attributes[0] requires
                    // every DateOptions member to carry one, or the index throws.
                    DescriptionAttribute[] attributes = (DescriptionAttribute[])(d.GetType()
                          .GetField(d.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false));

                    return ": " + attributes[0].Description;
                }

                return string.IsNullOrWhiteSpace(Adjustment) ? ": " + Value : ": " + Value + ", " + Adjustment;
            }
        }

        public ColumnValue()
        {
            Value = DefaultValue;
            ColumnValueType = DefaultValueType;
            Adjustment = DefaultValue;
        }

        /// <summary>
        /// Parses a string Value (for example the text read from XML) into DateOptions, ignoring
        /// case; Enum.Parse throws when the text names no member. Values of other kinds, null
        /// values and values that are already DateOptions are left unchanged.
        /// </summary>
        public void FixDateFormulaValue()
        {
            if (ColumnValueType != JdoColumnValueType.DateFormula
                || Value == null
                || Value.GetType() == typeof(DateOptions))
            {
                return;
            }

            Value = Enum.Parse(typeof(DateOptions), Value.ToString(), true);
        }

        /// <summary>
        /// Compares all three fields. Equals(object, object) also compares runtime types, so the
        /// string "5" and a boxed number 5 differ, and a parsed DateOptions differs from its
        /// unparsed name. temp must not be null.
        /// </summary>
        public bool IsSameAs(ColumnValue temp)
        {
            if (Adjustment == temp.Adjustment
                && ColumnValueType == temp.ColumnValueType
                && Equals(Value, temp.Value))
            {
                return true;
            }
            return false;
        }

        public void RenameTable(string oldTableName, string newTableName)
        {
            if (ColumnValueType == JdoColumnValueType.ColumnName)
            {
                Value = FilterHelper.RenameTableForColumnIdentifier(Value.ToString(), oldTableName, newTableName);
            }
        }

        public void RenameColumn(string tableName, string oldColumnName, string newColumnName)
        {
            if (ColumnValueType == JdoColumnValueType.ColumnName)
            {
                Value = FilterHelper.RenameColumnForColumnIdentifier(Value.ToString(), tableName, oldColumnName, newColumnName);
            }
        }

        /// <summary>
        /// Same rendering with empty strings for the logged-in user and the workstation location.
        /// </summary>
        public string GetSqlString(Literals jdoLiterals, DalladexCompareMethod compareMethod)
        {
            return GetSqlString(jdoLiterals, compareMethod, "", "");
        }

        /// <summary>
        /// Returns null for None or any kind not handled below. Value must be non-null for every
        /// kind that calls Value.ToString().
        /// </summary>
        public string GetSqlString(Literals jdoLiterals, DalladexCompareMethod compareMethod, string loggedInUser, string workstationLocation)
        {
            switch (ColumnValueType)
            {
                case JdoColumnValueType.String:
                case JdoColumnValueType.FixedNumber:
                case JdoColumnValueType.FixedBoolean:
                    {
                        // Literal kinds are shaped by the comparison. Date comparisons wrap the
                        // token in the provider's date delimiters, and the pattern comparisons
                        // wrap it in quotes with % wildcards, e.g. "abc" with Contains gives
                        // '%abc%'.
                        switch (compareMethod)
                        {                                                                                        
                            case DalladexCompareMethod.Before:
                            case DalladexCompareMethod.On:
                            case DalladexCompareMethod.After:
                            case DalladexCompareMethod.NotBefore:
                            case DalladexCompareMethod.NotOn:
                            case DalladexCompareMethod.NotAfter:                   
                                {
                                    return jdoLiterals.GetDateTimeIdentifierPrefix() +
                                    FilterHelper.RefineTokenForSqlExpression(Value.ToString(), false) +
                                    jdoLiterals.GetDateTimeIdentifierSuffix();
                                }
                            case DalladexCompareMethod.StartsWith:
                            case DalladexCompareMethod.NotStartsWith:
                                return (String.Format("'{0}%'", FilterHelper.RefineTokenForSqlExpression(Value.ToString(), true)));
                            case DalladexCompareMethod.Contains:
                            case DalladexCompareMethod.NotContains:
                                return (String.Format("'%{0}%'", FilterHelper.RefineTokenForSqlExpression(Value.ToString(), true)));
                            case DalladexCompareMethod.EndsWith:
                            case DalladexCompareMethod.NotEndsWith:
                                return (String.Format("'%{0}'", FilterHelper.RefineTokenForSqlExpression(Value.ToString(), true)));
                            // The when guards quote only String operands for Equal, NotEqual, Like
                            // and NotLike. A FixedNumber 5 with Equal falls to default and renders
                            // unquoted as 5, while a String "5" renders as '5'.
                            case DalladexCompareMethod.Equal when ColumnValueType == JdoColumnValueType.String:
                            case DalladexCompareMethod.NotEqual when ColumnValueType == JdoColumnValueType.String:
                            case DalladexCompareMethod.Like when ColumnValueType == JdoColumnValueType.String:
                            case DalladexCompareMethod.NotLike when ColumnValueType == JdoColumnValueType.String:
                            case DalladexCompareMethod.Matches:
                            case DalladexCompareMethod.NotMatches:
                                return (String.Format("'{0}'", FilterHelper.RefineTokenForSqlExpression(Value.ToString(), false)));
                            default:
                                return FilterHelper.RefineTokenForSqlExpression(Value.ToString(), false);
                        }
                    }

                case JdoColumnValueType.ColumnName:
                    {
                        // Wraps the column name in the provider's identifier prefix and suffix.
                        string toReturn = GetSqlStringForIdentifier(Value.ToString(), jdoLiterals);

                        if (!String.IsNullOrEmpty(Adjustment))
                        {
                            // The adjustment must parse as a 64-bit integer. "-3" gives "<ident> -
                            // 3", "7" gives "<ident> + 7", and "0" gives "<ident> - 0".
                            toReturn = String.Format("{0} {1} {2}", toReturn, Sign(Adjustment), Abs(Adjustment));
                        }

                        return toReturn;
                    }

                case JdoColumnValueType.DateFormula:
                    {
                        string toReturn;

                        // A failed parse or formula is passed to HandleException and yields an
                        // empty string instead of propagating.
                        try
                        {
                            FixDateFormulaValue();
                            toReturn = FilterHelper.ApplyDateFormula((DateOptions)Value, Adjustment, jdoLiterals);
                        }
                        catch (Exception ex)
                        {
                            ex.HandleException();
                            toReturn = String.Empty;
                        }

                        return toReturn;
                    }

                case JdoColumnValueType.SystemFormula:
                    return (String.Format("'{0}'", FilterHelper.RefineTokenForSqlExpression(Value.ToString(), false)));
            }

            return null;
        }

        private string GetSqlStringForIdentifier(string value, Literals jdoLiterals)
        {
            return String.Format("{0}{1}{2}", jdoLiterals.IndentifierPefix, value, jdoLiterals.IndetifierSuffix);
        }

        private string Abs(string value)
        {
            return Math.Abs(Int64.Parse(value)).ToString();
        }

        private char Sign(string value)
        {
            // Zero and negative values both map to '-'; only positive values map to '+'.
            return (Int64.Parse(value) <= 0) ? '-' : '+';
        }

        public override string XmlTag
        {
            get { return "ColumnValue"; }
        }

        /// <summary>
        /// Called once per child element; names other than the three shown are ignored. ValueType
        /// is read as an integer and cast to the enum.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ValueType":
                    {
                        ColumnValueType = (JdoColumnValueType)Convert.ToInt32(reader.GetElementValue());
                        break;
                    }

                case "Value":
                    {
                        Value = reader.GetElementValue(); 
                        break;
                    }

                case "Adjustment":
                    {
                        Adjustment = reader.GetElementValue();
                        break;
                    }
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("ValueType", ColumnValueType);
            // An enum Value is written by its member name, which FixDateFormulaValue can parse
            // back after reading.
            xmlClassWriter.WriteString("Value", Value.ToString());
            xmlClassWriter.WriteString("Adjustment", Adjustment);
        }
    }
}
