/*
 * Stores filter criteria on the lookup and report fields of person log records and turns them into
 * one SQL condition. Criteria are kept in a RecordFilter through the add, clear and lookup
 * methods. GetSqlString asks that filter for a criterion on each of four lookup field columns and
 * eight report field columns, then joins the resulting match conditions with AND.
 */
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Database;
using System;
using System.Linq;
using System.Xml;

namespace Dalladex.VeldaVio.Reports
{
  public class ReportFilterLookupSearchFields : DalladexBaseClass<ReportFilterLookupSearchFields>
  {
    private RecordFilter _fieldFilters;

    public RecordFilter FieldFilters
    {
      get
      {
        // Creates the filter on first read, so callers never receive null.
        return (this._fieldFilters != null) ? _fieldFilters : (_fieldFilters = new RecordFilter());
      }
      set
      {
        // Stores a deep copy, so later changes to the caller's filter do not alter this one; null
        // resets it to an empty filter.
        _fieldFilters = (value == null) ? new RecordFilter() : value.DeepClone();
      }
    }

    public ReportFilterLookupSearchFields()
    {
      _fieldFilters = new RecordFilter();
    }

    public void ClearFieldFilters()
    {
      this.FieldFilters.FilterCriteriaList.Clear();
    }

    public void AddFieldFilterCriteria(FilterCriteria filterCriteria)
    {
      this.FieldFilters.FilterCriteriaList.Add(filterCriteria);
    }

    /// <summary>
    /// An index outside the list returns null instead of throwing.
    /// </summary>
    public FilterCriteria GetFieldFilterCriteriaByIndex(int index)
    {
      if (index < 0 || index >= this.FieldFilters.FilterCriteriaList.Count)
      {
        return null;
      }
      
      return this.FieldFilters.FilterCriteriaList[index];
    }

    public FilterCriteria GetFieldFilterCriteriaByColumnName(string columnName)
    {
      if (string.IsNullOrEmpty(columnName))
      {
        return null;
      }

      return this.FieldFilters.GetFilterCriteriaForColumnName(columnName);
    }

    public string GetSqlString(bool isForHostBorrowerFields)
    {
      try
      {
        string where = string.Empty;
        string filter;

        // A column with no criterion gives an empty filter and adds no AND, so only fields that
        // have criteria appear in the result.
        for(int x = 1; x <= 4; x++)
        {
          filter = GetSqlForField(Utilities.GetLogPersonLookupFieldColumnName(x, isForHostBorrowerFields, true));
          if (!string.IsNullOrEmpty(where) && !string.IsNullOrEmpty(filter))
          {
            where += " AND ";
          }

          where += filter;
        }
        for (int x = 1; x <= 8; x++)
        {
          filter = GetSqlForField(Utilities.GetLogPersonReportFieldColumnName(x, isForHostBorrowerFields, true));
          if (!string.IsNullOrEmpty(where) && !string.IsNullOrEmpty(filter))
          {
            where += " AND ";
          }

          where += filter;
        }

        // With no criteria on any of the twelve columns, the result is an empty string rather than
        // empty parentheses.
        if (string.IsNullOrEmpty(where))
        {
          return string.Empty;
        }

        return "(" + where + ")";
      }
      catch (Exception exc)
      {
        // Any exception while building the condition is passed to HandleException, and the filter
        // then contributes nothing.
        exc.HandleException();
        return string.Empty;
      }
    }

    private string GetSqlForField(string columnName)
    {
      FilterCriteria filterCriteria = FieldFilters.GetFilterCriteriaForColumnName(columnName);
      if (filterCriteria == null)
      {
        return string.Empty;
      }

      return filterCriteria.GetMatchCondition(new Literals(), false);
    }

    #region Overrides

    public override string XmlTag { get { return "ReportFilterLookupSearchFields"; } }

    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      switch (currentElement)
      {
        case "AdminLogRFFilters":
        // Both element names load into the same filter, and WriteXml always writes it back as
        // LookupSearchFieldFilters.
        case "LookupSearchFieldFilters":
          this._fieldFilters.ReadXml(reader);
          break;
      }
    }

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteClass("LookupSearchFieldFilters", this._fieldFilters);
    }

    public override ReportFilterLookupSearchFields DeepClone()
    {
      ReportFilterLookupSearchFields cloneRFLF = new ReportFilterLookupSearchFields();
      cloneRFLF._fieldFilters = this._fieldFilters.DeepClone();

      return cloneRFLF;
    }

    #endregion
  }
}
