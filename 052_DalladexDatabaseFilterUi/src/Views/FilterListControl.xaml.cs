/*
 * Shows saved record filters in a generic object list control, with an extra "All Records" entry
 * pinned at position 0 ahead of the view model's filters. InitializeUi stores the view model and
 * fills the inner control; until then RefreshList does nothing and Filters holds only the "All
 * Records" entry. Because of that extra entry, list indexes are shifted down by one before they
 * reach the view model, and index 0 is refused for delete and edit. After each change the list is
 * rebuilt from the view model and passed back to the inner control, and item clicks are raised
 * again as typed filter events.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FilterUi.Views
{
  /// <summary>
  /// Interaction logic for FilterListControl.xaml
  /// </summary>
  public partial class FilterListControl : UserControl, IVb6CompatWpfControl
  {
    /// <summary>
    /// Null until InitializeUi runs.
    /// </summary>
    private FilterListControlViewModel _viewModel;

    /*
     * Constructor
     * 
     */
    public FilterListControl()
    {
      InitializeComponent();
      UiLocalizationUtilities.LocalizeUserControl(this);
    }

    /*
     * InitializeUi
     * 
     * Initializes the user control.
     * 
     */
    public void InitializeUi(FilterListControlViewModel viewModel, int userId, bool showNew, bool showEdit, bool showDelete)
    {
      _viewModel = viewModel;
      objectListControl1.InitializeUi(Filters, "Name", showNew, showEdit, showDelete);
    }

    /*
     * Filters
     * 
     * Get the list of filters that we put in the ObjectListControl.  It has the same
     * ones that are returned by _viewModel.FilterList, plus one at the beginning
     * (the "All Records" filter).
     * 
     */
    private List<RecordFilter> Filters
    {
      get
      {
        // A fresh "All Records" filter is built on every read; it never comes from the view model.
        RecordFilter allFilter = new RecordFilter();
        allFilter.Name = "All Records".Translate();
        var filters = _viewModel == null
          ? new List<RecordFilter>()
          : new List<RecordFilter>(_viewModel.FilterList);
        // Inserting at 0 shifts each view model filter by one: filter k in the view model appears
        // at list index k + 1.
        filters.Insert(0, allFilter);
        return filters;
      }
    }

    /*
     * GetCount
     * 
     * Gets the filter count.
     * 
     */
    public int GetCount()
    {
      // Counts the "All Records" entry too, so three saved filters give 4, and 1 before
      // InitializeUi.
      return Filters.Count;
    }

    /*
     * RefreshList
     * 
     * Refreshes the list.
     * 
     */
    public void RefreshList()
    {
      if (_viewModel == null)
        return;
      // The view model reloads first so that the rebuilt Filters list shows its new contents.
      _viewModel.RefreshFilterList();
      objectListControl1.RefreshList(Filters);
    }

    /*
     * GetSelectedFilter
     * 
     * Gets the selected filter.
     * 
     */
    public RecordFilter GetSelectedFilter()
    {
      object item = objectListControl1.GetSelectedItem();
      if (item == null)
        return null;
      return (RecordFilter)item;
    }

    /*
     * GetFilterByName
     * 
     * Gets the filter by name.
     * 
     */
    public RecordFilter GetFilterByName(string name)
    {
      return _viewModel.GetFilterByName(name);
    }

    /*
     * DeleteSelectedFilter
     * 
     * Deletes the selected filter.
     * 
     */
    public bool DeleteSelectedFilter()
    {
      int index = objectListControl1.SelectedIndex;
      // SelectedIndex is -1 when nothing is selected.
      if (index < 0)
        return false;
      if (index == 0)
      {
        System.Windows.Forms.MessageBox.Show("The \"All Records\" filter cannot be deleted.".Translate());
        return false;
      }

      bool wasDefaultFilterRemoved;
      // index - 1 maps back to the view model, e.g. list index 2 is view model filter 1.
      bool needsSave = _viewModel.DeleteFilter(index - 1, out wasDefaultFilterRemoved);
      // The list is rebuilt when the default filter was removed, even if no save is needed,
      // because its contents still changed.
      if (needsSave || wasDefaultFilterRemoved)
        objectListControl1.RefreshList(Filters);
      return needsSave;
    }

    /*
     * DoesFirstControlHaveFocus
     * 
     * Determine if the first control has focus.
     * 
     */
    public bool DoesFirstControlHaveFocus()
    {
      return (objectListControl1.DoesFirstControlHaveFocus());
    }

    /*
     * DoesLastControlHaveFocus
     * 
     * Determine if the last control has focus.
     * 
     */
    public bool DoesLastControlHaveFocus()
    {
      return (objectListControl1.DoesLastControlHaveFocus());
    }

    public event NextButtonPressedHandler NextButtonPressed;
    public delegate void NextButtonPressedHandler();

    public event FilterSelectedHandler FilterSelected;
    public delegate void FilterSelectedHandler(RecordFilter item);

    public event FilterDoubleClickedHandler FilterDoubleClicked;
    public delegate void FilterDoubleClickedHandler(RecordFilter item);

    #region Event handlers

    /// <summary>
    /// Same rules as DeleteSelectedFilter, but the result goes back to the inner control through
    /// deleteIt.
    /// </summary>
    public void ObjectListControl1DeleteButtonPushed(int index, out bool deleteIt)
    {
      if (index == 0)
      {
        System.Windows.Forms.MessageBox.Show("The \"All Records\" filter cannot be deleted.".Translate());
        deleteIt = false;
        return;
      }

      bool wasDefaultFilterRemoved;
      deleteIt = _viewModel.DeleteFilter(index - 1, out wasDefaultFilterRemoved);
      if (deleteIt || wasDefaultFilterRemoved)
        objectListControl1.RefreshList(Filters);
    }

    private void ObjectListControl1EditButtonPushed(int index, out bool editIt)
    {
      // All Records has an index of 0, and neither it, nor an editable RecordFilter, will exist in viewModel.FilterList.
      if (index == 0)
      {
        System.Windows.Forms.MessageBox.Show("The \"All Records\" filter cannot be modified.".Translate());
        editIt = false;
        return;
      }

      // In a wizard, pressing edit raises NextButtonPressed instead, and editIt stays false so the
      // inner control changes nothing.
      if (_viewModel.InWizard)
      {
        if (NextButtonPressed != null)
          NextButtonPressed();
        editIt = false;
        return;
      }

      bool wasDefaultFilterRemoved;
      editIt = _viewModel.EditFilter(index - 1, out wasDefaultFilterRemoved);
      if (editIt || wasDefaultFilterRemoved)
        objectListControl1.RefreshList(Filters);
    }

    private void ObjectListControl1NewButtonPushed(out object item, out bool addIt)
    {
      item = null;
      addIt = false;
      RecordFilter addedFilter;
      // item and addIt are set only when the view model reports that it added a filter; otherwise
      // they stay null and false.
      if (_viewModel.AddNewFilter(out addedFilter))
      {
        addIt = true;
        item = addedFilter;
        objectListControl1.RefreshList(Filters);
      }
    }

    private void ObjectListControl1ItemSelected(object item)
    {
      if (FilterSelected == null)
        return;
      // The cast holds because the inner control is only ever given the Filters list.
      var recordFilter = (RecordFilter)item;
      FilterSelected(recordFilter);
    }

    private void ObjectListControl1ItemDoubleClicked(object item)
    {
      if (FilterDoubleClicked == null)
        return;
      var recordFilter = (RecordFilter)item;
      FilterDoubleClicked(recordFilter);
    }

    #endregion
  }
}
