using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

using SyneRa.Exceptions;
using Dalladex.Database.FilterUi.ViewModels;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FilterUi.Views
{
  /// <summary>
  /// Interaction logic for LoadFilterWindow.xaml
  /// </summary>
  public partial class LoadFilterWindow : DalladexWindow
  {
    LoadFilterViewModel _viewModel;

    public RecordFilter FilterToLoad
    {
      // Null when the list is empty or nothing is selected.
      get { return listBoxFilters.Items.Count < 1 ? null : (RecordFilter)listBoxFilters.SelectedItem; }
    }
    
    public bool ListModified { get; set; }

    /*
     * Constructor
     * 
     * Default constructor.  
     * 
     */
    public LoadFilterWindow()
    {
      InitializeComponent();
      UiLocalizationUtilities.LocalizeWindow(this);
    }

    /*
     * Constructor
     * 
     * Constructor that accepts the view model with the filters to load.
     * 
     */
    public LoadFilterWindow(LoadFilterViewModel viewModel)
    {
      InitializeComponent();

      _viewModel = viewModel;

      UiLocalizationUtilities.LocalizeWindow(this);
      listBoxFilters.DisplayMemberPath = "Name";

      // Note - an integer parameter cannot be passed in, because at runtime, the filter list will
      // be sorted alphabetically.  If an index were specified, the wrong filter may be pre-selected.
      FillFilterList(0);

      RearrangeUi();
      ToggleUi();
    }

    /*
     * RearrangeUi
     * 
     * Rearranges the UI elements.
     * 
     */
    private void RearrangeUi()
    {
      Visibility visibility = Visibility.Visible;

      // Rename and Delete are hidden without a view model or without permission to modify filters.
      if (_viewModel == null || !_viewModel.CanUserModifyFilters)
        visibility = Visibility.Collapsed; 

      buttonRename.Visibility = visibility;
      buttonDelete.Visibility = visibility;
    }

    /*
     * ToggleUi
     * 
     * Toggles the UI elements on or off.
     * 
     */
    private void ToggleUi()
    {
      // Load, Rename and Delete also stay disabled while nothing is selected.
      bool isListEmpty = listBoxFilters.Items.Count < 1 || listBoxFilters.SelectedIndex == -1;

      buttonLoad.IsEnabled = !isListEmpty;
      buttonDelete.IsEnabled = !isListEmpty;
      buttonRename.IsEnabled = !isListEmpty;
    }

    /*
     * FillFilterList
     * 
     * Fills the filter list.
     * 
     */
    private void FillFilterList(int selectedIndex)
    {
      listBoxFilters.Items.Clear();
      var filterList = _viewModel.FilterList;
      if (filterList == null)
        filterList = new List<RecordFilter>();
      foreach (var filter in filterList)
        listBoxFilters.Items.Add(filter.DeepClone());
      // The selection is only set when the list has items.
      if (listBoxFilters.Items.Count > 0)
        listBoxFilters.SelectedIndex = selectedIndex;
    }

    #region Event handlers
    
    /*
     * ButtonDeleteClick
     * 
     * Handles the click event for the Delete button.
     * 
     */
    private void ButtonDeleteClick(object sender, RoutedEventArgs e)
    {
      try
      {
        int index = listBoxFilters.SelectedIndex;
        bool wasDefaultFilterRemoved;
        // Continues when the filter was deleted or the default filter was removed.
        if (!_viewModel.DeleteFilterAtIndex(index, out wasDefaultFilterRemoved) && !wasDefaultFilterRemoved)
          return;
        if (wasDefaultFilterRemoved)
        {
          // After the default filter is removed, the whole list is reloaded from the view model
          // and the first item is selected.
          FillFilterList(0);
        }
        else
        {
          // Only the deleted row is removed. The selection stays at the same index, or moves to
          // the new last row. For example, deleting index 4 of 5 selects index 3.
          listBoxFilters.Items.RemoveAt(index);
          if (index < listBoxFilters.Items.Count)
            listBoxFilters.SelectedIndex = index;
          else if (listBoxFilters.Items.Count > 0)
            listBoxFilters.SelectedIndex = listBoxFilters.Items.Count - 1;
          ToggleUi();

          // Let the caller know that this window made changes to the filter list.
          ListModified = true;
        }
      }
      catch (System.Exception ex)
      {
        ex.HandleException();
      }
    }

    /*
     * ButtonRenameClick
     * 
     * Handles the click event for the Rename button.
     * 
     */
    private void ButtonRenameClick(object sender, RoutedEventArgs e)
    {
      int index = listBoxFilters.SelectedIndex;
      bool wasDefaultFilterRemoved;
      if (!_viewModel.RenameFilter(index, out wasDefaultFilterRemoved) && !wasDefaultFilterRemoved)
        return;

      // Reselects by position, not by filter.
      FillFilterList(index);
    }

    /*
     * ButtonLoadClick
     * 
     * Handles the click event for the Load button.
     * 
     */
    private void ButtonLoadClick(object sender, RoutedEventArgs e)
    {
      // Only Load and double-click set DialogResult. Close just hides the window, so the caller
      // can tell the two apart.
      this.DialogResult = true;
      this.Hide();
    }

    /*
     * ButtonCloseClick
     * 
     * Handles the click event for the Close button.
     * 
     */
    private void ButtonCloseClick(object sender, RoutedEventArgs e)
    {
      this.Hide();
    }

    /*
     * ButtonHelpClick
     * 
     * Handles the click event for the Help button.
     * 
     */
    private void ButtonHelpClick(object sender, RoutedEventArgs e)
    {
      DalladexHelp.OpenHelp(HelpContextId.LoadSavedFilter);
    }

    #endregion

    private void ListBoxFiltersMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      this.DialogResult = true;
      this.Hide();
    }
  }
}
