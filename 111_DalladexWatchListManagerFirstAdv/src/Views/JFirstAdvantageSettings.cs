/*
 * Lets the user pick, for each First Advantage field (first name, last name, date of birth), which
 * card source field feeds it. InitializeControl fills the drop-down lists. SetWatchListSettings
 * selects a saved mapping. GetSearchData turns the selections back into search criteria, and
 * IsInputValid checks them before the mapping is accepted. All of these methods work over one
 * dictionary of lists keyed by the First Advantage field.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SyneRa;
using Dalladex.UiLocalization;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.FirstAdvantage.Views
{
    /// <summary>
    /// Maps the First Advantage fields to the card source's fields, one drop-down list each.
    /// </summary>
    public class JFirstAdvantageSettings : UserControl
    {
        /// <summary>
        /// Only AddField fills this, during construction, so its keys stay fixed for the control's
        /// life; each key becomes the first value of a criteria pair.
        /// </summary>
        private readonly Dictionary<string, ComboBox> _fieldLists = new Dictionary<string, ComboBox>();

        public JFirstAdvantageSettings()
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
                // The empty entry comes first; GetSearchData skips it, so a field left on it gets
                // no pair.
                fieldList.Items.Add(string.Empty);
                fieldList.Items.AddRange(cardSourceProperties.CardSourceDatabaseFields.ToArray());
            }
        }

        /// <summary>
        /// Call after InitializeControl, since a ComboBox can only select an item already in its
        /// list.
        /// </summary>
        public void SetWatchListSettings(FirstAdvantageSetup setup)
        {
            foreach (var fieldList in _fieldLists)
            {
                fieldList.Value.SelectedItem = DalladexKeyValuePairUtilities.GetValueFromList(setup.SearchData.SearchCriteria1, fieldList.Key);
            }
        }

        /// <summary>
        /// One pair (First Advantage field, card field) for each field that has a card field chosen.
        /// </summary>
        public FirstAdvantageSearchData GetSearchData()
        {
            var searchData = new FirstAdvantageSearchData();
            foreach (var fieldList in _fieldLists)
            {
                var cardField = fieldList.Value.SelectedItem as string;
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

            Messages.ShowMessageWatchListFieldsNotValid(WatchListTypes.FirstAdvantage);
            return false;
        }

        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2 };
            AddField(layout, Constants.FirstAdvantageXmlFieldFirstName, "First Name:");
            AddField(layout, Constants.FirstAdvantageXmlFieldLastName, "Last Name:");
            AddField(layout, Constants.FirstAdvantageXmlFieldDateOfBirth, "Date of Birth:");
            Controls.Add(layout);
            Name = "JFirstAdvantageSettings";
        }

        private void AddField(TableLayoutPanel layout, string field, string caption)
        {
            layout.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            var fieldList = new ComboBox { Name = "cbo" + field, DropDownStyle = ComboBoxStyle.DropDownList, Width = 250 };
            layout.Controls.Add(fieldList);
            // Dictionary.Add throws if the same field is added twice.
            _fieldLists.Add(field, fieldList);
        }
    }
}
