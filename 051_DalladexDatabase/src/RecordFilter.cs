/*
 * Models a record filter that renders to a SQL match condition in one of three modes chosen by
 * FilterOption: no filter, an ordered list of FilterCriteria whose fragments are joined, or a raw
 * SQL expression in CustomSqlFilter. Callers render with GetMatchCondition, passing a Literals
 * object that supplies identifier delimiters, and check structure with IsValidFilter. After a
 * schema change, Synchronize drops criteria that no longer fit, repairs their parentheses and may
 * fall back to no filtering. A raw SQL filter survives only if a CanFilterRunEvent subscriber
 * approves it. AppendFilter merges two filters, and the class reads and writes itself as XML.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;
using System.Xml;

namespace Dalladex.Database
{
    public class RecordFilter : DalladexBaseClass<RecordFilter>
    {
        /// <summary>
        /// The flag is passed by ref so handlers can change it. With several subscribers, each sees
        /// the value left by the one before it, and the last write wins.
        /// </summary>
        public delegate void IsFilterRunableHandler(RecordFilter filter, ref bool filterCanBeRun);

        /// <summary>
        /// CustomSqlFilter is left null here. Only SetToDefault or an explicit assignment gives it
        /// a value.
        /// </summary>
        public RecordFilter()
        {
            FilterCriteriaList = new List<FilterCriteria>();
            FilterOption = JdoFilterOption.DoNotFilter;
        }

        /// <summary>
        /// Raised by Synchronize only in raw SQL mode. With no subscriber the flag stays false and
        /// the SQL filter is switched off.
        /// </summary>
        public event IsFilterRunableHandler CanFilterRunEvent;

        /// <summary>
        /// Copies the fields but shares the source's criteria list by reference. Later edits to
        /// either filter's list therefore show in both, which is why AppendFilter passes a deep
        /// clone.
        /// </summary>
        public void AssignObject(RecordFilter filter)
        {
            Id = filter.Id;
            Name = filter.Name;
            FilterOption = filter.FilterOption;
            CustomSqlFilter = filter.CustomSqlFilter;
            FilterCriteriaList = filter.FilterCriteriaList;
        }

        /// <summary>
        /// Passes the rename to each criterion. The criteria decide whether their operands refer to
        /// the table; CustomSqlFilter text is not touched.
        /// </summary>
        public void RenameTable(string oldName, string newName) {
            foreach(FilterCriteria filterCriteria in FilterCriteriaList)
                filterCriteria.RenameTable(oldName, newName);
        }


        public void RenameColumn(string tableName, string oldColumnName, string newColumnName) {
            foreach(FilterCriteria filterCriteria in FilterCriteriaList)
                filterCriteria.RenameColumn(tableName, oldColumnName, newColumnName);
        }


        /// <summary>
        /// Resets CustomSqlFilter to a single space rather than to empty or null.
        /// </summary>
        public void SetToDefault() {
            FilterOption = JdoFilterOption.DoNotFilter;
            CustomSqlFilter = " ";
            FilterCriteriaList.Clear();
        }


        /// <summary>
        /// Returns the first criterion whose left or right operand is a column name matching the
        /// given name without regard to case. The left side is checked before the right. Any
        /// exception, for example an operand whose Value is null, goes to HandleException, and null
        /// is returned.
        /// </summary>
        public FilterCriteria GetFilterCriteriaForColumnName(string name) {
            try {
                if(string.IsNullOrEmpty(name) == true)
                    return null;

                foreach(FilterCriteria filter in FilterCriteriaList) {
                    if(filter.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName && string.Equals(name, filter.LeftValue.Value.ToString(), StringComparison.OrdinalIgnoreCase) == true)
                        return filter;

                    if(filter.RightValue.ColumnValueType == JdoColumnValueType.ColumnName && string.Equals(name, filter.RightValue.Value.ToString(), StringComparison.OrdinalIgnoreCase) == true)
                        return filter;
                }

                return null;
            } catch(Exception ex) {
                ex.HandleException();
                return null;
            }
        }

        public string GetMatchCondition(Literals jdoLiterals) {
            return GetMatchCondition(jdoLiterals, false);
        }

        public const string FalseMatchCondition = "1=0";

        /// <summary>
        /// In criteria-list mode, each criterion's fragment is appended with no separator added
        /// here, so every fragment must carry its own parentheses and logical operator. An empty
        /// list yields an empty string, and so does any other FilterOption value.
        /// </summary>
        public string GetMatchCondition(Literals jdoLiterals, bool isForFilterProperty)
        {
            if (FilterOption == JdoFilterOption.UseCriteriaList) {
                if (FilterCriteriaList.Count < 1)
                    return string.Empty;

                StringBuilder stringBuilder = new StringBuilder();
                foreach (FilterCriteria filterCriteria in FilterCriteriaList)
                    stringBuilder.Append(filterCriteria.GetMatchCondition(jdoLiterals, isForFilterProperty));

                return stringBuilder.ToString();
            }

            // User Defined Sql filter
            if (FilterOption == JdoFilterOption.UseSqlExpression)
                return CustomSqlFilter; // This expression may have System\User defined column formulas.

            return string.Empty; // JdoFilterOption.DoNotFilter
        }

        /// <summary>
        /// An empty condition is returned unchanged. Otherwise "A" becomes "( A ) and ( 1=0 )", so
        /// a query using it still has to evaluate A but can return no rows.
        /// </summary>
        public string GetMatchConditionForValidation(Literals jdoLiterals)
        {
            string str = GetMatchCondition(jdoLiterals);
            if (str != string.Empty)
                str = string.Format("( {0} ) and ( {1} )", str, FalseMatchCondition);
            return str;
        }

        public string GetMatchConditionForDisjointRs() {
            return GetMatchConditionForDisjointRs(false);
        }


        /// <summary>
        /// Renders with a fresh Literals that has bracket delimiters and the default SampleDatabase
        /// type.
        /// </summary>
        public string GetMatchConditionForDisjointRs(bool isForFilterProperty) {
            Literals literals = new Literals();
            literals.SetIdentifierPrefix(AdoRsPrefix);
            literals.SetIdentifierSuffix(AdoRsSuffix);
            return GetMatchCondition(literals, isForFilterProperty);
        }

        public const string AdoRsPrefix = "[";
        public const string AdoRsSuffix = "]";


        /// <summary>
        /// Raw SQL is accepted without inspection. A criteria list must be non-null and non-empty,
        /// and every criterion must be non-null, pass its own comparison check, have both operands
        /// and a compare method set, and keep parentheses balanced. The first failure sets
        /// errorCode and stops the scan.
        /// </summary>
        public bool IsValidFilter(List<DalladexSchemaColumn> columns, out IncompleteFilterError errorCode) {
            errorCode = IncompleteFilterError.NoError;
            if(FilterOption == JdoFilterOption.UseSqlExpression)
                return true;

            int parenthesisBalance = 0;
            if(FilterCriteriaList == null) {
                errorCode = IncompleteFilterError.GeneralError;
                return false;
            }

            if(FilterCriteriaList.Count == 0) {
                errorCode = IncompleteFilterError.GeneralError;
                return false;
            }

            foreach(FilterCriteria compare in FilterCriteriaList)
            {
                if(compare == null)
                {
                    errorCode = IncompleteFilterError.GeneralError;
                    return false;
                }

                if(compare.IsValidComparison(columns) == false)
                {
                    errorCode = IncompleteFilterError.InvalidCompareMethod;
                    return false;
                }

                // The lengths count characters, so the strings must hold only parenthesis
                // characters. For example, begin "((" then end ")" then end ")" runs the balance
                // 2, 1, 0 and passes. An end ")" on the first criterion drops the balance to -1
                // and fails at once.
                int numOfBeginParen = compare.BeginParenthesis.Length;
                int numOfEndParen = compare.EndParenthesis.Length;
                parenthesisBalance += numOfBeginParen - numOfEndParen;

                if(parenthesisBalance < 0) {
                    errorCode = IncompleteFilterError.InvalidParenthesis;
                    return false;
                }

                if(compare.LeftValue.ColumnValueType == JdoColumnValueType.None || compare.RightValue.ColumnValueType == JdoColumnValueType.None) {
                    errorCode = IncompleteFilterError.MissingCriteria;
                    return false;
                }

                if(compare.CompareMethod == DalladexCompareMethod.None) {
                    errorCode = IncompleteFilterError.MissingCriteria;
                    return false;
                }
            }

            if(parenthesisBalance !=  0) {
                errorCode = IncompleteFilterError.InvalidParenthesis;
                return false;
            }

            return true;
        }


        /// <summary>
        /// Decides whether the filter can run against a disjoint record set that has the given
        /// columns. Raw SQL is refused, no filter is accepted, and any other FilterOption value
        /// falls through to true.
        /// </summary>
        public bool IsValidForDisjointFilter(List<DalladexSchemaColumn> columns) {
            if(columns == null)
                return false;

            switch(FilterOption) {
                case JdoFilterOption.DoNotFilter:
                    return true;

                case JdoFilterOption.UseCriteriaList:
                    foreach(FilterCriteria filterCriteria in FilterCriteriaList)
                    {
                        if(filterCriteria == null)
                            return false;

                        // A column-name left operand must exist in the list, matched
                        // case-sensitively, and may not be compared with another column.
                        if(filterCriteria.LeftValue.ColumnValueType == JdoColumnValueType.ColumnName)
                        {
                            if(columns.Any(c => c.ColumnName == filterCriteria.LeftValue.Value.ToString()) == false)
                                return false;

                            if(filterCriteria.RightValue.ColumnValueType == JdoColumnValueType.ColumnName)
                                return false;
                        }

                        if(filterCriteria.RightValue.ColumnValueType == JdoColumnValueType.ColumnName && 
                            columns.Any(c => c.ColumnName == filterCriteria.RightValue.Value.ToString()) == false)
                            return false;
                                
                        // When the left operand is a literal or formula, the compare method must
                        // also be one that FilterHelper allows for disjoint filters. A missing
                        // left operand is refused.
                        switch(filterCriteria.LeftValue.ColumnValueType)
                        {
                            case JdoColumnValueType.None:
                                return false;

                            case JdoColumnValueType.String:
                            case JdoColumnValueType.DateFormula:
                            case JdoColumnValueType.SystemFormula:
                            case JdoColumnValueType.FixedNumber:
                            case JdoColumnValueType.FixedBoolean:
                                if(FilterHelper.IsCompareMethodValidForDisjointFilter(filterCriteria.CompareMethod) == false)
                                    return false;
                                break;
                                    
                        }
                    }
                    return true;

                case JdoFilterOption.UseSqlExpression:
                    return false; // An unknown Sql expression could contain references to System\Users formulas.
                    
            }

            return true;
        }


        /// <summary>
        /// Returns false only for a null column list. Otherwise it returns true even after
        /// switching the filter off. A failed criteria-list resync drops the filter to DoNotFilter,
        /// so the raw SQL check below never runs in that case.
        /// </summary>
        public bool Synchronize(List<DalladexSchemaColumn> columns) {
            if(columns == null)
                return false;

            if(FilterOption == JdoFilterOption.UseCriteriaList) {
                if(SynchronizeUsingCriteriaList(columns) == false)
                    FilterOption = JdoFilterOption.DoNotFilter; // Resynchorization of list failed.
            }

            if(FilterOption == JdoFilterOption.UseSqlExpression) {
                if(string.IsNullOrEmpty(CustomSqlFilter) == true) {
                    FilterOption = JdoFilterOption.DoNotFilter; // A userdefined filter was broken.
                    return true; // Nothing to validate.
                }

                // Do not allow a difftabledatafilterset to contain a filter that uses a table
                // like srvtablecore. These core tables should be avoided.
                bool filterCanBeRun = false;
                // Subscribers must set the flag to true to keep the SQL filter. The flag starts at
                // false, so the filter stays on only with explicit approval.
                if(CanFilterRunEvent != null)
                    CanFilterRunEvent(this, ref filterCanBeRun);

                if(filterCanBeRun == false)
                    FilterOption = JdoFilterOption.DoNotFilter;
            }
            return true;
        }


        /// <summary>
        /// Removes every criterion that no longer matches the columns and moves its unmatched
        /// parentheses onto a neighbour. The remaining list must then pass IsValidFilter.
        /// </summary>
        private bool SynchronizeUsingCriteriaList(List<DalladexSchemaColumn> columns) {
            if(columns == null)
                return false;

            // With nulls removed here, every element the loop reads is non-null.
            FilterCriteriaList.RemoveAll(f => f == null);
            for(int i = 0; i < FilterCriteriaList.Count;i++) {
                FilterCriteria filter = FilterCriteriaList[i];
                if(filter != null) {
                    // Now check to see if the filter is valid using current/new schema.
                    if(filter.Synchonize(columns) == false) {
                        // fix parenthesises for the criteria list to be removed.
                        int balance = filter.BeginParenthesis.Length - filter.EndParenthesis.Length;
                        if(balance < 0 && i - 1 >= 0) {
                            var prevFilter = FilterCriteriaList[i-1];

                            if(prevFilter != null)
                                prevFilter.EndParenthesis += new string(')', Math.Abs(balance));
                        } else if(balance > 0 && i + 1 < FilterCriteriaList.Count) {
                            var nextFilter = FilterCriteriaList[i+1];
                            if(nextFilter != null)
                                nextFilter.BeginParenthesis += new string('(', balance);
                        }

                        FilterCriteriaList.RemoveAt(i);
                        // Steps back so the element that moved into slot i is checked next.
                        i--;
                    }
                }else {
                    FilterCriteriaList.RemoveAt(i);
                    i--;
                }
            }

            // Marks the last remaining criterion as the end of the chain, since the criterion it
            // used to join may have been removed.
            var lastFilterCriteria = FilterCriteriaList.Count > 0 ? FilterCriteriaList[FilterCriteriaList.Count - 1] : null;

            // Make sure that logical operation for last criteria is the end operation.
            if(lastFilterCriteria != null)
                lastFilterCriteria.LogicalOperation = JdoFilterLogicalOperation.End;

            IncompleteFilterError error;
            // An empty list counts as a failure, which makes Synchronize switch the filter off.
            return FilterCriteriaList.Count > 0 && IsValidFilter(columns, out error);
        }

        /// <summary>
        /// Compares mode, SQL text with ordinal equality, and the criteria pairwise in order. Id
        /// and Name are ignored, so two differently named filters can be the same.
        /// </summary>
        public bool IsSameAs(RecordFilter jdoFilter)
        {
            if (jdoFilter == null)
                return false;

            if (FilterOption != jdoFilter.FilterOption)
                return false;

            if (!string.Equals(CustomSqlFilter, jdoFilter.CustomSqlFilter))
                return false;

            if (FilterCriteriaList.Count() != jdoFilter.FilterCriteriaList.Count())
                return false;

            for (int i = 0; i < FilterCriteriaList.Count(); i++)
            {
                var lhs = FilterCriteriaList[i];
                var rhs = jdoFilter.FilterCriteriaList[i];

                if (lhs == null && rhs != null)
                    return false;

                if (lhs != null && rhs == null)
                    return false;

                if (lhs != null && lhs.IsSameAs(rhs) == false)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// A filter that does not filter simply becomes a deep clone of the other. Two criteria
        /// lists are merged structurally. Any other pair is rendered to SQL with the given literals
        /// and combined into raw SQL mode, so the result can no longer be edited as criteria.
        /// </summary>
        public bool AppendFilter(RecordFilter filter, JdoFilterLogicalOperation logicalOperation, Literals literals)
        {
            if (filter == null)
                return false;

            if (FilterOption == JdoFilterOption.DoNotFilter)
            {
                AssignObject(filter.DeepClone());
                return true;
            }

            if (FilterOption == JdoFilterOption.UseCriteriaList && filter.FilterOption == JdoFilterOption.UseCriteriaList)
                return AppendFilterCriteriaList(filter.FilterCriteriaList, logicalOperation);

            // If this filter is a criteria list and the other does not filter, the other side
            // renders empty. The own condition is then kept as text, but the mode still becomes
            // raw SQL.
            string matchCondition = GetMatchCondition(literals);
            string otherMatchCondition = filter.GetMatchCondition(literals);

            if (string.IsNullOrEmpty(matchCondition))
                CustomSqlFilter = otherMatchCondition;
            else if (string.IsNullOrEmpty(otherMatchCondition))
                CustomSqlFilter = matchCondition;
            else
                CustomSqlFilter =  "(" + matchCondition + ")" + logicalOperation + "(" + otherMatchCondition + ")";

            FilterOption = JdoFilterOption.UseSqlExpression;
            return true;
        }


        /// <summary>
        /// Looks only at the criteria list, not at FilterOption. It is true for no criteria or for
        /// a single criterion whose operands, logical operation and compare method are all None.
        /// </summary>
        public bool IsEmptyFilter() {
            if (FilterCriteriaList.Count < 1)
                return true;

            if (FilterCriteriaList.Count > 1)
                return false;

            var filterCriteria = FilterCriteriaList.First();

            if (filterCriteria.RightValue.ColumnValueType != JdoColumnValueType.None)
                return false;

            if (filterCriteria.LeftValue.ColumnValueType != JdoColumnValueType.None)
                return false;

            if (filterCriteria.LogicalOperation != JdoFilterLogicalOperation.None)
                return false;

            if (filterCriteria.CompareMethod != DalladexCompareMethod.None)
                return false;

            return true;
        }


        bool AppendFilterCriteriaList(List<FilterCriteria> listToAppend, JdoFilterLogicalOperation logicalOperation)
        {
            /*
             * This function determines an appropriate set of parenthesis to use when concatenating two filters, filterCriteriaList and
             * listToAppend.
             * 
             * E.g. Suppose I want:
             * "(A and B) or C"
             * Thus filterCriteriaList is {"A and B"} and listToAppend is {"C"}
             * 
             * We can achieve this by adding parenthesis to the start of the first item in each list, and by adding parenthesis to the the
             * end of the last item in each list, followed by the logical operator to append the two lists.
             *
             * E.g. filterCriteriaList = {"(A and B) or"}, listToAppend = {"(C)"}
             * 
             * This gives us "(A and B)" + " or " + "(C)" as we want.
             */
            if (listToAppend == null)
                return false;

            // Nothing to append leaves the list untouched, and an empty own list takes the
            // appended criteria with no extra parentheses.
            if (listToAppend.Count < 1)
                return true;
            
            if (FilterCriteriaList.Count < 1)
            {
                FilterCriteriaList.AddRange(listToAppend);
                return true;
            }
            
            FilterCriteria firstCriteria = FilterCriteriaList[0];
            if (firstCriteria != null)
                firstCriteria.BeginParenthesis += '(';
            
            FilterCriteria lastCriteria = FilterCriteriaList[FilterCriteriaList.Count - 1];
            if (lastCriteria != null)
            {
                lastCriteria.EndParenthesis += ')';
                lastCriteria.LogicalOperation = logicalOperation;
            }

            var firstCriteriaToAppend = listToAppend[0];
            if (firstCriteriaToAppend != null)
                firstCriteriaToAppend.BeginParenthesis += '(';

            var lastCriteriaOfListToAppend = listToAppend[listToAppend.Count - 1];

            if (lastCriteriaOfListToAppend != null)
                lastCriteriaOfListToAppend.EndParenthesis += ')';

            // The appended criteria are added by reference after their parentheses were changed
            // above, so the list passed in now shares and shows those edits.
            FilterCriteriaList.AddRange(listToAppend);
            return true;
        }

        /// <summary>
        /// Each criterion is cloned through Clone(). CanFilterRunEvent handlers are not carried
        /// over to the copy.
        /// </summary>
        public override RecordFilter DeepClone()
        {
            RecordFilter jdpFilter = new RecordFilter();
            jdpFilter.Id = Id;
            jdpFilter.Name = Name;
            jdpFilter.CustomSqlFilter = CustomSqlFilter;
            jdpFilter.FilterOption = FilterOption;
            foreach (FilterCriteria filterCriteria in FilterCriteriaList)
                jdpFilter.FilterCriteriaList.Add((FilterCriteria)filterCriteria.Clone());
            return jdpFilter;
        }

        #region Public Properties
        public int Id
        {
            set;
            get;
        }

        public string Name
        {
            set;
            get;
        }

        public string CustomSqlFilter
        {
            set;
            get;
        }

        public List<FilterCriteria> FilterCriteriaList
        {
            set;
            get;
        }

        public JdoFilterOption FilterOption
        {
            set;
            get;
        }
        #endregion Public Properties

        #region XML Serialization
        public override string XmlTag
        {
            get { return "Filter"; }
        }

        /// <summary>
        /// Handles one child element by name and ignores unknown ones. The SQL filter is stored
        /// under "CustomSQLFilter", not the property name.
        /// </summary>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ID":
                    {
                        Id = Convert.ToInt32(reader.GetElementValue());
                        break;
                    }

                case "Name":
                    {
                        Name = reader.GetElementValue();
                        break;
                    }

                case "FilterOption":
                    {
                        // The option is read as an integer, so the stored value must be the enum's
                        // numeric form.
                        FilterOption = (JdoFilterOption) Convert.ToInt32(reader.GetElementValue());
                        break;
                    }

                case "CustomSQLFilter":
                    {
                        CustomSqlFilter = reader.GetElementValue();
                        break;
                    }

                case "FilterCriteriaList":
                    {
                        XmlListReader<FilterCriteria>.ProcessList(reader, FilterCriteriaList);
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the same five element names that ReadXmlElement reads.
        /// </summary>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteNumber("ID", Id);
            xmlClassWriter.WriteString("Name", Name);
            xmlClassWriter.WriteEnum("FilterOption", FilterOption);
            xmlClassWriter.WriteString("CustomSQLFilter", CustomSqlFilter);
            xmlClassWriter.WriteList("FilterCriteriaList", FilterCriteriaList);
        }
        #endregion XML Serialization


        /// <summary>
        /// Passes the correction to each criterion in turn. A null entry in the list would throw
        /// here.
        /// </summary>
        public void CorrectValueTypes() {
            foreach (FilterCriteria filter in FilterCriteriaList) {
                filter.CorrectValueTypes();
            }
        }
    }
}
