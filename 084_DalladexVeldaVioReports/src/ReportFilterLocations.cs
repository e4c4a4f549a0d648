/*
 * Holds a report's location filter, turns it into a SQL condition on a location ID column, and
 * saves it through XML. LocationOption picks no restriction, the caller's current location, or the
 * IDs stored in LocationList. AllowOverride is carried through XML and cloning but is not read
 * here.
 */
using System.Collections.Generic;
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Reports
{
  public class ReportFilterLocations : DalladexBaseClass<ReportFilterLocations>
  {
    public LogChoiceLocation LocationOption { get; set; }
    public List<int> LocationList
    {
      get { return _locationList; }
      // Null is replaced by an empty list, so GetSqlString and DeepClone can iterate without a
      // null check.
      set { value = value == null ? new List<int>() : value; _locationList = value; }
    }
    public bool AllowOverride { get; set; }

    private List<int> _locationList;

    public ReportFilterLocations()
    {
      LocationOption = LogChoiceLocation.AllLocations;
      _locationList = new List<int>();
    }

    #region Report Specific Functions

    /// <summary>
    /// retrieveForChart switches the filtered column from logPerson.LocationID to location.ID;
    /// locationId is used only for CurrentLocation.
    /// </summary>
    public string GetSqlString(int locationId, bool retrieveForChart)
    {
        string sqlColumn;
        if (retrieveForChart)
        {
            sqlColumn = "location.ID";
        }
        else
        {
            sqlColumn = "logPerson.LocationID";
        }
        
        string sqlString = string.Empty;

        switch (LocationOption)
      {
        case LogChoiceLocation.AllLocations:
          // Returns before the parenthesis wrapping, so an unrestricted filter yields an empty
          // string.
          return string.Empty;
        case LogChoiceLocation.CurrentLocation:
          sqlString = sqlColumn + "=" + locationId;
          break;
        case LogChoiceLocation.SelectedLocations:
          // IDs are joined with OR: a list of 3 and 7 builds "(logPerson.LocationID=3) OR
          // (logPerson.LocationID=7)" before wrapping. An empty list leaves the string empty.
          foreach (int locID in this.LocationList)
          {
            if (!string.IsNullOrEmpty(sqlString))
            {
              sqlString += " OR ";
            }

            sqlString += ("(" + sqlColumn + "=" + locID + ")");
          }

          break;
      }

      return Queries.EncaseSqlStringInParenthesis(sqlString);
    }

    #endregion


    #region Overrides

    public override string XmlTag { get { return "ReportFilterLocation"; } }

    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
        switch (currentElement)
        {
            case "LocationOption":
                this.LocationOption = reader.ReadEnum(LogChoiceLocation.AllLocations);
                break;
            case "SelectedLocationsList":
                 // Appends the IDs read to the current list rather than replacing it.
                 XmlSimpleListReader.ProcessList(reader, _locationList, "item");
                break;
            case "AllowOverride":
                this.AllowOverride = reader.ReadBool();
                break;
            // Each ItemN element adds one integer ID to the list.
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
                LocationList.Add(reader.ReadInt());
                break;
        }
    }

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteEnum("LocationOption", this.LocationOption);
      xmlClassWriter.WriteSimpleList("SelectedLocationsList", this.LocationList, "item");
      xmlClassWriter.WriteBool("AllowOverride", this.AllowOverride);
    }

    public override ReportFilterLocations DeepClone()
    {
      List<int> tempLocationList = new List<int>();
      foreach (int item in this.LocationList)
      {
        // Only positive IDs are copied, so zero or negative entries are dropped from the clone.
        if (item > 0)
        {
          tempLocationList.Add(item);
        }
      }

      ReportFilterLocations cloneRFL = new ReportFilterLocations();
      cloneRFL.LocationOption = this.LocationOption;
      cloneRFL.LocationList = tempLocationList;
      cloneRFL.AllowOverride = this.AllowOverride;

      return cloneRFL;
    }

    #endregion
        
  }
}
