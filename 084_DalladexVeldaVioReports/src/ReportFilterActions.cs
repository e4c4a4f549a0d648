using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Holds the action and result filters of an access-log report and turns them into a SQL
    /// condition on logPerson.ActionID and logPerson.ResultID.
    /// </summary>
    public class ReportFilterActions : DalladexBaseClass<ReportFilterActions>
    {
        [ComVisible(true)]
        public enum LogChoiceActions
        {
            AllActions,
            ActionList
        }

        [ComVisible(true)]
        public enum LogChoiceResults
        {
            AllResults,
            Success,
            Failed
        }

        public LogChoiceActions ActionChoice { get; set; }

        public List<ActionType> SelectedActionList { get; set; }
        public LogChoiceResults ActionResult { get; set; }

        public ReportFilterActions()
        {
            ActionChoice = LogChoiceActions.AllActions;
            SelectedActionList = new List<ActionType>();
            ActionResult = LogChoiceResults.AllResults;
        }

        /// <summary>
        /// Builds "(actions) AND (result)" from whichever parts are set; with neither set the
        /// string passed on is empty. Example: ActionList with two actions and Success gives "(A=x)
        /// OR (A=y)" combined with "(logPerson.ResultID=1)".
        /// </summary>
        public string GetSqlString()
        {
            string actionSqlString;
            string resultSqlString = string.Empty;
            string actionResultSqlString = string.Empty;
            string returnValue = string.Empty;

            if (ActionChoice == LogChoiceActions.AllActions)
            {
                // When none of these features or products apply, AllActions covers only the fixed
                // numeric range of action IDs plus the illegal-escort action, so other action
                // types stay out of the report.
                if (!Features.Instance().AllowCheckInOut()
                    && !Features.Instance().AllowEvacuationReport()
                    && (Features.Instance().Product != Product.DalladexPass)
                    && Features.Instance().Product != Product.ActiveDirectoryForDalladexPass
                    && Features.Instance().Product != Product.VeldaVio)      // for tracking
                {
                    // We are not filtering the log for 1-Action type
                    // With Dalladex Pass/VeldaVio we can save in log 1-Action entries for cards that are not used to gain access to your facility

                    actionSqlString = "logPerson.ActionID";
                    // Relies on ActionType values from Enter to ExitException being contiguous;
                    // inserting an enum member inside that range changes the generated filter.
                    for (int i = (int)ActionType.Enter; i <= (int)ActionType.ExitException; i++)
                    {
                        if (!string.IsNullOrEmpty(resultSqlString))
                        {
                            resultSqlString += " OR ";
                        }

                        resultSqlString = resultSqlString + "(" + actionSqlString + "=" + i + ")";
                    }

                    // This append assumes the loop above added at least one term, otherwise the
                    // string would start with " OR ".
                    resultSqlString += " OR " + "(" + actionSqlString + "=" + (int)ActionType.V_IllegalEscort + ")";
                }
                else
                {
                    actionSqlString = "logPerson.ActionID";
                    // Here every action type the log can hold is listed explicitly, so AllActions
                    // still yields a condition rather than an empty one.
                    foreach (ActionType actionType in EnumHelper.GetEnumValues<ActionType>())
                    {
                        if (Utilities.IsActionTypeAvailableForLog(actionType))
                        {
                            if (!string.IsNullOrEmpty(resultSqlString))
                            {
                                resultSqlString += " OR ";
                            }

                            resultSqlString = resultSqlString + "(" + actionSqlString + "=" + (int)actionType + ")";
                        }
                    }
                }
            }

            // An ActionList choice with an empty list adds no action condition, so it behaves like
            // no action filter at all.
            if (ActionChoice == LogChoiceActions.ActionList && SelectedActionList.Count > 0)
            {
                actionSqlString = "logPerson.ActionID";
                foreach (ActionType actionType in SelectedActionList)
                {
                    if (!string.IsNullOrEmpty(resultSqlString))
                    {
                        resultSqlString += " OR ";
                    }

                    resultSqlString = resultSqlString + "(" + actionSqlString + "=" + (int)actionType + ")";
                }
            }

            if (ActionResult != LogChoiceResults.AllResults)
            {
                string actionResultColumnName = "logPerson.ResultID";

                // The enum's integer value is written as the ResultID, so Success must stay 1 and
                // Failed 2 to match the stored result codes.
                if (ActionResult == LogChoiceResults.Success)
                {
                    actionResultSqlString = "(" + actionResultColumnName + "=" + ((int)LogChoiceResults.Success).ToString() + ")";
                }
                else if (ActionResult == LogChoiceResults.Failed)
                {
                    actionResultSqlString = "(" + actionResultColumnName + "=" + ((int)LogChoiceResults.Failed).ToString() + ")";
                }
            }

            // Ok, now brackets

            if (!string.IsNullOrEmpty(resultSqlString))
            {
                // returnValue is always empty at this point, so the action part is never wrapped
                // here; the check only matters for the result part below.
                if (!string.IsNullOrEmpty(returnValue))
                {
                    returnValue = " (" + returnValue + ") AND ";
                }

                returnValue += resultSqlString;
            }

            if (!string.IsNullOrEmpty(actionResultSqlString))
            {
                if (!string.IsNullOrEmpty(returnValue))
                {
                    // Wraps the action OR-list in brackets before ANDing, so the OR terms do not
                    // bind to the result condition.
                    returnValue = " (" + returnValue + ") AND ";
                }

                returnValue += actionResultSqlString;
            }

            return Queries.EncaseSqlStringInParenthesis(returnValue);
        }

        #region XML

        public override string XmlTag
        {
            get { return "ReportFilterActions"; }
        }

        /// <summary>
        ///     Reads a class value from the xml file.
        /// </summary>
        /// <param name="reader">The open XmlReader.</param>
        /// <param name="currentElement">The XML element being processed.</param>
        public override void ReadXmlElement(XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "ActionChoice":
                    // A missing or unreadable value falls back to AllActions.
                    ActionChoice = reader.ReadEnum<LogChoiceActions>(LogChoiceActions.AllActions);
                    break;

                case "SelectedActionList":
                    List<int> actionList = new List<int>();
                    XmlSimpleListReader.ProcessList(reader, actionList, "item");
                    // Stored integers are cast straight to ActionType without range checks.
                    SelectedActionList = actionList.Cast<ActionType>().ToList();
                    break;

                case "ActionResult":
                    ActionResult = reader.ReadEnum<LogChoiceResults>(LogChoiceResults.AllResults);
                    break;

                // Reads the flat "Item1".."Item32" layout by appending each item, so at most 32
                // entries are taken from that layout and they add to whatever the list already
                // holds.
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
                    SelectedActionList.Add(reader.ReadEnum(ActionType.DidNotEnter));
                    break;
            }
        }

        /// <summary>
        ///     Writes class variable to the given XmlClassWriter. This list MUST be updated if new properties are added. (can be removed post Rev 7.30)
        /// </summary>
        /// <param name="xmlClassWriter">The open XmlClassWriter object.</param>
        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("ActionChoice", ActionChoice);
            // Always writes the "SelectedActionList" form; the ItemN elements are only read, never
            // written.
            xmlClassWriter.WriteSimpleList("SelectedActionList", SelectedActionList, "item");
            xmlClassWriter.WriteEnum("ActionResult", ActionResult);
        }

        /// <summary>
        ///     Performs a deep clone of this object.<para> If the object will be used as base-class /</para>
        ///     abstract object it is ABSOLUTELY ESSENTIAL that the Clone() method is overriden in all derived classes to perform a true deep-clone.
        ///     <para>&#160;</para><para> Any object that is derived from this base class, should therefore include</para>
        ///     <para>public override Authorizations Clone()</para>
        ///     <para>Since the DalladexBaseClass object is derived from System.ICloneable,</para>
        ///     <para>performing the normal MemberwiseClone will only clone the base-class members (in this case, those lacking).</para>
        ///     <para>That is, MemberwiseClone will execute a shallow-copy of the object.</para>
        /// </summary>
        /// <returns>cloned object</returns>
        public override ReportFilterActions DeepClone()
        {
            // Copies the list so edits to the clone's selection never reach this instance.
            List<ActionType> newActionList = new List<ActionType>();
            foreach (ActionType actionType in SelectedActionList)
            {
                newActionList.Add(actionType);
            }

            return new ReportFilterActions
            {
                ActionChoice = ActionChoice,
                SelectedActionList = newActionList,
                ActionResult = ActionResult
            };
        }

        #endregion
    }
}
