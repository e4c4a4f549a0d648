/*
 * A WinForms control with one drop-down per watch list field, kept in _fieldLists by field name.
 * The calls run in order: InitializeComponent creates the lists, InitializeControl fills them with
 * card fields, SetWatchListSettings selects the saved mapping, and GetSearchData reads the
 * selections back into new search data. Selecting before the lists are filled finds no matching
 * item. IsInputValid checks exactly what GetSearchData would return and shows the message itself
 * when the check fails.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SyneRa;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver.Views
{
    /// <summary>
    /// Maps the DataDiver fields to the card source's fields, one drop-down list each.
    /// </summary>
    public class JDataDiverSettings : UserControl
    {
        /// <summary>
        /// The keys are the watch list field names, and they become the pair keys in GetSearchData.
        /// Each field therefore has one list and appears at most once in the criteria.
        /// </summary>
        private readonly Dictionary<string, ComboBox> _fieldLists = new Dictionary<string, ComboBox>();

        public JDataDiverSettings()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeControl(this);
        }

        /// <summary>
        /// Fills each list with the card source's fields, after an empty entry for "not searched".
        /// </summary>
        public void InitializeControl(CardSourceProperties cardSourceProperties)
        {
            foreach (var fieldList in _fieldLists.Values)
            {
                fieldList.Items.Clear();
                fieldList.Items.Add(string.Empty);
                // The empty entry stays at index 0, and the card fields follow it in their source
                // order.
                fieldList.Items.AddRange(cardSourceProperties.CardSourceDatabaseFields.ToArray());
            }
        }

        public void SetWatchListSettings(DataDiverSetup setup)
        {
            foreach (var fieldList in _fieldLists)
            {
                // The saved card field for this watch list field becomes the selection. A value
                // that is not among the items leaves the list with nothing selected.
                fieldList.Value.SelectedItem = DalladexKeyValuePairUtilities.GetValueFromList(setup.SearchData.SearchCriteria1, fieldList.Key);
            }
        }

        /// <summary>
        /// One pair (DataDiver field, card field) for each field that has a card field chosen.
        /// </summary>
        public DataDiverSearchData GetSearchData()
        {
            var searchData = new DataDiverSearchData();
            foreach (var fieldList in _fieldLists)
            {
                var cardField = fieldList.Value.SelectedItem as string;
                // Both the empty entry and no selection (SelectedItem null) fail this test, so an
                // unmapped field adds no pair.
                if (!string.IsNullOrEmpty(cardField))
                {
                    searchData.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>(fieldList.Key, cardField));
                }
            }
            return searchData;
        }

        public bool IsInputValid()
        {
            var searchData = GetSearchData();
            if (searchData.AreWatchListFieldsMapped() && searchData.AreFieldMappingsValid())
            {
                return true;
            }

            // A field set that is not mapped and one whose mappings are invalid both get this same
            // message.
            Messages.ShowMessageWatchListFieldsNotValid(WatchListTypes.DataDiver);
            return false;
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            AddField(layout, MiscUtilities.XmlFirstName, "First Name:");
            AddField(layout, MiscUtilities.XmlLastName, "Last Name:");
            AddField(layout, DataDiverSearchData.FieldDateOfBirth, "Date of Birth:");
            Controls.Add(layout);
            Name = "JDataDiverSettings";
        }

        private void AddField(TableLayoutPanel layout, string field, string caption)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            var fieldList = new ComboBox { Name = "cbo" + field, DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
            layout.Controls.Add(fieldList);
            // Dictionary.Add throws if the same field name is added twice.
            _fieldLists.Add(field, fieldList);
        }
    }
}
