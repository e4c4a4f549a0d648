/*
 * A modal dialog that lets the user pick up to eight log fields from the host data source's
 * fields, one combo box per log-field slot. The caller first passes the host fields and current
 * log fields to WriteValuesToUi, which fills every combo box with the same field list and only
 * then writes each saved selection. After the dialog returns, ReadValuesFromUi builds a new
 * collection from the eight combo boxes. Slot i of the collection always maps to
 * ComboBoxLogField{i}, in both directions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalladex.RecordLookup.Settings;
using Dalladex.UiLocalization;
using Dalladex.Desktop.Wpf.Controls;


namespace Dalladex.RecordLookup.SettingsWindows
{
	/// <summary> 
	/// This window allows the user to specify the log fields,
    /// chosen from the fields of the host data source.
	/// </summary>
	public partial class RecordLookupLogFieldsWindow : DalladexWindow
    {
        
        #region constructor
        
        /// <summary>
        /// constructor
        /// </summary>
        public RecordLookupLogFieldsWindow()
            : base()
        {
            InitializeComponent();
            // Runs after InitializeComponent so that the controls created from the XAML already
            // exist when the window text is localized.
            this.LocalizeWindow();
        } //end constructor
        #endregion  //constructor

        #region public methods

        /// <summary>
        /// WriteValuesToUi
        /// </summary>
        public void WriteValuesToUi(Dictionary<string, string> hostFields,
            RecordLookupFieldCollection logFields,
            RecordLookupSettings.DataSourceOptions hostDataSourceOption)
        {
            //fill combo boxes
            FillComboBoxesWithFieldsList(hostFields, hostDataSourceOption);

            //logfield[0]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 0,
                ComboBoxLogField0);
            //logfield[1]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 1,
                ComboBoxLogField1);
            //logfield[2]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 2,
                ComboBoxLogField2);
            //logfield[3]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 3,
                ComboBoxLogField3);
            //logfield[4]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 4,
                ComboBoxLogField4);
            //logfield[5]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 5,
                ComboBoxLogField5);
            //logfield[6]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 6,
                ComboBoxLogField6);
            //logfield[7]
            UiHelpers.WriteRecordLookupFieldToUi(logFields, 7,
                ComboBoxLogField7);

        } // end WriteValuesToUi method

        /// <summary>
        /// ReadValuesFromUi
        /// </summary>
        public RecordLookupFieldCollection ReadValuesFromUi()
        {
            // The collection is sized by RecordLookupSettings.NumLogFields, but the reads below
            // use the fixed indexes 0 to 7, one for each combo box.
            RecordLookupFieldCollection logFields =
                new RecordLookupFieldCollection(RecordLookupSettings.NumLogFields);

            for (int i = 0; i < RecordLookupSettings.NumLogFields; i++)
            {
                // Every slot holds a new RecordLookupField before any combo box is read, so no
                // slot is left unassigned when the helper reads into it.
                logFields[i] = new RecordLookupField();
            }

            //logfield[0]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 0,
                ComboBoxLogField0);
            //logfield[1]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 1,
                ComboBoxLogField1);
            //logfield[2]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 2,
                ComboBoxLogField2);
            //logfield[3]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 3,
                ComboBoxLogField3);
            //logfield[4]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 4,
                ComboBoxLogField4);
            //logfield[5]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 5,
                ComboBoxLogField5);
            //logfield[6]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 6,
                ComboBoxLogField6);
            //logfield[7]
            UiHelpers.ReadRecordLookupFieldFromUi(logFields, 7,
                ComboBoxLogField7);

            // The returned collection is built only from the current combo box state and not from
            // the collection that was passed to WriteValuesToUi.
            return logFields;
        }
        #endregion //Public Methods

        #region private  methods
        /// <summary>
        /// FillComboBoxesWithFieldsList
        /// </summary>
        private void FillComboBoxesWithFieldsList(
            Dictionary<string,string> fields,
            RecordLookupSettings.DataSourceOptions hostDataSourceOption)
        {
            // Each combo box gets the same host field list and data-source option, so all eight
            // slots offer identical choices. The list must be in place before WriteValuesToUi
            // selects the saved fields.
            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField0,
                hostDataSourceOption);

            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField1,
                hostDataSourceOption);
            
            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField2,
                hostDataSourceOption);

            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField3,
                hostDataSourceOption);
            
            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField4,
                hostDataSourceOption);

            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField5,
                hostDataSourceOption);
            
            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField6,
                hostDataSourceOption);

            UiHelpers.FillComboBoxWithField(fields,ComboBoxLogField7,
                hostDataSourceOption);
        }
        #endregion  //private methods

        #region event handlers
        private void DalladexWindowContentRendered(object sender, EventArgs e)
        {
        }
        private void ButtonOkClick(object sender, EventArgs e)
        {
            // Setting DialogResult to true is how a ShowDialog caller learns that OK was pressed.
            // WPF accepts this only on a window opened with ShowDialog.
            this.DialogResult = true;
            // Hides the window rather than disposing of it, so the caller can still call
            // ReadValuesFromUi afterwards.
            base.Hide();
        }

        #endregion //eventhandlers


    }
}
