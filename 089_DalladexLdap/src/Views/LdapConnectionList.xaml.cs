using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;

namespace Dalladex.Ldap.Views
{
  public partial class LdapConnectionList
  {
    /// <summary>
    /// The dialog works on deep clones, so Cancel leaves the caller's list untouched. A null list
    /// is treated as empty.
    /// </summary>
    public LdapConnectionList(List<LdapSettings> ldapSettingsList)
    {
      // Basic initialize
      InitializeComponent();
      Icon = DalladexResources.GetWpfIcon(DalladexResources.Icons.Icon_dalladex);
      this.LocalizeWindow();

      // Add the connections to the list box
      connectionsListBox.DisplayMemberPath = "SettingsName";

      // Sanity check
      if (ldapSettingsList == null)
      {
        ldapSettingsList = new List<LdapSettings>();
      }

      // Ensure we don't edit the list when we cancel
      foreach (var item in ldapSettingsList)
      {
        connectionsListBox.Items.Add(item.DeepClone());
      }

      // Select the first item
      if (connectionsListBox.Items.Count > 0)
      {
        connectionsListBox.SelectedIndex = 0;
      }

      // Write initial values to the UI
      WriteSelectedValuesToUi();
      RearrangeUi();
    }

    #region Functions

    /// <summary>
    /// Returns the edited clones in display order. Callers should use it only after DialogResult is
    /// true.
    /// </summary>
    public List<LdapSettings> ReadValuesFromUi()
    {
      // Initialize the new list with what's from the list box
      var returnList = new List<LdapSettings>();
      foreach (var item in connectionsListBox.Items)
      {
        returnList.Add((LdapSettings)item);
      }

      return returnList;
    }

    /// <summary>
    /// Updates the UI except for ServerCaption and NameCaption based on internal fields
    /// </summary>
    private void WriteSelectedValuesToUi()
    {
      // Sanity check
      if ((connectionsListBox.Items.Count < 1) || (connectionsListBox.SelectedIndex < 0) || (connectionsListBox.SelectedItem == null))
      {
        // Write default strings for empty list box
        directoryTextBlock.Text = UiLocalizationUtilities.Translate("n/a");
        serverTextBlock.Text = UiLocalizationUtilities.Translate("n/a");
        return;
      }

      // Write the currently selected values to the UI
      var selected = (LdapSettings)connectionsListBox.SelectedItem;
      directoryTextBlock.Text = selected.Directory;
      serverTextBlock.Text = selected.ServerName;
    }

    /// <summary>
    /// Rearranges the UI for easy user navigation
    /// </summary>
    private void RearrangeUi()
    {
      // No profiles, can't modify
      if (connectionsListBox.Items.Count < 1)
      {
        noItemsTextBlock.Visibility = Visibility.Visible;
        editButton.IsEnabled = false;
        deleteButton.IsEnabled = false;
        return;
      }

      // Can delete now
      noItemsTextBlock.Visibility = Visibility.Collapsed;
      editButton.IsEnabled = true;
      deleteButton.IsEnabled = true;
    }

    /// <summary>
    /// Initiates edit of the currently selected item
    /// </summary>
    private void EditSelectedItem()
    {
      // Nothing selected, nothing to edit
      if ((connectionsListBox.SelectedIndex < 0) || (connectionsListBox.SelectedItem == null))
      {
        return;
      }

      var ldapSettings = (LdapSettings) connectionsListBox.SelectedItem;

      // Show the form
      var selectedIndex = connectionsListBox.SelectedIndex;
      // The dialog may hand back a different instance, so the item is replaced at the index saved
      // before it opened.
      if (!ShowDialogs.ShowLdapSettings(ref ldapSettings))
      {
        return;
      }

      // Change the item and update our UI
      connectionsListBox.Items[selectedIndex] = ldapSettings;
      // Reselects the replacement so the detail text reflects the edited values.
      connectionsListBox.SelectedItem = ldapSettings;
      WriteSelectedValuesToUi();
    }
    #endregion

    #region Events

    /// <summary>
    /// Deletes the currently selected profile upon confirmation
    /// </summary>
    private void DeleteButtonClick(object sender, RoutedEventArgs e)
    {
      // Ask if the user really wants to delete it
      var profileName = ((LdapSettings)connectionsListBox.SelectedItem).SettingsName;
      // Captured before removal. Deleting the last of three items (index 2) selects the new last
      // item. Otherwise the following item moves into the same index and is selected.
      var selectedIndex = connectionsListBox.SelectedIndex;

      if (!Localization.ShowDeleteConnection(profileName))
      {
        return;
      }

      // Items must exist for us to arrive here
      connectionsListBox.Items.Remove(connectionsListBox.SelectedItem);

      // Adjust index if necessary
      if (connectionsListBox.Items.Count > 0)
      {
        if (selectedIndex >= connectionsListBox.Items.Count)
        {
          connectionsListBox.SelectedIndex = connectionsListBox.Items.Count-1;
        }
        else
        {
          connectionsListBox.SelectedIndex = selectedIndex;
        }
      }

      // Re-arrange the UI, and display some values
      RearrangeUi();
      WriteSelectedValuesToUi();
    }

    /// <summary>
    /// Edits the currently selected profile
    /// </summary>
    private void EditButtonClick(object sender, RoutedEventArgs e)
    {
      EditSelectedItem();
    }

    /// <summary>
    /// Creates a new profile
    /// </summary>
    private void NewButtonClick(object sender, RoutedEventArgs e)
    {
      // Initialize a blank location
      var ldapSettings = new LdapSettings();

      // Show the form
      if (!ShowDialogs.ShowLdapSettings(ref ldapSettings))
      {
        // Cancelled
        return;
      }

      // Setup a unique name
      var keyList = new List<string>();
      foreach (var item in connectionsListBox.Items)
      {
        keyList.Add(((LdapSettings)item).SettingsName);
      }
      // Any name set in the dialog is replaced by one derived from the server name. E.g. with
      // "srv" already present, a new "srv" becomes "srv1".
      ldapSettings.SettingsName = LdapUtilities.GetUniqueKeyName(keyList, ldapSettings.ServerName);

      // Add to the list box and update the UI to reflect addition
      connectionsListBox.Items.Add(ldapSettings);
      RearrangeUi();
      // Selecting the new item raises SelectionChanged, which writes its values to the UI.
      connectionsListBox.SelectedIndex = connectionsListBox.Items.Count - 1;
    }


    private void OkButtonClick(object sender, RoutedEventArgs e)
    {
      // True tells the caller to read ReadValuesFromUi. Cancel leaves the result false and the
      // clones are discarded.
      DialogResult = true;
      Hide();
    }

    /// <summary>
    /// Updates caption display based on the selected item
    /// </summary>
    private void ConnectionsListBoxSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
    {
      // Load selected values to the UI
      WriteSelectedValuesToUi();
    }

    private void ConnectionListBoxMouseDoubleClick(object sender, MouseButtonEventArgs e)
    {
      EditSelectedItem();
    }

    /// <summary>
    /// Launches our help file
    /// </summary>
    private void ButtonHelpClick(object sender, RoutedEventArgs e)
    {
      DalladexHelp.OpenHelp(HelpContextId.LdapConnections);
    }

    #endregion
  }
}
