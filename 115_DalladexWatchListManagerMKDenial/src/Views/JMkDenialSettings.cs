/*
 * Lets the user pick, for each of the six MK Denial fields, which card source field feeds it.
 * InitializeControl fills the drop-down lists. SetWatchListSettings selects a saved mapping.
 * GetSearchData turns the selections back into search criteria, and IsInputValid checks them
 * before the mapping is accepted. All of these methods work over one dictionary of lists keyed by
 * MK Denial field name.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SyneRa;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial.Views
{
    /// <summary>
    /// Maps the MK Denial fields to the card source's fields, one drop-down list each.
    /// </summary>
    public class JMkDenialSettings : UserControl
    {
        /// <summary>
        /// Keys are the MK Denial field names that become the first value of each criteria pair;
        /// AddField fills it during construction only.
        /// </summary>
        private readonly Dictionary<string, ComboBox> _fieldLists = new Dictionary<string, ComboBox>();

        public JMkDenialSettings()
        {
            // The lists must exist before localization runs over the control.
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
                // The empty entry comes first; GetSearchData drops it, so a field left on it is
                // not mapped.
                fieldList.Items.Add(string.Empty);
                fieldList.Items.AddRange(cardSourceProperties.CardSourceDatabaseFields.ToArray());
            }
        }

        /// <summary>
        /// Call after InitializeControl, since a ComboBox can only select an item already in its
        /// list.
        /// </summary>
        public void SetWatchListSettings(MkDenialSetup setup)
        {
            foreach (var fieldList in _fieldLists)
            {
                fieldList.Value.SelectedItem = DalladexKeyValuePairUtilities.GetValueFromList(setup.SearchData.SearchCriteria1, fieldList.Key);
            }
        }

        /// <summary>
        /// One pair (MK Denial field, card field) for each field that has a card field chosen.
        /// </summary>
        public MkDenialSearchData GetSearchData()
        {
            var searchData = new MkDenialSearchData();
            foreach (var fieldList in _fieldLists)
            {
                var cardField = fieldList.Value.SelectedItem as string;
                // For example, with only First Name and Last Name chosen, the result holds two
                // pairs, and Street, City, State and Country are absent.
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

            Messages.ShowMessageWatchListFieldsNotValid(WatchListTypes.MkDenial);
            return false;
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            AddField(layout, Constants.MkDenialXmlFieldFirstName, "First Name:");
            AddField(layout, Constants.MkDenialXmlFieldLastName, "Last Name:");
            AddField(layout, Constants.MkDenialFieldStreet, "Street:");
            AddField(layout, Constants.MkDenialFieldCity, "City:");
            AddField(layout, Constants.MkDenialFieldState, "State:");
            AddField(layout, Constants.MkDenialFieldCountry, "Country:");
            Controls.Add(layout);
            Name = "JMkDenialSettings";
        }

        private void AddField(TableLayoutPanel layout, string field, string caption)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            var fieldList = new ComboBox { Name = "cbo" + field, DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
            layout.Controls.Add(fieldList);
            _fieldLists.Add(field, fieldList);
        }
    }
}
