using System;
using System.Linq;
using System.Reflection;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Xunit;

namespace Dalladex.Tests.DatabaseFormEditor
{
    /// <summary>
    /// The date fields of the record editor and the group editor: what they give to be saved for the
    /// text the user typed. They are WPF canvases, which Mono cannot load, so their sources are
    /// compiled here against stand-ins of the controls and base canvases they use.
    /// </summary>
    public class EditFormDateTests
    {
        private static readonly Assembly Forms = FormEditorSources.Compile(StandIn,
            new[] { "Controls/DatabaseEditorCanvas/EditRecordFormDate.cs", "Controls/DatabaseEditorCanvas/DatabaseGroupEditorCanvas/GroupEditFormDate.xaml.cs" });

        /// <summary>
        /// Declares the WPF controls as plain classes with fields; TextBox.Text starts as "", and
        /// ComboBox derives from TextBox so the time combo has Text. DatePickerWindow.ShowDialog
        /// returns true. Both base canvases take a ColumnData and have a virtual GetDateTime that
        /// returns a default DateTime.
        /// </summary>
        private const string StandIn =
            "namespace System.Windows { public class RoutedEventArgs : System.EventArgs { } public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);" +
            " public class FontWeight { } public static class FontWeights { public static FontWeight Bold = new FontWeight(); }" +
            " public class FontStyle { } public static class FontStyles { public static FontStyle Italic = new FontStyle(), Normal = new FontStyle(); } }" +
            "namespace System.Windows.Media { public class SolidColorBrush { } public class BrushConverter { public object ConvertFromString(string text) { return null; } } }" +
            "namespace System.Windows.Controls { public class Control { public double Height, Width, FontSize; public bool IsEnabled;" +
            " public System.Windows.FontWeight FontWeight; public System.Windows.FontStyle FontStyle; }" +
            " public class TextBlock : Control { } public class TextBox : Control { public string Text = \"\"; }" +
            " public class ComboBox : TextBox { public bool IsEditable; public System.Collections.ArrayList Items = new System.Collections.ArrayList(); }" +
            " public class ComboBoxItem { public object Content; public System.Windows.Media.SolidColorBrush Background; }" +
            " public class Button : Control { public event System.Windows.RoutedEventHandler Click; } }" +
            "namespace Dalladex.Database.FormEditor.Views { public class DatePickerWindow { public DatePickerWindow(System.DateTime date) { }" +
            " public event System.EventHandler Closed; public bool? ShowDialog() { return true; } public System.DateTime GetDate() { return System.DateTime.Now; } } }" +
            "namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.Base { using System.Windows.Controls; internal abstract class FormCanvasBase {" +
            " protected FormCanvasBase(Models.DataAcess.ColumnData columnData) { ColumnData = columnData; } public Models.DataAcess.ColumnData ColumnData { get; set; }" +
            " public TextBlock ColumnNameTextBlock { get; set; } public virtual System.DateTime GetDateTime() { return new System.DateTime(); }" +
            " protected void SetDataTextBlockStyle(TextBlock textBlock, string style, string data) { } public void DrawTextDataControls(TextBox text, ComboBox combo, Button button) { } } }" +
            "namespace Dalladex.Database.FormEditor.Controls.DatabaseEditorCanvas.DatabaseGroupEditorCanvas.Base { using System.Windows.Controls; internal abstract class GroupFormCanvasBase {" +
            " protected GroupFormCanvasBase(Models.DataAcess.ColumnData columnData) { ColumnData = columnData; } public Models.DataAcess.ColumnData ColumnData { get; set; }" +
            " public TextBlock ColumnNameTextBlock { get; set; } public abstract void AllowEditControls(bool checkBoxStatus); public virtual System.DateTime GetDateTime() { return new System.DateTime(); }" +
            " protected void SetDataTextBlockStyle(TextBlock textBlock, string style, string data) { } public void DrawTextDataControls(TextBox text, ComboBox combo, Button button) { } } }";

        /// <summary>The value the field gives to be saved once the user has typed these date and time texts.</summary>
        private static DateTime Typed(string form, string date, string time)
        {
            // Single throws unless exactly one compiled type has this simple name.
            Type type = Forms.GetTypes().Single(t => t.Name == form);
            // Activator needs a public constructor taking a ColumnData and a bool.
            object field = Activator.CreateInstance(type, new ColumnData { ActualColumnName = "Visited", Type = "Date" }, false);
            // The field first gets a fixed moment and is refreshed. Both texts are then
            // overwritten, so the result depends on what the user typed.
            type.GetProperty("CurrentDateTime").SetValue(field, new DateTime(2024, 3, 7, 14, 0, 0));
            type.GetMethod("RefreshDate").Invoke(field, null);
            ((dynamic)type.GetField("_dateTextbox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(field)).Text = date;
            ((dynamic)type.GetField("_timeCombobox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(field)).Text = time;
            // Reflection wraps anything GetDateTime throws in TargetInvocationException.
            // Rethrowing the inner exception lets Assert.Throws<FormatException> see the
            // FormatException itself.
            try
            {
                return (DateTime)type.GetMethod("GetDateTime").Invoke(field, null);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Theory]
        [InlineData("EditRecordFormDate")]
        [InlineData("GroupEditFormDate")]
        public void ATypedDateThatDoesNotParseIsNotSavedAsTheCurrentTime(string form)
        {
            // 9 May 2024 13:00 has no seconds, so its "d" and "t" texts in the current culture
            // hold all of it, and parsing them back must equal the visit exactly.
            var visit = new DateTime(2024, 5, 9, 13, 0, 0);
            Assert.Equal(visit, Typed(form, visit.ToString("d"), visit.ToString("t")));
            Assert.Throws<FormatException>(() => Typed(form, "not a date", visit.ToString("t")));
            Assert.Throws<FormatException>(() => Typed(form, visit.ToString("d"), "noon"));
            // Left blank, as a new record starts, the field still gives the time of saving.
            Assert.InRange(Typed(form, "", ""), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }
    }
}
