using System.Collections.Generic;
using SyneRa;

namespace Dalladex.Database.FilterUi.ViewModels
{
    /// <summary>
    /// Opening parentheses from none (empty string) up to five; the new-row default "(" is among
    /// them.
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
    /// Closing parentheses from none up to five; nothing here checks that they balance the opening
    /// ones.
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
    /// Only these four operators are offered, in this order.
    /// </summary>
    public class CombineSource : List<KeyValuePair<string, JdoFilterLogicalOperation>>
    {
        public CombineSource()
        {
            IEnumerable<KeyValuePair<string, JdoFilterLogicalOperation>> logicalOperations =
                FilterViewModel.GetLogicalOperationCaptionValueList(new List<JdoFilterLogicalOperation>
                {
                    JdoFilterLogicalOperation.AND,
                    JdoFilterLogicalOperation.NAND,
                    JdoFilterLogicalOperation.OR,
                    JdoFilterLogicalOperation.NOR,
                });

            AddRange(logicalOperations);
        }
    }

    /// <summary>
    /// One entry per BlankValue member, keyed by translated caption.
    /// </summary>
    public class BlankSource : List<KeyValuePair<string, BlankValue>>
    {
        public BlankSource()
        {
            Dictionary<string, BlankValue> blankList = FilterViewModel.GetBlankValueCaptionValueList();
            AddRange(blankList);
        }
    }

    /// <summary>
    /// Every compare list starts with Unknown, the value a new row uses, so a fresh row's selection
    /// is always among the choices.
    /// </summary>
    public class CompareMethodNumeric : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodNumeric()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.Unknown,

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
    /// The Database variants add IsBlank and IsNotBlank, which turn on the blank drop-down; the
    /// lists for literal values leave them out.
    /// </summary>
    public class CompareMethodDatabaseNumeric : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseNumeric()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.Unknown,

                    DalladexCompareMethod.NotEqual,
                    DalladexCompareMethod.LessThan,
                    DalladexCompareMethod.LessThanOrEqual,
                    DalladexCompareMethod.Equal,
                    DalladexCompareMethod.GreaterThanOrEqual,
                    DalladexCompareMethod.GreaterThan,
                    DalladexCompareMethod.IsBlank,
                    DalladexCompareMethod.IsNotBlank

                });


            AddRange(methods);
        }
    }

    /// <summary>
    /// Date lists use date wording (on, before, after) instead of the numeric operators.
    /// </summary>
    public class CompareMethodDateTime : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDateTime()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.Unknown,

                        DalladexCompareMethod.OnDate,
                        DalladexCompareMethod.NotOnDate,
                        DalladexCompareMethod.Before,
                        DalladexCompareMethod.After,
                        DalladexCompareMethod.OnOrBefore,
                        DalladexCompareMethod.OnOrAfter,
                        
                });

            AddRange(methods);
        }
    }

    public class CompareMethodDatabaseDateTime : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseDateTime()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.Unknown,

                        DalladexCompareMethod.OnDate,
                        DalladexCompareMethod.NotOnDate,
                        DalladexCompareMethod.Before,
                        DalladexCompareMethod.After,
                        DalladexCompareMethod.OnOrBefore,
                        DalladexCompareMethod.OnOrAfter,
                        DalladexCompareMethod.IsBlank,
                        DalladexCompareMethod.IsNotBlank

                    });

            AddRange(methods);
        }
    }

    /// <summary>
    /// Used for both String and Sql left values.
    /// </summary>
    public class CompareMethodString : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodString()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.Unknown,

                        DalladexCompareMethod.Is,
                        DalladexCompareMethod.IsNot,
                        DalladexCompareMethod.Contains,
                        DalladexCompareMethod.DoesNotContain,
                        DalladexCompareMethod.StartsWith,
                        DalladexCompareMethod.DoesNotStartWith,
                        DalladexCompareMethod.EndsWith,
                        DalladexCompareMethod.DoesNotEndWith,

                    });

            AddRange(methods);
        }
    }

    public class CompareMethodDatabaseString : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseString()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                    {
                        DalladexCompareMethod.Unknown,

                        DalladexCompareMethod.Is,
                        DalladexCompareMethod.IsNot,
                        DalladexCompareMethod.Contains,
                        DalladexCompareMethod.DoesNotContain,
                        DalladexCompareMethod.StartsWith,
                        DalladexCompareMethod.DoesNotStartWith,
                        DalladexCompareMethod.EndsWith,
                        DalladexCompareMethod.DoesNotEndWith,
                        DalladexCompareMethod.IsBlank,
                        DalladexCompareMethod.IsNotBlank
                });

            AddRange(methods);
        }
    }

    public class CompareMethodBoolean : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodBoolean()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.Unknown,

                    DalladexCompareMethod.IsTrue,
                    DalladexCompareMethod.IsFalse
                });

            AddRange(methods);
        }
    }

    public class CompareMethodDatabaseBoolean : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodDatabaseBoolean()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.Unknown,

                    DalladexCompareMethod.IsTrue,
                    DalladexCompareMethod.IsFalse,
                    DalladexCompareMethod.IsBlank,
                    DalladexCompareMethod.IsNotBlank
                });

            AddRange(methods);
        }
    }

    /// <summary>
    /// Fallback for Unknown or unhandled left types: with only Unknown on offer, nothing can be
    /// chosen until a left value is set.
    /// </summary>
    public class CompareMethodEmpty : List<KeyValuePair<string, DalladexCompareMethod>>
    {
        public CompareMethodEmpty()
        {
            IEnumerable<KeyValuePair<string, DalladexCompareMethod>> methods =
                 FilterViewModel.GetCompareMethodCaptionValueList(new List<DalladexCompareMethod>
                {
                    DalladexCompareMethod.Unknown
                });

            AddRange(methods);
        }
    }
} 
