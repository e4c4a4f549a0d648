using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Globalization;
using System.Runtime.InteropServices;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// COM wrapper around ReportFilterActions. Failures are handled inside and reported through
    /// fallback return values.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("4C9A5DD8-9E0E-4BFF-AAA8-E09241537DF9")]
    [ComVisible(true)]
    public class VbReportFilterActions : IVbReportFilterActions
    {
        /// <summary>
        /// The module level filter which is saved in this object.
        /// </summary>
        private ReportFilterActions _actionFilter;

        /// <summary>
        /// The default constructor which creates the objects used by the caller.
        /// </summary>
        public VbReportFilterActions()
        {
            _actionFilter = new ReportFilterActions();
        }

        /// <summary>
        /// This is called internally to get the kept object.
        /// </summary>
        /// <returns>a valid ReportFilterActions object.</returns>
        internal ReportFilterActions GetActionFilter()
        {
            // Returns the shared inner object, not a copy.
            return _actionFilter;
        }

        /// <summary>
        /// This method sets the kept object with data that it is passed - this is called internally.
        /// </summary>
        /// <param name="actionFilter">The object to be set.</param>
        internal void SetFilterFields(ReportFilterActions actionFilter)
        {
            // Null becomes a new empty filter, so _actionFilter is never null.
            if (actionFilter == null)
            {
                _actionFilter = new ReportFilterActions();
            }
            else
            {
                _actionFilter = actionFilter;
            }
        }

        /// <summary>
        /// This method assigns the current object with the contents of the passed object.
        /// </summary>
        /// <param name="actionFilter">a valid VbReportFilterActions object</param>
        public void AssignObject(IVbReportFilterActions actionFilter)
        {
            try
            {
                // Only the concrete type is accepted. Other implementations leave the filter
                // unchanged.
                VbReportFilterActions tempActionFilter = (VbReportFilterActions)actionFilter;
                if (tempActionFilter == null)
                {
                    _actionFilter = new ReportFilterActions();
                }
                else
                {
                   // Deep clone, so the two wrappers do not share state.
                   _actionFilter = tempActionFilter._actionFilter.DeepClone();
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This method gets the Xml from the buffer to fill the object.
        /// </summary>
        /// <param name="buffer">A string buffer with the Xml</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _actionFilter.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// This method transforms the object into its Xml buffer.
        /// </summary>
        /// <returns>a valid string that contains the Xml with the object information.  If the Xml is an empty string, the object data are invalid.</returns>
        public string WriteObject()
        {
            try
            {
                return _actionFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public ReportFilterActions.LogChoiceActions ActionChoice
        {
            get
            {
                try
                {
                    return _actionFilter.ActionChoice;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // AllActions is returned only when the read fails.
                    return ReportFilterActions.LogChoiceActions.AllActions;
                }
            }
            set
            {
                try
                {
                    _actionFilter.ActionChoice = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public VbStringList SelectedActionList
        {
            get
            {
                try
                {
                    VbStringList tempList = new VbStringList();
                    foreach (ActionType actionType in _actionFilter.SelectedActionList)
                    {
                        // Actions are passed to COM as their integer values in invariant-culture
                        // form. For example, an action with value 12 becomes "12".
                        tempList.Add(((int)actionType).ToString(CultureInfo.InvariantCulture));
                    }
                    return tempList;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return new VbStringList();
                }
            }
            set
            {
                try
                {
                    // The list is cleared before the null check, so setting null leaves no actions
                    // selected.
                    _actionFilter.SelectedActionList.Clear();
                    if (value == null) { return; }
                    foreach (string listItem in value.StringList)
                    {
                        int actionTypeValue;
                        // Entries that are not integers are skipped. Integers are cast to
                        // ActionType without checking whether the enum defines them.
                        if (int.TryParse(listItem, out actionTypeValue))
                        {
                            _actionFilter.SelectedActionList.Add((ActionType)actionTypeValue);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public ReportFilterActions.LogChoiceResults ActionResult
        {
            get
            {
                try
                {
                    return _actionFilter.ActionResult;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // AllResults is returned only when the read fails.
                    return ReportFilterActions.LogChoiceResults.AllResults;
                }
            }
            set
            {
                try
                {
                    _actionFilter.ActionResult = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        public void GenerateActionListForChartAction(ChartFilters.ChartActions chartAction)
        {
            try
            {
                // Replaces the whole selection, so actions chosen earlier are dropped.
                _actionFilter.SelectedActionList = Utilities.GetActionListForChartAction(chartAction);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }
    }
}
