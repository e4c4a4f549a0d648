/*
 * Checks that edits in the text file format dialog reach TextFileFormatData.TextFields only when
 * OK runs, and are dropped on Cancel. The view model's source is compiled with small types in the
 * Views namespace that mimic the dialogs it opens. AddFieldDialog.ShowDialog raises Closed at
 * once, with IsOkButtonPressed true and NewFieldName copied from the static FieldName when the
 * dialog is constructed. As a result each add or rename command finishes synchronously, using the
 * name the test set just before it.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using Dalladex.Database.FormEditor.ViewModels.Template.DatabaseSource;
using Xunit;

namespace Dalladex.Tests.DatabaseFormEditor
{
    /// <summary>
    /// The text file format dialog's field list. Its view model drives WPF dialogs, which Mono cannot
    /// load, so its source is compiled here against stand-ins of them; the add and rename dialogs
    /// answer OK with the name in FieldName.
    /// </summary>
    public class TextFileFormatViewModelTests
    {
        /// <summary>
        /// StandIn is a const, so its value does not depend on declaration order. As a static
        /// readonly field declared after ViewModel, it would still be null when this initializer
        /// runs.
        /// </summary>
        private static readonly Type ViewModel = FormEditorSources.Compile(StandIn, new[] { "ViewModels/TextFileFormatViewModel.cs" })
            .GetType("Dalladex.Database.FormEditor.ViewModels.TextFileFormatViewModel");

        /// <summary>
        /// NewFieldName takes FieldName's value when a dialog is constructed, so FieldName must be
        /// set before the command that creates the dialog runs.
        /// </summary>
        private const string StandIn =
            "namespace Microsoft.Windows.Controls { class Unused { } }" +
            "namespace System.Windows.Controls { public struct DataGridLength { public DataGridLength(double value) { } } }" +
            "namespace Dalladex.Database.FormEditor.Views {" +
            " public class Column { public double ActualWidth; public System.Windows.Controls.DataGridLength Width; }" +
            " public class Element { public string Text; public bool IsSelected; public System.Collections.Generic.List<Column> Columns = new System.Collections.Generic.List<Column>(); }" +
            " public class TextFileFormatDialog { public ViewModels.Template.DatabaseSource.TextFileFormatData TextFileFormatData; public string FileLocation;" +
            " public Element PatternTextBox = new Element(), PreviewRecordsTabItem = new Element(), RecordsDataGrid = new Element(); public void Close() { } }" +
            " public class AddFieldDialog { public static string FieldName; public AddFieldDialog(bool isNewMode) { IsNewMode = isNewMode; }" +
            " public bool IsNewMode, IsOkButtonPressed = true, ShowInTaskbar; public string NewFieldName = FieldName; public object Owner;" +
            " public event System.EventHandler Closed; public void ShowDialog() { Closed(this, System.EventArgs.Empty); } }" +
            " public class ViewTextFileDialog { public ViewTextFileDialog(string text, string file) { } public bool ShowInTaskbar; public object Owner; public void ShowDialog() { } } }";

        /// <summary>Opens the dialog on data, adds the field Added and renames the first field to Renamed.</summary>
        private static dynamic AddAndRename(TextFileFormatData data, string file)
        {
            // The dialog is given the data and the file path before the view model is created from
            // it.
            dynamic dialog = Activator.CreateInstance(ViewModel.Assembly.GetType("Dalladex.Database.FormEditor.Views.TextFileFormatDialog"));
            dialog.TextFileFormatData = data;
            dialog.FileLocation = file;
            dynamic viewModel = Activator.CreateInstance(ViewModel, (object)dialog);
            Type dialogs = ViewModel.Assembly.GetType("Dalladex.Database.FormEditor.Views.AddFieldDialog");
            // FieldName is static and read by each new AddFieldDialog. Changing it between the two
            // commands gives the add and the rename different names.
            dialogs.GetField("FieldName").SetValue(null, "Added");
            viewModel.AddFieldCommand.Execute(null);
            dialogs.GetField("FieldName").SetValue(null, "Renamed");
            viewModel.RenameFieldCommand.Execute(null);
            return viewModel;
        }

        [Fact]
        public void CancelDiscardsFieldsAddedAndRenamedAndOkKeepsThem()
        {
            // A real two-line comma-separated file is written because the dialog is given its path
            // as FileLocation.
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "Ada,Navy\r\nGrace,Navy");
            try
            {
                var data = new TextFileFormatData { TextFields = new ObservableCollection<TextFieldData> { new TextFieldData { Name = "F1", Width = 50, FieldType = "Text" } } };

                // The second AddAndRename runs on the same data after Cancel. It starts again from
                // the single field F1, so the OK result holds exactly two names.
                AddAndRename(data, file).CancelCommand.Execute(null);
                Assert.Equal(new[] { "F1" }, data.TextFields.Select(field => field.Name));

                AddAndRename(data, file).OKComand.Execute(null);
                // The order shows that the rename changed the first field, F1, and that the added
                // field came after it.
                Assert.Equal(new[] { "Renamed", "Added" }, data.TextFields.Select(field => field.Name));
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
