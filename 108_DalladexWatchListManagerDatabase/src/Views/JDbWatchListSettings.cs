/*
 * Lays out two groups of rows, where each row pairs an editable watch list field box with a card
 * field box, starting with three rows per group. InitializeControl loads the watch list table's
 * field names through Driver and the card source's fields. SetPairs then adds rows until each
 * group can hold its stored pairs, and fills every row. GetSearchData reads every row back, in row
 * order, into the two criteria lists. IsInputValid checks those lists and shows a message on
 * failure.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyneRa;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.Database.Views
{
    /// <summary>
    /// Maps the watch list table's fields to the card source's fields in two sets: a person matches when every pair of
    /// the first set matches, or every pair of the second.
    /// </summary>
    public class JDbWatchListSettings : UserControl
    {
        /// <summary>
        /// Rows per group at construction; SetPairs only adds rows, so a group never shows fewer
        /// than this.
        /// </summary>
        private const int DefaultPairCount = 3;

        /// <summary>
        /// Each entry is one row: Key is the watch list field box and Value is the card field box,
        /// matching the pair order in the search data.
        /// </summary>
        private readonly List<KeyValuePair<ComboBox, ComboBox>> _criteria1 = new List<KeyValuePair<ComboBox, ComboBox>>();
        private readonly List<KeyValuePair<ComboBox, ComboBox>> _criteria2 = new List<KeyValuePair<ComboBox, ComboBox>>();
        private TableLayoutPanel tblCriteria1;
        private TableLayoutPanel tblCriteria2;
        /// <summary>
        /// Kept so that SetPairs can refill every row; both lists stay empty until
        /// InitializeControl runs.
        /// </summary>
        private List<string> _watchListFields = new List<string>();
        private List<string> _cardFields = new List<string>();

        public JDbWatchListSettings()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }

        /// <summary>
        /// Fills the lists with the watch list table's fields and the card source's fields and shows the setup's pairs.
        /// </summary>
        public void InitializeControl(DbWatchListSetup setup, CardSourceProperties cardSourceProperties)
        {
            // Field names come from Driver using the setup's connection settings.
            _watchListFields = Driver.GetDatabaseFieldNames(setup.ConnectionSettings);
            _cardFields = cardSourceProperties.CardSourceDatabaseFields;
            SetPairs(tblCriteria1, _criteria1, setup.SearchData.SearchCriteria1);
            SetPairs(tblCriteria2, _criteria2, setup.SearchData.SearchCriteria2);
        }

        /// <summary>
        /// Every row goes into the search data, an unused row as an empty pair.
        /// </summary>
        public DbWatchListSearchData GetSearchData()
        {
            var searchData = new DbWatchListSearchData();
            GetPairs(_criteria1, searchData.SearchCriteria1);
            GetPairs(_criteria2, searchData.SearchCriteria2);
            return searchData;
        }

        public bool IsInputValid()
        {
            var searchData = GetSearchData();
            if (searchData.AreWatchListFieldsMapped() && searchData.AreFieldMappingsValid())
            {
                return true;
            }

            Utilities.Messages.ShowMessageWatchListFieldsNotValid(WatchListTypes.DbWatchList);
            return false;
        }

        private void SetPairs(TableLayoutPanel table, List<KeyValuePair<ComboBox, ComboBox>> rows, List<DalladexKeyValuePair<string, string>> pairs)
        {
            // Five stored pairs with three rows adds two rows; two stored pairs adds none, and the
            // third row is cleared below.
            while (rows.Count < pairs.Count)
            {
                AddPair(table, rows);
            }

            for (int i = 0; i < rows.Count; i++)
            {
                // Rows past the stored pairs get empty text, so an earlier selection never
                // lingers.
                FillList(rows[i].Key, _watchListFields, i < pairs.Count ? pairs[i].Key : string.Empty);
                FillList(rows[i].Value, _cardFields, i < pairs.Count ? pairs[i].Value : string.Empty);
            }
        }

        private static void FillList(ComboBox comboBox, List<string> items, string text)
        {
            comboBox.Items.Clear();
            comboBox.Items.Add(string.Empty);
            comboBox.Items.AddRange(items.ToArray());
            // Text is set rather than SelectedItem because these boxes are editable, so a stored
            // name that isn't in the list still shows; null shows as empty.
            comboBox.Text = text ?? string.Empty;
        }

        private static void GetPairs(List<KeyValuePair<ComboBox, ComboBox>> rows, List<DalladexKeyValuePair<string, string>> pairs)
        {
            foreach (var row in rows)
            {
                // Every row is added, even an empty one, so pair positions follow the rows; typed
                // text is trimmed, so " Name " becomes "Name".
                pairs.Add(new DalladexKeyValuePair<string, string>(row.Key.Text.Trim(), row.Value.Text.Trim()));
            }
        }

        private void InitializeComponent()
        {
            tblCriteria1 = AddCriteriaGroup("tblCriteria1", "Match all of these fields", DockStyle.Top);
            tblCriteria2 = AddCriteriaGroup("tblCriteria2", "Or match all of these fields", DockStyle.Fill);
            for (int i = 0; i < DefaultPairCount; i++)
            {
                AddPair(tblCriteria1, _criteria1);
                AddPair(tblCriteria2, _criteria2);
            }
            Name = "JDbWatchListSettings";
            Size = new Size(639, 272);
        }

        private TableLayoutPanel AddCriteriaGroup(string name, string caption, DockStyle dock)
        {
            // Each group is 136 high; the first docks at the top, and the second fills the
            // remaining space.
            var group = new GroupBox { Text = caption, Dock = dock, Height = 136 };
            var table = new TableLayoutPanel { Name = name, Dock = DockStyle.Fill, ColumnCount = 2, AutoScroll = true };
            // The two header labels take the first row of the two-column table, so each AddPair
            // fills the next row.
            table.Controls.Add(new Label { Text = "Watch List Field", AutoSize = true });
            table.Controls.Add(new Label { Text = "Card Field", AutoSize = true });
            group.Controls.Add(table);
            Controls.Add(group);
            return table;
        }

        private static void AddPair(TableLayoutPanel table, List<KeyValuePair<ComboBox, ComboBox>> rows)
        {
            // Rows are numbered from 1; for example, the fourth row of tblCriteria2 gets
            // "tblCriteria2WatchListField4".
            var watchListField = new ComboBox { Name = table.Name + "WatchListField" + (rows.Count + 1), Width = 280 };
            var cardField = new ComboBox { Name = table.Name + "CardField" + (rows.Count + 1), Width = 280 };
            table.Controls.Add(watchListField);
            table.Controls.Add(cardField);
            rows.Add(new KeyValuePair<ComboBox, ComboBox>(watchListField, cardField));
        }
    }
}
