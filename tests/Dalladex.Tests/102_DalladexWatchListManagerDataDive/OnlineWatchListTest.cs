using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Dalladex.WatchListManager.Utilities;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.WatchListManager
{
    /// <summary>
    /// What the online provider tests share: a card record, the mapping of provider fields to its columns, a check
    /// through a provider's checker, and answering the windows the code opens.
    /// </summary>
    internal static class OnlineWatchListTest
    {
        /// <summary>A card record as the host hands it over: column name, value, column name, value...</summary>
        public static string Record(params string[] columnsAndValues)
        {
            var columns = "";
            for (int i = 0; i < columnsAndValues.Length; i += 2)
            {
                columns += "<databasecolumn columnname=\"" + columnsAndValues[i] + "\">" + columnsAndValues[i + 1] + "</databasecolumn>";
            }
            return "<recordvalues>" + columns + "</recordvalues>";
        }

        /// <summary>Maps provider fields to card columns: field, column, field, column...</summary>
        public static void Map(WatchListSearchData searchData, params string[] fieldsAndColumns)
        {
            for (int i = 0; i < fieldsAndColumns.Length; i += 2)
            {
                searchData.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>(fieldsAndColumns[i], fieldsAndColumns[i + 1]));
            }
        }

        /// <summary>
        /// Screens the record as the manager does: instance data, required fields, check. Returns the results, and the
        /// fields found missing in <paramref name="missing"/>.
        /// </summary>
        public static ActionResults Check(IWatchListChecker checker, IWatchListSetup setup, string record, out bool checkedOk, List<string> missing = null, bool showMatchingRecords = false)
        {
            var results = new ActionResults();
            checker.SetInstanceData(setup, record, results.SearchedFields);
            missing = missing ?? new List<string>();
            checkedOk = checker.AreRequiredFieldsEntered(setup, missing) && checker.ExecuteWatchlistCheck(false, showMatchingRecords, results);
            return results;
        }

        public static WatchListResultCodes Screen(IWatchListChecker checker, IWatchListSetup setup, string record, bool showMatchingRecords = false)
        {
            var results = Check(checker, setup, record, out var checkedOk, null, showMatchingRecords);
            Assert.True(checkedOk, results.OnlineErrorMessage);
            return results.OnlineResultCode;
        }

        /// <summary>Runs the action on the first visible open form that matches, once the modal call that follows shows it.</summary>
        public static Timer WhenShown(Func<Form, bool> match, Action<Form> action)
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                var form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && match(f));
                if (form == null) return;
                timer.Dispose();
                action(form);
            };
            timer.Start();
            return timer;
        }

        /// <summary>Runs the action and hands back the text of the message box it shows (closing it), or null.</summary>
        public static string MessageOf(Action action)
        {
            string shown = null;
            var timer = WhenShown(f => f.GetType().Name == "MessageBoxForm", box =>
            {
                shown = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                box.Close();
            });
            action();
            timer.Dispose();
            return shown;
        }

        public static string PressForMessage(Control parent, string button)
        {
            return MessageOf(() => Find<Button>(parent, button).PerformClick());
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Type(Control parent, params string[] namesAndTexts)
        {
            for (int i = 0; i < namesAndTexts.Length; i += 2)
            {
                Find<TextBox>(parent, namesAndTexts[i]).Text = namesAndTexts[i + 1];
            }
        }
    }
}
