/*
 * Lets the user edit how lookup fields map to source database columns. The constructor copies the
 * incoming fields, collects text and binary column names from the two dictionaries, and binds the
 * copied list to the grid. The auto-map button rewrites that list through the controller, and
 * GetFieldMappings hands it back. ColumnListConverter picks the column list a grid row offers from
 * its binary flag, and LdapFieldConverter translates field names to friendly names and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using SyneRa.Exceptions;
using Dalladex.Ldap;
using Dalladex.RecordLookup.Controllers;
using Dalladex.UiLocalization;

namespace Dalladex.RecordLookup.SettingsWindows
{
    /// <summary>
    /// Interaction logic for ImportFieldMappingsWindow.xaml
    /// </summary>
    public partial class ImportFieldMappingsWindow
    {

        #region Properties
        /// <summary>
        /// Column names come from the keys of the text and binary column dictionaries; the
        /// constructor turns a null dictionary into an empty list.
        /// </summary>
        public List<string> TextSourceColumnsList { get; set; }
        public List<string> BinarySourceColumnsList { get; set; }
        public List<RecordLookupField> FieldMappings { get; set; }
        public bool IsSourceLdap { get; set; }
        #endregion


        #region Variables

        /// <summary>
        /// Holds the text columns followed by the binary columns, in that order; auto-mapping
        /// matches fields against this combined list.
        /// </summary>
        private readonly List<string> _sourceDatabaseColumns;

        /// <summary>
        /// Working copy of the mappings that the grid edits; it is passed by ref to the controller,
        /// which may modify it or replace it.
        /// </summary>
        private List<RecordLookupField> _fieldMappings;

        #endregion

        #region Methods

        #region Constructors

        /// <summary>
        /// Sets up only the UI and creates no mapping state, so GetFieldMappings returns null from
        /// a window built this way.
        /// </summary>
        public ImportFieldMappingsWindow()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeWindow(this);
        }

        public ImportFieldMappingsWindow(IEnumerable<RecordLookupField> fieldMappings, Dictionary<string, string> sourceDbTextColumns, Dictionary<string, string> sourceDbBinaryColumns, bool isSourceLdap)
        {
            InitializeComponent();
            _fieldMappings = new List<RecordLookupField>();
            UiLocalizationUtilities.LocalizeWindow(this);
            IsSourceLdap = isSourceLdap;

            // Each incoming field is copied with only its name, caption and binary flag, so grid
            // edits go to the copies and not to the caller's objects.
            foreach (RecordLookupField field in fieldMappings)
            {
                _fieldMappings.Add(new RecordLookupField() { FieldName = field.FieldName, Caption = field.Caption, IsBinaryField = field.IsBinaryField });
            }

            this.TextSourceColumnsList = (sourceDbTextColumns?.Keys.ToList()) ?? new List<string>();
            this.BinarySourceColumnsList = (sourceDbBinaryColumns?.Keys.ToList()) ?? new List<string>();

            this._sourceDatabaseColumns = new List<string>();
            _sourceDatabaseColumns.AddRange(TextSourceColumnsList);
            _sourceDatabaseColumns.AddRange(BinarySourceColumnsList);


            // The property, the field and the grid's DataContext all refer to the same list here,
            // so grid edits show up in GetFieldMappings.
            FieldMappings = _fieldMappings;
            dataGrid1.DataContext = FieldMappings;

        }

        #endregion

        public List<RecordLookupField> GetFieldMappings()
        {
            return _fieldMappings;
        }

        #region Event Handlers

        private void ButtonOkClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only OK sets DialogResult to true; Cancel just hides the window, so the caller
                // can tell the two apart.
                DialogResult = true;
                Hide();
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        private void ButtonCancelClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Hide();
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        private void ButtonAutoMapClick(object sender, RoutedEventArgs e)
        {
            try
            {
                Controller.AutoMapFields(ref _fieldMappings, _sourceDatabaseColumns);
                // The mappings are a plain List that raises no change notifications, so the grid
                // must be told to re-read its items after the controller rewrites them.
                dataGrid1.Items.Refresh();
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        private void OnDataGridCellSelected(object sender, RoutedEventArgs e)
        {
            try
            {
                //as soon as the cell is in focus, we want to start editing the cell
                //this makes it so a user doesn't need to double-click to activate, only the first time, which is respected by the framework
                //at the cost of jumping to the end of the text when attempting editing thereafter; a cost we are willing to pay
                dataGrid1.BeginEdit(e);
            }
            catch (Exception exception)
            {
                exception.HandleException();
            }
        }

        #endregion Event Handlers

        #endregion 
    }

    #region Converters
    public class ColumnListConverter : IMultiValueConverter
    {
        public Object Convert(Object[] values, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                //the input arguments to this converter in order are
                // 1) whether the field is binary (bool)
                // 2) TextSourceColumns (List<>)
                // 3) BinarySourceColumns (List<>)
                if (values == null || values.Length != 3)
                {
                    // With a null array or any count other than three there is nothing to choose
                    // from, so the row offers an empty list.
                    return new List<String>();
                }

                bool output;
                // The cast throws if the first value is not a boxed bool, and the catch then
                // returns an empty list; for example, values {true, [A], [B]} yield [B].
                output = (bool)values[0];

                List<String> textColumns = ((List<String>)values[1]) ?? new List<String>();
                List<string> binaryColumns = ((List<String>)values[2]) ?? new List<String>();
                // then, based on the first input argument, select the source columns
                return output ? binaryColumns : textColumns;
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return new List<String>();
            }
        }

        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
        {
            // Column lists only flow to the view, so any attempt to convert back throws.
            throw new NotSupportedException();
        }
    }

    public class LdapFieldConverter : MarkupExtension, IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                // A null value is shown as an empty string instead of being passed to the LDAP
                // name lookup.
                if (value == null)
                {
                    return string.Empty;
                }

                return LdapUtilities.GetLdapFieldFriendlyName(value.ToString());
            }
            catch (Exception exception)
            {
                exception.HandleException();
                // On failure the raw value is returned, so the grid shows the stored name
                // unchanged.
                return value;
            }
        }

        public Object ConvertBack(Object value, Type targetType, Object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value == null)
                {
                    return string.Empty;
                }

                // Maps a friendly name that the user edited back to the stored field name, the
                // inverse of Convert.
                return LdapUtilities.GetFieldFromFriendlyName(value.ToString());
            }
            catch (Exception exception)
            {
                exception.HandleException();
                return value;
            }
        }

        public override Object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning a fresh instance lets XAML use this converter directly as a markup
            // extension without declaring it as a resource.
            return new LdapFieldConverter();
        }
    }
    #endregion Converters
}
