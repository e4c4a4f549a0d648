/*
 * Builds the column list of a SQL select for log reports, and stores which columns a report shows
 * so it can be saved to and loaded from XML. GetSqlString uses either the full list from Utilities
 * or the stored ColumnList, depending on ColumnOption. It maps each entry to a database column
 * name through Queries and then makes sure the card source and card holder columns are present.
 * IsColumnSelected applies the same all-or-selected rule to a single column. ReadXmlElement,
 * WriteXml and DeepClone carry both fields when a filter is loaded, saved or copied.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Reports
{
  public class ReportFilterDbColumns : DalladexBaseClass<ReportFilterDbColumns>
  {
    public LogChoiceColumns ColumnOption { get; set; }
    /// <summary>
    /// Only used when ColumnOption is SelectedColumns; with AllColumns, both GetSqlString and
    /// IsColumnSelected ignore this list.
    /// </summary>
    public List<Utilities.ReportDisplayColumns> ColumnList;

    public ReportFilterDbColumns()
    {
      ColumnOption = LogChoiceColumns.AllColumns;
      ColumnList = new List<Utilities.ReportDisplayColumns>();
    }

    #region Report Specific Functions

    public string GetSqlString(bool cardSourceNameAlreadyMapped)
    {
      string returnValue = String.Empty;
      List<Utilities.ReportDisplayColumns> ColumnsUsedList
        = (this.ColumnOption == LogChoiceColumns.AllColumns)
            ? Utilities.GetAllColumnsUsedList()
            : this.ColumnList;

      foreach (Utilities.ReportDisplayColumns columnId in ColumnsUsedList)
      {
        // A column whose name comes back null or empty is skipped and adds nothing to the list.
        string columnName = Queries.GetNameForLogDefinitionColumn(columnId, true, cardSourceNameAlreadyMapped);
        if (!String.IsNullOrEmpty(columnName))
        {
          returnValue = returnValue.AddItemToCsvString(columnName);
        }
      }

      // The card source and card holder columns are appended when missing, even if they were not
      // selected; the check is a substring test on the text built so far.
      if (!returnValue.Contains(Queries.GetNameForLogDefinitionColumn(Utilities.ReportDisplayColumns.CardSourceId, false, false)))
      {
        returnValue = returnValue.AddItemToCsvString(Queries.GetNameForLogDefinitionColumn(Utilities.ReportDisplayColumns.CardSourceId, false, false));
      }

      if (!returnValue.Contains(Queries.GetNameForLogDefinitionColumn(Utilities.ReportDisplayColumns.CardHolderId, true, false)))
      {
        returnValue = returnValue.AddItemToCsvString(Queries.GetNameForLogDefinitionColumn(Utilities.ReportDisplayColumns.CardHolderId, true, false));
      }


      // The trailing space keeps the column list apart from any SQL text a caller appends directly
      // after it.
      returnValue = returnValue + " ";
      return returnValue;
    }

    public bool IsColumnSelected(Utilities.ReportDisplayColumns columnId)
    {
      if (ColumnOption == LogChoiceColumns.AllColumns)
      {
        // With AllColumns every column counts as selected, whatever ColumnList holds.
        return true;
      }

      foreach (Utilities.ReportDisplayColumns compareColumn in this.ColumnList)
      {
        if (compareColumn == columnId)
        {
          return true;
        }
      }

      return false;
    }

    #endregion

    #region Overrides

    public override string XmlTag { get { return "ReportFilterDbColumns"; } }

    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      switch (currentElement)
      {
        case "ColumnOption":
          this.ColumnOption = reader.ReadEnum(LogChoiceColumns.AllColumns);
          break;
        case "SelectedColumnsList":
          // Replaces the whole column list with the integers read from item elements, cast to the
          // column enum.
          List<int> tempReportDisplayColumnList = new List<int>();
          XmlSimpleListReader.ProcessList(reader, tempReportDisplayColumnList, "item");
          this.ColumnList = tempReportDisplayColumnList.Cast<Utilities.ReportDisplayColumns>().ToList<Utilities.ReportDisplayColumns>();
          break;
        // Each ItemN element adds one column to the existing list instead of replacing it.
        case "Item1":
        case "Item2":
        case "Item3":
        case "Item4":
        case "Item5":
        case "Item6":
        case "Item7":
        case "Item8":
        case "Item9":
        case "Item10":
        case "Item11":
        case "Item12":
        case "Item13":
        case "Item14":
        case "Item15":
        case "Item16":
        case "Item17":
        case "Item18":
        case "Item19":
        case "Item20":
        case "Item21":
        case "Item22":
        case "Item23":
        case "Item24":
        case "Item25":
        case "Item26":
        case "Item27":
        case "Item28":
        case "Item29":
        case "Item30":
        case "Item31":
        case "Item32":
        case "Item33":
        case "Item34":
        case "Item35":
        case "Item36":
        case "Item37":
        case "Item38":
        case "Item39":
        case "Item40":
        case "Item41":
        case "Item42":
        case "Item43":
          this.ColumnList.Add(reader.ReadEnum(Utilities.ReportDisplayColumns.PersonLogId));
          break;
      }
    }

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteEnum("ColumnOption", this.ColumnOption);
      xmlClassWriter.WriteSimpleList("SelectedColumnsList", this.ColumnList, "item");
    }

    public override ReportFilterDbColumns DeepClone()
    {
      // Copies the entries into a new list, so changing the clone's columns leaves this instance
      // untouched.
      List<Utilities.ReportDisplayColumns> tempReportDisplayColumnList = new List<Utilities.ReportDisplayColumns>();
      foreach (Utilities.ReportDisplayColumns item in this.ColumnList)
      {
        tempReportDisplayColumnList.Add(item);
      }

      ReportFilterDbColumns cloneRFDC = new ReportFilterDbColumns();
      cloneRFDC.ColumnOption = this.ColumnOption;
      cloneRFDC.ColumnList = tempReportDisplayColumnList;

      return cloneRFDC;
    }

    #endregion

    #region Inner Classes

    public enum LogChoiceColumns
    {
      AllColumns = 0,
      SelectedColumns = 1
    }

    #endregion

  }
}
