/*
 * Turns a single action-type choice into a SQL condition on logPerson.FlagID, and saves that
 * choice to and from XML. GetSqlString builds the condition; the other members store and copy the
 * one field.
 */
using System.Xml;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Reports
{
  public class ReportFilterFlags : DalladexBaseClass<ReportFilterFlags>
  {
    public ActionTypeFlag FlagOption;

    public ReportFilterFlags()
    {
      // None matches no case in GetSqlString, so a new filter yields an empty condition before
      // wrapping.
      FlagOption = ActionTypeFlag.None;
    }

    #region Report Specific Functions

    public string GetSqlString()
    {
      string sqlString = string.Empty;
      string sqlColumn = "logPerson.FlagID";

      switch (FlagOption)
      {
        case ActionTypeFlag.CheckInOut:
        case ActionTypeFlag.SignInOut:
          {
            // Check-in/out and sign-in/out share one branch. With both features enabled either
            // value matches, with one enabled only that value matches, and with neither the
            // condition stays empty.
            if (Features.Instance().AllowSignInOut() && Features.Instance().AllowCheckInOut())
            {
              sqlString = "((" + sqlColumn + "=" + (int)ActionTypeFlag.CheckInOut + ") OR " + 
                          "(" + sqlColumn + "=" + (int)ActionTypeFlag.SignInOut + "))";
            }
            else
            {
              if (Features.Instance().AllowCheckInOut())
              {
                sqlString = "(" + sqlColumn + "=" + (int)ActionTypeFlag.CheckInOut + ")";
              }
              else if (Features.Instance().AllowSignInOut())
              {
                sqlString = "(" + sqlColumn + "=" + (int)ActionTypeFlag.SignInOut + ")";
              }
            }
            break;
          }
        // Exit and Entrance match their own value, while Lookup always uses the Lookup value.
        case ActionTypeFlag.Exit:
        case ActionTypeFlag.Entrance:
          sqlString = "(" + sqlColumn + "=" + (int)FlagOption + ")";
          break;
        case ActionTypeFlag.Lookup:
          sqlString = "(" + sqlColumn + "=" + (int)ActionTypeFlag.Lookup + ")";
          break;

      }

      return Queries.EncaseSqlStringInParenthesis(sqlString);
    }

    #endregion

    #region Overrides

    public override string XmlTag { get { return "ReportFilterFlags"; } }

    public override void ReadXmlElement(XmlReader reader, string currentElement)
    {
      if (currentElement == "FlagOption")
      {
        this.FlagOption = reader.ReadEnum(ActionTypeFlag.None);
      }
    }

    public override void WriteXml(XmlClassWriter xmlClassWriter)
    {
      xmlClassWriter.WriteEnum("FlagOption", this.FlagOption);
    }
    
    public override ReportFilterFlags DeepClone()
    {
      ReportFilterFlags cloneRFF = new ReportFilterFlags();
      cloneRFF.FlagOption = this.FlagOption;

      return cloneRFF;
    }

    #endregion
  }
}
