// Stands in for WPF (the controls that the scan step's XAML names, message boxes, key events, the wizard step base of
// 101 and the part of ScanItemsWizardStep that its XAML generates), which does not run under Mono: the tests compile
// 097's scan step, its controller and its captions against it, and the double plays the user. The stand-ins live in
// Dalladex.TaskWizards.Scan, which the step's names reach before its using directives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalladex.VeldaVio.Models;

namespace Dalladex.TaskWizards.Scan
{
    public enum Visibility { Visible, Hidden, Collapsed }
    public enum Key { None, Enter }
    public enum MessageBoxButton { OK, YesNo }
    public enum MessageBoxImage { Question, Error }
    public enum MessageBoxResult { OK, Yes, No }
    public class RoutedEventArgs : EventArgs { }
    public class KeyEventArgs : RoutedEventArgs { public Key Key { get; set; } public bool Handled { get; set; } }

    public class UiElement
    {
        public Visibility Visibility { get; set; }
        public bool IsFocused { get; private set; }
        public bool Focus() => IsFocused = true;
    }

    public class TextBlock : UiElement { public string Text { get; set; } }
    public class TextBox : TextBlock { public void SelectAll() { } }
    public class Button : UiElement { public object Content { get; set; } }
    public class DataGridColumn : UiElement { public object Header { get; set; } }

    public class DataGrid : UiElement
    {
        public object ItemsSource { get; set; }
        public IList SelectedItems { get; } = new ArrayList();
    }

    /// <summary>The user answers each message box with User; the captions of the boxes shown are kept in Shown.</summary>
    public static class MessageBox
    {
        public static Func<string, MessageBoxResult> User = caption => MessageBoxResult.Yes;
        public static readonly List<string> Shown = new List<string>();

        public static MessageBoxResult Show(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            Shown.Add(caption);
            return User(caption);
        }
    }

    public static class UiLocalizationUtilities
    {
        public static string Translate(string text) => Dalladex.UiLocalization.UiLocalizationUtilities.Translate(text);
        public static void LocalizeUserControl(object control) { }
    }

    public class UiWizardStepControl : UiElement
    {
        public virtual void Initialize() { }
        public virtual void ShowStep() { }
        public virtual bool ProcessData() => true;
        public virtual void SetFocus() { }
        public virtual bool DoesFirstControlHaveFocus() => false;
        public virtual bool DoesLastControlHaveFocus() => false;
    }
}

namespace Dalladex.TaskWizards.Scan.Views
{
    public partial class ScanItemsWizardStep
    {
        internal TextBlock titleTextBlock, descriptionTextBlock, IdFieldTextBlock, messageTextBlock, foundItemsTitleTextBlock, unfoundItemsTextBlock;
        internal TextBox scanTextBox;
        internal DataGrid foundItemsDataGrid;
        internal DataGridColumn itemIdColumn, lookupField1Column, lookupField2Column, lookupField3Column, lookupField4Column, statusColumn;
        internal Button displayFoundItemsButton, displayUnfoundItemsButton, resetButton, lookupButton, selectFromListButton, importButton,
                        printButton, editSessionButton, deleteSessionButton, closeSessionButton;

        private void InitializeComponent()
        {
            foreach (var field in GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                                           .Where(f => typeof(UiElement).IsAssignableFrom(f.FieldType)))
            {
                field.SetValue(this, Activator.CreateInstance(field.FieldType));
            }
        }

        public IEnumerable<ActivitySessionItem> FoundItems => (IEnumerable<ActivitySessionItem>)foundItemsDataGrid.ItemsSource;

        /// <summary>The scanner types the badge number and Enter into the scan box.</summary>
        public void Scan(string badge)
        {
            scanTextBox.Text = badge;
            ScanTextBoxKeyDown(scanTextBox, new KeyEventArgs { Key = Key.Enter });
        }

        public void ResetFoundItems(params string[] badges)
        {
            foundItemsDataGrid.SelectedItems.Clear();
            foreach (var item in FoundItems.Where(i => badges.Contains(i.ItemId))) foundItemsDataGrid.SelectedItems.Add(item);
            ResetButtonClick(resetButton, new RoutedEventArgs());
        }

        public void CloseSession() => CloseSessionButtonClick(closeSessionButton, new RoutedEventArgs());
    }
}
