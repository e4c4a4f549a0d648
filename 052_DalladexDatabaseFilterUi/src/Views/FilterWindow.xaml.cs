using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using SyneRa.Exceptions;
using Dalladex.Database.FilterUi.Controllers;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Wpf.Controls;
using Dalladex.Desktop.Wpf.Controls.Extensions;
using Dalladex.UiLocalization;

namespace Dalladex.Database.FilterUi.Views
{
  /// <summary>
  /// Interaction logic for FilterWindow.xaml
  /// </summary>
  public partial class FilterWindow : DalladexWindow, INotifyPropertyChanged
  {
    private bool _showSaveAndLoadButtons;
    private bool _showQuickOptions;
    private bool _showFilterName;

    private int _cardSourceId;
    private int _userId;
    private bool _canUserModifyFilters;

    /// <summary>
    /// Set when loading a filter removed the default filter, so the caller can see the list changed
    /// even after a cancel.
    /// </summary>
    public bool FilterListModified { get; set; }

    #region Constructors

    /*
     * Constructor
     * 
     * Default constructor.
     * 
     */
    public FilterWindow()
    {
      InitializeComponent();
      UiLocalizationUtilities.LocalizeWindow(this);
    }
    
    /*
     * Constructor
     * 
     * Constructor that accepts the options.
     * 
     * Description is the text shown above the filter.  If null, we'll show a generic message.
     * 
     */
    public FilterWindow(
      RecordFilter jdoFilter,
      List<DalladexSchemaColumn> columns,
      int cardSourceId,
      int userId,
      bool canUserModifyFilters,
      bool showSaveAndLoad, bool showQuickOptions, bool showFilterName, bool showDescription, string description)
    {
      // The filter that was passed in should only be used if the user cancels this window.
      RecordFilter recFilter = jdoFilter.DeepClone();
      // An empty filter stands in so Name and FilterOption can be read below. The caller's filter
      // is left untouched, so cancelling can fall back to it.
      if (recFilter == null)
        recFilter = new RecordFilter();

      InitializeComponent();
      UiLocalizationUtilities.LocalizeWindow(this);

      Title = "Filter <ST>".Translate(Dalladex.Desktop.Common.Localization.GetTextForCardSourceMember(true, true, true));
      radioButtonAllRecords.Content = "All <ST>".Translate(Dalladex.Desktop.Common.Localization.GetTextForCardSourceMember(true, true, true));
      radioButtonFilteredRecords.Content = "<ST> Matching Following Filter".Translate(Dalladex.Desktop.Common.Localization.GetTextForCardSourceMember(true, true, true));

      // Cache the info for later.
      _cardSourceId = cardSourceId;
      _userId = userId;
      _canUserModifyFilters = canUserModifyFilters;

      _showSaveAndLoadButtons = showSaveAndLoad;
      _showQuickOptions = showQuickOptions;
      _showFilterName = showFilterName;

      // A null or empty description keeps the text from the XAML.
      textBlockDescription.Visibility = showDescription ? Visibility.Visible : Visibility.Collapsed;
      if (!string.IsNullOrEmpty(description))
        textBlockDescription.Text = description;
      textBoxFilterName.Text = recFilter.Name;

      FilterControl1.InitializeFilterData(columns, recFilter);

      // Any option other than DoNotFilter selects the filtered radio button. Both buttons are
      // always set explicitly because ToggleUi reads IsChecked.Value, which throws on null.
      if (recFilter.FilterOption == JdoFilterOption.DoNotFilter)
      {
        radioButtonAllRecords.IsChecked = true;
        radioButtonFilteredRecords.IsChecked = false;
      }
      else
      {
        radioButtonAllRecords.IsChecked = false;
        radioButtonFilteredRecords.IsChecked = true;
      }

      // Both run after the option fields and radio buttons are set, because both read them.
      RearrangeUi();
      ToggleUi();
    }

    #endregion
    
    #region Public Interface

    /*
     * GetRecordFilter
     * 
     * Gets the record filter.
     * 
     */
    public RecordFilter GetRecordFilter()
    {
      RecordFilter newFilter;

      // With the quick options hidden, the radio buttons are ignored and the edited filter is
      // always returned.
      if (_showQuickOptions)
      {
        if (radioButtonAllRecords.IsChecked == true)
        {
          // A fresh filter is returned and the typed name is not copied into it.
          newFilter = new RecordFilter();
          return newFilter;
        }
      }

      newFilter = FilterControl1.Filter;

      if (_showFilterName)
        newFilter.Name = textBoxFilterName.Text;

      return newFilter;
    }

    #endregion
    
    #region Helpers

    /*
     * IsInputValid
     * 
     * Determine if the input is valid.
     * 
     */
    private bool IsInputValid()
    {
      IncompleteFilterError messageId;

      bool valid = (FilterControl1.IsInputValid(out messageId));
      if (!valid)
        Localization.ShowMessageForFilterErrorCode(messageId, FilterControl1.Filter.GetMatchConditionForDisjointRs());

      return valid;
    }

    /*
     * ToggleUi
     * 
     * Toggles the UI elements on or off.
     * 
     */
    private void ToggleUi()
    {
      // With the quick options hidden, the filter editor is always enabled.
      if (_showQuickOptions)
        FilterControl1.IsEnabled = radioButtonFilteredRecords.IsChecked.Value;
      else
        FilterControl1.IsEnabled = true;
    }

    /*
     * RearrangeUi
     * 
     * Rearranges the UI elements.
     * 
     */
    private void RearrangeUi()
    {
      gridFilterName.Visibility = _showFilterName ? Visibility.Visible : Visibility.Collapsed;
      buttonLoadFilter.Visibility = _showSaveAndLoadButtons ? Visibility.Visible : Visibility.Collapsed;
      // Save and Load are always shown or hidden together.
      buttonSaveFilter.Visibility = buttonLoadFilter.Visibility;
      gridQuickOptions.Visibility = _showQuickOptions ? Visibility.Visible : Visibility.Collapsed;
    }

    #endregion

    #region Event handlers

    #region INotifyPropertyChanged Members

    /*
     * PropertyChanged
     * 
     * Property changed.
     * 
     */
    public event PropertyChangedEventHandler PropertyChanged;
    
    /*
     * OnPropertyChanged
     * 
     * On a property change.
     * 
     */
    protected virtual void OnPropertyChanged(string propertyName)
    {
      var handler = this.PropertyChanged;
      if (handler != null)
        handler(this, new PropertyChangedEventArgs(propertyName));
    }

    #endregion

    /*
     * ButtonOkClick
     * 
     * Handles the click event for the OK button.
     * 
     */
    private void ButtonOkClick(object sender, RoutedEventArgs e)
    {
      FilterControl1.DetermineFilterOption();

      if (_showQuickOptions)
      {
        if (radioButtonAllRecords.IsChecked == true)
        {
          // The "all records" choice skips the name check and validation and drops any criteria.
          FilterControl1.Filter.FilterOption = JdoFilterOption.DoNotFilter;
          FilterControl1.Filter.FilterCriteriaList.Clear();
          this.DialogResult = true;
          this.Hide();
          return;
        }
      }
      
      // A name made only of whitespace counts as missing.
      if (_showFilterName && string.IsNullOrEmpty(textBoxFilterName.Text.Trim()))
      {
        MessageBox.Show(
          "Please enter a name for the filter.".Translate(),
          "Filter Name Missing".Translate(),
          MessageBoxButton.OK);
        return;
      }
      
      // An empty filter is accepted without validation and filters nothing. Setting DialogResult
      // ends a dialog opened with ShowDialog.
      if (FilterControl1.Filter.IsEmptyFilter())
      {
        FilterControl1.ViewModel.FilterOption = JdoFilterOption.DoNotFilter;
        this.DialogResult = true;
        return;
      }
      
      if (!IsInputValid())
        return;
      
      this.DialogResult = true;
      this.Hide();
    }
    
    /*
     * ButtonCancelClick
     * 
     * Handles the click event for the Cancel button.
     * 
     */
    private void ButtonCancelClick(object sender, RoutedEventArgs e)
    {
      // Cancel always returns false, so no caller writes the filter back; a changed saved filter
      // list is told by FilterListModified.
      this.DialogResult = false;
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
      DalladexHelp.OpenHelp(HelpContextId.Filter);
    }

    /*
     * ButtonLoadFilterClick
     * 
     * Handles the click event for the Load Filter button.
     * 
     */
    private void ButtonLoadFilterClick(object sender, RoutedEventArgs e)
    {
      RecordFilter loadedFilter;
      var wasDefaultFilterRemoved = false;
      if (!FilterUiController.ShowLoadFilterDialog(_cardSourceId, _userId, _canUserModifyFilters, out loadedFilter, out wasDefaultFilterRemoved))
        return;

      // The OR keeps a true value from an earlier load.
      FilterListModified = FilterListModified || wasDefaultFilterRemoved;
      
      FilterControl1.InitializeFilterData(loadedFilter);
    }

    /*
     * ToggleFilterUi
     * 
     * Toggle the filter UI.
     * 
     */
    private void ToggleFilterUi(object sender, RoutedEventArgs e)
    {
      // The option is only re-determined when switching to the filtered choice.
      if (radioButtonFilteredRecords.IsChecked == true)
        FilterControl1.DetermineFilterOption();
      
      ToggleUi();
    }

    /*
     * ButtonSaveFilterClick
     * 
     * Handles the click event for the Save Filter button.
     * 
     */
    private void ButtonSaveFilterClick(object sender, RoutedEventArgs e)
    {
      // When "all records" is chosen, this saves a fresh unnamed filter.
      var currentFilter = GetRecordFilter();
      if (!FilterUiController.ShowSaveFilterDialog(_cardSourceId, _userId, currentFilter))
        return;

      // The save dialog may have set the name, so it is shown back in the name box.
      if (_showFilterName)
        textBoxFilterName.Text = currentFilter.Name;
    }

    #endregion
  }
}
