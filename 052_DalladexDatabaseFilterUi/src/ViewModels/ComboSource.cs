/*
 * Builds the fixed choice lists that the filter criteria editor binds its drop-downs to:
 * parenthesis strings, logical operations, blank options and compare methods. Each class is a List
 * subclass that fills itself once in its constructor, so a new instance carries its entries with
 * no further calls. Caption and value pairs come from the static helpers on FilterViewModel, which
 * translate each enum member's display text. JdoFilterCriteriaViewModel.CompareMethodSource picks
 * one compare list from the row's left value type, and the schema column's DbType when the left
 * value is a column, building a new instance on every read.
 */
using System.Collections.Generic;
using SyneRa;

namespace Dalladex.Database.FilterUi.ViewModels
{
    /// <summary>
    /// Opening choices are the empty string for no grouping, then one to five '(' characters, so an
    /// entry's index equals its count of parentheses; for example, index 3 is "(((". The new-row
    /// default "(" is the entry at index 1.
    /// </summary>
    public class BeginParenthesisSource : List<string>
    {
        public BeginParenthesisSource()
        {
            AddRange(new List<string>
            {
                "",
                "(",
                "((",
                "(((",
                "((((",
                "(((((",
            });
        }
    }
    
    /// <summary>
    /// Mirrors the opening list with ')' characters; the new-row default ")" is at index 1. Nothing
    /// in these lists keeps opening and closing counts balanced across rows.
    /// </summary>
    public class EndParenthesisSource : List<string>
    {
        public EndParenthesisSource()
        {
            AddRange(new List<string>
            {
                "",
                ")",
                "))",
                ")))",
                "))))",
                ")))))",
            });
        }
    }

    /// <summary>
    /// Only these three operators are offered, in this order.
    /// </summary>
    public class CombineSource : List<KeyValuePair<string, JdoFilterLogicalOperation>>
    {
        public CombineSource()
        {
            // Captions are built by the helper in the order of this list, and the drop-down shows
            // them in that same order.
            IEnumerable<KeyValuePair<string, JdoFilterLogicalOperation>> logicalOperations =
                FilterViewModel.GetLogicalOperationCaptionValueList(new List<JdoFilterLogicalOperation>
                {
                    JdoFilterLogicalOperation.End,
                    JdoFilterLogicalOperation.And,
                    JdoFilterLogicalOperation.Or,
                });

            // Captions are translated when the list is constructed, so each new instance reflects
            // the current translation.
            AddRange(logicalOperations);
        }
    }

    /// <summary>
    /// The entries keep the enumeration order of the dictionary returned by
    /// GetBlankValueCaptionValueList, not an order written here.
    /// </summary>
    public class BlankSource : List<KeyValuePair<string, BlankValue>>
    {
        public BlankSource()
        {
            // Holds one entry for every BlankValue member; choosing one through the row's
            // BlankValue setter also rewrites that row's right value.
            Dictionary<string, BlankValue> blankList = FilterViewModel.GetBlankValueCaptionValueList();
            AddRange(blankList);
        }
    }

    /// <summary>
    /// Every compare list starts with None, the value a new row uses, so a fresh row's selection
    /// is always among the choices.
    /// </summary>
    public class CompareMethodNumeric : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodNumeric()
        {
            // NotEqual comes first, and the rest run from LessThan up to GreaterThan.
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.None,

                    DalladexCompareMethod.NotEqual,
                    DalladexCompareMethod.LessThan,
                    DalladexCompareMethod.LessThanOrEqual,
                    DalladexCompareMethod.Equal,
                    DalladexCompareMethod.GreaterThanOrEqual,
                    DalladexCompareMethod.GreaterThan, 
                });


            AddRange(methods);
        }
    }

    /// <summary>
    /// The Database variants add Is and IsNot (the blank test), which turn on the blank drop-down; the
    /// lists for literal values leave them out.
    /// </summary>
    public class CompareMethodDatabaseNumeric : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        /// <summary>
        /// CompareMethodSource returns this list when the left value is a column whose DbType is
        /// numeric.
        /// </summary>
        public CompareMethodDatabaseNumeric()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.None,

                    DalladexCompareMethod.NotEqual,
                    DalladexCompareMethod.LessThan,
                    DalladexCompareMethod.LessThanOrEqual,
                    DalladexCompareMethod.Equal,
                    DalladexCompareMethod.GreaterThanOrEqual,
                    DalladexCompareMethod.GreaterThan,
                    DalladexCompareMethod.Is,
                    DalladexCompareMethod.IsNot

                });


            AddRange(methods);
        }
    }

    /// <summary>
    /// CompareMethodSource returns this list for a DateFormula left value. It uses the date terms
    /// On, Before and After instead of the numeric symbols.
    /// </summary>
    public class CompareMethodDateTime : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDateTime()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.None,

                        DalladexCompareMethod.On,
                        DalladexCompareMethod.NotOn,
                        DalladexCompareMethod.Before,
                        DalladexCompareMethod.After,
                        DalladexCompareMethod.NotAfter,
                        DalladexCompareMethod.NotBefore,
                        
                });

            AddRange(methods);
        }
    }

    /// <summary>
    /// CompareMethodSource returns this list for a column whose DbType is a date or time type. It
    /// is the DateTime list with Is and IsNot added at the end.
    /// </summary>
    public class CompareMethodDatabaseDateTime : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseDateTime()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.None,

                        DalladexCompareMethod.On,
                        DalladexCompareMethod.NotOn,
                        DalladexCompareMethod.Before,
                        DalladexCompareMethod.After,
                        DalladexCompareMethod.NotAfter,
                        DalladexCompareMethod.NotBefore,
                        DalladexCompareMethod.Is,
                        DalladexCompareMethod.IsNot

                    });

            AddRange(methods);
        }
    }

    /// <summary>
    /// CompareMethodSource returns this list for String and SystemFormula left values. Each Not
    /// variant follows its positive form.
    /// </summary>
    public class CompareMethodString : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodString()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.None,

                        DalladexCompareMethod.Matches,
                        DalladexCompareMethod.NotMatches,
                        DalladexCompareMethod.Contains,
                        DalladexCompareMethod.NotContains,
                        DalladexCompareMethod.StartsWith,
                        DalladexCompareMethod.NotStartsWith,
                        DalladexCompareMethod.EndsWith,
                        DalladexCompareMethod.NotEndsWith,

                    });

            AddRange(methods);
        }
    }

    /// <summary>
    /// This is the fallback for a column that is not numeric, date or boolean. It is also used when
    /// no schema column is set, because CompareMethodSource then treats the type as DbType.String.
    /// </summary>
    public class CompareMethodDatabaseString : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseString()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.None,

                        DalladexCompareMethod.Matches,
                        DalladexCompareMethod.NotMatches,
                        DalladexCompareMethod.Contains,
                        DalladexCompareMethod.NotContains,
                        DalladexCompareMethod.StartsWith,
                        DalladexCompareMethod.NotStartsWith,
                        DalladexCompareMethod.EndsWith,
                        DalladexCompareMethod.NotEndsWith,
                        DalladexCompareMethod.Is,
                        DalladexCompareMethod.IsNot
                });

            AddRange(methods);
        }
    }

    /// <summary>
    /// CompareMethodSource returns this list for a FixedBoolean left value.
    /// </summary>
    public class CompareMethodBoolean : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodBoolean()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.None,

                    DalladexCompareMethod.BooleanEqual,
                    DalladexCompareMethod.BooleanNotEqual
                });

            AddRange(methods);
        }
    }

    /// <summary>
    /// CompareMethodSource returns this list for a column whose DbType is boolean.
    /// </summary>
    public class CompareMethodDatabaseBoolean : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseBoolean()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.None,

                    DalladexCompareMethod.BooleanEqual,
                    DalladexCompareMethod.BooleanNotEqual,
                    DalladexCompareMethod.Is,
                    DalladexCompareMethod.IsNot
                });

            AddRange(methods);
        }
    }

    /// <summary>
    /// Fallback for None or unhandled left types: with only None on offer, nothing can be
    /// chosen until a left value is set.
    /// </summary>
    public class CompareMethodEmpty : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        /// <summary>
        /// CompareMethodSource's default branch returns this list, which covers a None left type.
        /// </summary>
        public CompareMethodEmpty()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                 FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.None
                });

            AddRange(methods);
        }
    }
} 
