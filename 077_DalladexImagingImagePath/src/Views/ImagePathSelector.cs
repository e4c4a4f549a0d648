/*
 * User control for editing a stored image path as free text. Its buttons append a chosen folder,
 * or a database field token, to the end of the text.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.Database;
using Dalladex.Desktop.Common.Views.Database;
using Dalladex.UiLocalization;

using Dalladex.Desktop.Common.Services;

namespace Dalladex.Imaging.ImagePath.Views
{
    public partial class ImagePathSelector : UserControl
    {
        private List<string> _dbColumns;
        
        public ImagePathSelector()
        {
            InitializeComponent();
            _dbColumns = new List<string>();
            UiLocalizationUtilities.LocalizeControl(this);
        }

        /// <summary>
        /// Null resets to an empty list. Otherwise the names are copied, so later changes to the
        /// source sequence do not alter the list offered by the field dialog.
        /// </summary>
        public void SetDbColumns(IEnumerable<string> dbColumns)
        {
            if (dbColumns == null)
                _dbColumns = new List<string>();
            else
            {
                _dbColumns.Clear();
                _dbColumns.AddRange(dbColumns);
            }
        }

        public string SelectedPath
        {
            get => txtFilePath.Text;
            set => txtFilePath.Text = value;
        }

        private void InsertFolderClick(object sender, System.EventArgs e)
        {
            // The dialog starts from the current text. Choosing C:\Images appends C:\Images\ at
            // the end of the text, not at the caret.
            var selectedFolder = CommonDialogHelpers.ShowSelectFolderDialog(txtFilePath.Text);
            if (!string.IsNullOrEmpty(selectedFolder)) 
                txtFilePath.AppendText($@"{selectedFolder}\");
        }

        private void InsertDbFieldClick(object sender, System.EventArgs e)
        {
            // A field named Id is appended as <<Id>>. A null or empty result appends nothing.
            var dbFieldName = ChooseDbFieldForm.ShowDialogView(_dbColumns, DatabaseFieldListMode.Insert);
            
            if (!string.IsNullOrEmpty(dbFieldName)) 
                txtFilePath.AppendText($"<<{dbFieldName}>>");
        }
    }
}
