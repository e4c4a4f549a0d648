/*
 * Lets the user pick one database field name from a list. ShowDialogView builds the form from the
 * given names, shows it modally and returns the chosen name, or an empty string if the user
 * cancels. The list mode sets the window title, caption and OK-button text. OK and double-click
 * close with DialogResult.OK, Cancel closes with Cancel, and SelectedField reads the current list
 * selection.
 */
namespace Dalladex.Desktop.Common.Views.Database
{
    using Dalladex.Database;
    using Dalladex.Desktop.Common.Views.Templates;
    using System;
    using System.Collections;
    using System.Windows.Forms;
    using SyneRa.Exceptions;
    using Dalladex.UiLocalization;


    public partial class ChooseDbFieldForm : DialogView
    {
        #region Construction
        /// <summary>
        /// Unlike the other constructor, this one fills no items and attaches no handlers to the OK
        /// or Cancel buttons.
        /// </summary>
        public ChooseDbFieldForm()
        {
            this.InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
        }


        public ChooseDbFieldForm(IEnumerable items, DatabaseFieldListMode listMode)
        {
            this.InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
            OkButton.Click += this.OkButtonClick;
            CancelDialogButton.Click += this.CancelButtonClick;
            if (items != null)
            {
                 // Each element is cast to string, so a collection holding non-string elements
                 // throws InvalidCastException here.
                 foreach(string s in items)
                {
                     lstDBFields.Items.Add(s);
                 }
                // Preselecting the first entry lets OK return a field without any click; an empty
                // list leaves SelectedIndex at -1.
                if(lstDBFields.Items.Count > 0)
                {
                    lstDBFields.SelectedIndex = 0;
                }
            }
            else
            {
                // ShowDialogView catches this exception and shows its message instead of opening
                // the dialog.
                throw new ArgumentNullException("items");
            }
            // Runs after LocalizeForm, so the mode-specific translated texts replace the localized
            // designer defaults.
            SetDialogCaptions(listMode);
        }
        #endregion
     
        #region
        public string SelectedField
        {
            get
            {
                // An empty string means no selection; the double-click handler and ShowDialogView
                // both rely on this.
                var selectedField = string.Empty;
                if(lstDBFields.SelectedIndex != -1)
                {
                    selectedField = lstDBFields.SelectedItem.ToString();
                }
                return selectedField;
            }

            set
            {
                // Values that are not in the list are ignored, leaving the current selection
                // unchanged.
                if(lstDBFields.Items.Contains(value))
                {
                    lstDBFields.SelectedItem = value;
                }
            }
        }
        #endregion
        #region
        public static string ShowDialogView(IEnumerable databaseFields,DatabaseFieldListMode listMode)
        {
            var selectedField = string.Empty;
            try
            {
                var dialog = new ChooseDbFieldForm(databaseFields,listMode);
                if(dialog.ShowDialog()==DialogResult.OK)
                {
                    selectedField = dialog.SelectedField;
                }
            }
            catch (ArgumentNullException argumentNullException)
            {
                if (argumentNullException.HandleException())
                {
                    throw;
                }
                // Reached only when HandleException returns false; the method then returns an
                // empty string.
                MessageBox.Show(argumentNullException.Message);
            }
            return selectedField;
        }
        #endregion

        #region private methods
        void SetDialogCaptions(DatabaseFieldListMode listMode)
        {
            // Any other mode keeps the designer texts "Insert DB Field" and "Select a Field:".
            switch(listMode)
            {
                case DatabaseFieldListMode.Insert:
                    this.Text = UiLocalizationUtilities.Translate("Insert Database Field");
                    lblCaption.Text = UiLocalizationUtilities.Translate("Select a database field to be inserted");
                    OkButton.Text = UiLocalizationUtilities.Translate("Insert");
                    break;
                case DatabaseFieldListMode.Select:
                    this.Text = UiLocalizationUtilities.Translate("Select Database Field");
                    lblCaption.Text = UiLocalizationUtilities.Translate("Select a database field and the list of field values will be used to create the drop-down list.");
                    this.OkButton.Text = UiLocalizationUtilities.Translate("Select");
                    break;
            }
        }   
        #endregion
          
        #region GUI controls events
        void LstDbFieldsDoubleClick(object sender, EventArgs e)
        {
            // A double-click while nothing is selected leaves the dialog open.
            if(this.SelectedField != string.Empty)
            {
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        void CancelButtonClick(object sender,EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        void OkButtonClick(object sender,EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        
        private void HelperButtonClick(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.FrmJdoInsertDbFieldHelpId);
        }
        #endregion
    }
}
