/*
 * Copies lookup field mappings between field collections and WPF combo boxes with optional caption
 * text boxes, and fills combo boxes from a dictionary of field names to display text. The Write
 * methods read from any sequence at a given index. The Read methods write into one slot of a
 * RecordLookupFieldCollection.
 */
namespace Dalladex.RecordLookup
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Controls;

	using SyneRa.Exceptions;
	using Desktop.Wpf.Controls.Extensions;

	using Settings;
	using WizardSteps;

	internal static class UiHelpers
	{
		public static void WriteRecordLookupFieldToUi(IEnumerable<RecordLookupField> recordLookupFields, int i, ComboBox fieldName)
		{
			if (recordLookupFields == null)
				return;

			// An array passed in is used as is, while any other sequence is copied into a new
			// array on each call.
			var recordLookupFieldsArray = recordLookupFields as RecordLookupField[] ?? recordLookupFields.ToArray();
			// If the index is past the end, the combo box is left unchanged.
			if (i >= recordLookupFieldsArray.Count())
				return;

			fieldName.SelectedValue = recordLookupFieldsArray[i].FieldName;
			// When no item has this name as its key, the combo's text stays empty, so the raw name
			// is written into the text instead.
			if (string.IsNullOrEmpty(fieldName.Text))
				fieldName.Text = recordLookupFieldsArray[i].FieldName;
		}

		public static void WriteRecordLookupFieldToUi(IEnumerable<RecordLookupField> recordLookupFields, int i, ComboBox fieldName, TextBox caption)
		{
			if (recordLookupFields == null)
				return;

			var recordLookupFieldsArray = recordLookupFields as RecordLookupField[] ?? recordLookupFields.ToArray();
			if (i >= recordLookupFieldsArray.Count())
			{
				// Past the end, the caption box is cleared but the combo box is left unchanged.
				caption.Text = string.Empty;
				return;
			}

			fieldName.SelectedValue = recordLookupFieldsArray[i].FieldName;
			if (string.IsNullOrEmpty(fieldName.Text))
				fieldName.Text = recordLookupFieldsArray[i].FieldName;

			// The caption is copied only when the combo shows a name. Otherwise the caption box
			// keeps its previous text.
			if(!string.IsNullOrEmpty(fieldName.Text))
				caption.Text = (string.IsNullOrEmpty(fieldName.Text)) ? string.Empty : recordLookupFieldsArray[i].Caption;
		}

		public static void ReadRecordLookupFieldFromUi(RecordLookupFieldCollection recordLookupFields, int index, ComboBox fieldName)
		{

			var selectedText = fieldName.GetSelectedValueString();
			recordLookupFields[index].FieldName = selectedText.Trim();
			// This overload has no caption box, so the caption becomes the trimmed field name
			// itself.
			recordLookupFields[index].Caption = selectedText.Trim();
		}

		public static void ReadRecordLookupFieldFromUi(RecordLookupFieldCollection recordLookupFields, int index, ComboBox fieldName, TextBox caption)
		{
			var selectedText = fieldName.GetSelectedValueString();
			recordLookupFields[index].FieldName = selectedText.Trim();
			// Emptiness is tested before trimming, so a value made only of spaces gives an empty
			// FieldName yet keeps the typed caption.
			recordLookupFields[index].Caption = (!string.IsNullOrEmpty(selectedText)) ? caption.Text.Trim() : string.Empty;
		}

		public static void FillComboBoxWithField(Dictionary<string, string> fieldList, ComboBox comboBox, RecordLookupSettings.DataSourceOptions dataSourceOption)
		{
			// Only LDAP sources let the user type names that are not in the list.
			comboBox.IsEditable = dataSourceOption == RecordLookupSettings.DataSourceOptions.Ldap;
			comboBox.SelectedValuePath = "Key";
			// Each dictionary entry is a KeyValuePair: its Key is the stored field name and its
			// Value is the text shown.
			comboBox.DisplayMemberPath = "Value";
			comboBox.ItemsSource = fieldList;
		}
	}
}
