/*
 * Builds a WPF side panel that lists card source property categories as clickable text blocks
 * grouped under four expanders: General, Database, Design and Tasks. At construction each text
 * block and expander gets its enum value in Tag, a localized caption and a visibility worked out
 * from feature switches on Features.Instance(). Clicking a block or calling SetFocusOnCategory
 * selects that category, recolors every block, raises OnCategoryChangedEvent and expands the
 * owning group. Expanding a group by hand collapses the other three and selects that group's first
 * visible category. Callers mark problems with AddCategoryError and AddGroupError and then call
 * RefreshErrorStates to repaint them, and ClearErrors resets both lists.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.UiLocalization;
using UserControl = System.Windows.Controls.UserControl;

namespace Dalladex.CardSource.Ui
{

  public partial class PropertyExpanderControl : UserControl, IVb6CompatWpfControl
  {
 
    #region Feilds
    /// <summary>
    /// Categories reported as having errors. Add does not check for duplicates, but every reader
    /// only calls Contains, so adding a category twice changes nothing on screen. The list is
    /// readonly and is only ever cleared, never replaced.
    /// </summary>
    private readonly List<Enums.CardSourcePropertiesCategories> _categoriesWithErrors;
    /// <summary>
    /// Groups reported as having errors. Only the expander headers read it, through the group
    /// overload of GetForeGroundColor.
    /// </summary>
    private readonly List<Enums.CardSourcePropertiesCategoryGroups> _groupsWithErrors;
    /// <summary>
    /// The category currently highlighted. It starts as All, which no text block carries as its
    /// Tag, so no block is highlighted until the first selection.
    /// </summary>
    private Enums.CardSourcePropertiesCategories _selectedCategory;
    /// <summary>
    /// True only while SetTextBlockFocus runs. The Expanded handlers check it so that an expansion
    /// caused by selecting a category does not go on to pick the group's default category, which
    /// would replace the user's choice and re-enter SetFocusOnCategory.
    /// </summary>
    private bool _stopCategorySelectOnExpand;
    #endregion

    public delegate void OnCategoryChangedDelegate(Enums.CardSourcePropertiesCategories category);

    /// <summary>
    /// Fired When Selected Category Changes
    /// </summary>
    public event OnCategoryChangedDelegate OnCategoryChangedEvent;

    /// <summary>
    /// Invokes the event only when a handler is attached. Without the null check, raising it with
    /// no subscribers would throw a NullReferenceException.
    /// </summary>
    private void OnCategoryChanged(Enums.CardSourcePropertiesCategories category)
    {
      if (OnCategoryChangedEvent != null)
      {
        OnCategoryChangedEvent(category);
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
    public PropertyExpanderControl()
    {
      // Must run first, because the named text blocks and expanders used by the initialization
      // calls below are created here.
      InitializeComponent();
      UiLocalizationUtilities.LocalizeUserControl(this);
      // The error lists start empty, so the first color pass paints nothing red or bold.
      _categoriesWithErrors = new List<Enums.CardSourcePropertiesCategories>();
      _groupsWithErrors = new List<Enums.CardSourcePropertiesCategoryGroups>();
      _selectedCategory = Enums.CardSourcePropertiesCategories.All;
      
      // Tags are set here, and RefreshTextBlock and SetTextBlockFocus later cast them back to the
      // category enum.
      InitializeTextBlocks();
      InitializeExpanders();
    }

    #region IVb6CompatWpfControl Implementation

    /// <summary>
    /// Sets the focus on a category. If the category isn't visible, nothing happes
    /// </summary>
    /// <param name="category">The category to set focus on</param>
    public void SetFocusOnCategory(Enums.CardSourcePropertiesCategories category)
    {
      // A collapsed category is ignored completely: nothing is selected, no event fires and no
      // group is expanded.
      if (!IsCategoryVisible(category))
      {
        return;
      }
      // Maps the category to its text block. SetTextBlockFocus then reads the category back from
      // that block's Tag, so the selection comes from the Tag and not from this argument.
      switch (category)
      {
        case Enums.CardSourcePropertiesCategories.GroupIdentification:
          SetTextBlockFocus(TextBlockGroupId);
          break;
        case Enums.CardSourcePropertiesCategories.Database:
          SetTextBlockFocus(TextBlockDatabase);
          break;
        case Enums.CardSourcePropertiesCategories.SearchSettings:
          SetTextBlockFocus(TextBlockSearchSettings);
          break;
        case Enums.CardSourcePropertiesCategories.CardDesign:
          SetTextBlockFocus(TextBlockDesign);
          break;
        case Enums.CardSourcePropertiesCategories.CardPrinting:
          SetTextBlockFocus(TextBlockPrinting);
          break;
                case Enums.CardSourcePropertiesCategories.LogFields:
                    SetTextBlockFocus(TextBlockLogFields);
                    break;
                case Enums.CardSourcePropertiesCategories.PreRegistration:
          SetTextBlockFocus(TextBlockPreRegistration);
          break;
        case Enums.CardSourcePropertiesCategories.SignIn:
          SetTextBlockFocus(TextBlockSignIn);
          break;
        case Enums.CardSourcePropertiesCategories.SignOut:
          SetTextBlockFocus(TextBlockSignOut);
          break;
        case Enums.CardSourcePropertiesCategories.Registration:
          SetTextBlockFocus(TextBlockRegistration);
          break;
        case Enums.CardSourcePropertiesCategories.CheckIn:
          SetTextBlockFocus(TextBlockCheckIn);
          break;
        case Enums.CardSourcePropertiesCategories.CheckOut:
          SetTextBlockFocus(TextBlockCheckOut);
          break;
        case Enums.CardSourcePropertiesCategories.LibraryCheckOut:
          SetTextBlockFocus(TextBlockLibraryCheckOut);
          break;
        case Enums.CardSourcePropertiesCategories.Audit:
          SetTextBlockFocus(TextBlockAudit);
          break;
                case Enums.CardSourcePropertiesCategories.Depreciation:
                    SetTextBlockFocus(TextBlockDepreciation);
                    break;
                case Enums.CardSourcePropertiesCategories.InventoryScan:
                    SetTextBlockFocus(TextBlockInventoryScan);
                    break;
                // Reached for values with no block, such as All, which IsCategoryVisible reports
                // as visible. In that case the General group's identification block is selected.
                default:
          SetTextBlockFocus(TextBlockGroupId);
          break;
      }
    }

    /// <summary>
    /// Empties out the error lists
    /// </summary>
    public void ClearErrors()
    {
      // Only the lists are emptied. Red text stays on screen until RefreshErrorStates or the next
      // selection repaints it.
      _categoriesWithErrors.Clear();
      _groupsWithErrors.Clear();
    }

    /// <summary>
    /// Adds a category to the errors list
    /// </summary>
    public void AddCategoryError(Enums.CardSourcePropertiesCategories category)
    {
      _categoriesWithErrors.Add(category);
    }

    /// <summary>
    /// Adds a group to the errors list
    /// </summary>
    public void AddGroupError(Enums.CardSourcePropertiesCategoryGroups group)
    {
      _groupsWithErrors.Add(group);
    }

    /// <summary>
    /// Refreshes the error states of the controls
    /// </summary>
    public void RefreshErrorStates()
    {
      // Updates foregrounds only. Expanders are red or black because groups are never treated as
      // selected, while a selected text block without errors turns white. Background and font
      // weight keep their values until RefreshTextBlocks runs on the next selection.
      ExpanderGeneral.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategoryGroups.General);
      TextBlockGroupId.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.GroupIdentification);
      ExpanderDatabase.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategoryGroups.Database);
      TextBlockDatabase.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.Database);
      TextBlockSearchSettings.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.SearchSettings);
            TextBlockLogFields.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.LogFields);
            ExpanderDesign.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategoryGroups.Design);
      TextBlockDesign.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.CardDesign);
      TextBlockPrinting.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.CardPrinting);
      ExpanderTasks.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategoryGroups.Tasks);
      TextBlockPreRegistration.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.PreRegistration);
      TextBlockSignIn.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.SignIn);
      TextBlockSignOut.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.SignOut);
      TextBlockRegistration.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.Registration);
      TextBlockCheckIn.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.CheckIn);
      TextBlockCheckOut.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.CheckOut);
      TextBlockLibraryCheckOut.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.LibraryCheckOut);
      TextBlockAudit.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.Audit);
            TextBlockDepreciation.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.Depreciation);
            TextBlockInventoryScan.Foreground = GetForeGroundColor(Enums.CardSourcePropertiesCategories.InventoryScan);
        }

    #endregion

    #region Initialization Code
    /// <summary>
    /// Each call pairs a named block with its category, and that pairing is what ties a click to a
    /// category.
    /// </summary>
    private void InitializeTextBlocks()
    {
      InitializeTextBlock(TextBlockGroupId, Enums.CardSourcePropertiesCategories.GroupIdentification);
      InitializeTextBlock(TextBlockDatabase, Enums.CardSourcePropertiesCategories.Database);
      InitializeTextBlock(TextBlockSearchSettings, Enums.CardSourcePropertiesCategories.SearchSettings);
            InitializeTextBlock(TextBlockLogFields, Enums.CardSourcePropertiesCategories.LogFields);
            InitializeTextBlock(TextBlockDesign, Enums.CardSourcePropertiesCategories.CardDesign);
      InitializeTextBlock(TextBlockPrinting, Enums.CardSourcePropertiesCategories.CardPrinting);
      InitializeTextBlock(TextBlockPreRegistration, Enums.CardSourcePropertiesCategories.PreRegistration);
      InitializeTextBlock(TextBlockSignIn, Enums.CardSourcePropertiesCategories.SignIn);
      InitializeTextBlock(TextBlockSignOut, Enums.CardSourcePropertiesCategories.SignOut);
      InitializeTextBlock(TextBlockRegistration, Enums.CardSourcePropertiesCategories.Registration);
      InitializeTextBlock(TextBlockCheckIn, Enums.CardSourcePropertiesCategories.CheckIn);
      InitializeTextBlock(TextBlockCheckOut, Enums.CardSourcePropertiesCategories.CheckOut);
      InitializeTextBlock(TextBlockLibraryCheckOut, Enums.CardSourcePropertiesCategories.LibraryCheckOut);
      InitializeTextBlock(TextBlockAudit, Enums.CardSourcePropertiesCategories.Audit);
            InitializeTextBlock(TextBlockDepreciation, Enums.CardSourcePropertiesCategories.Depreciation);
            InitializeTextBlock(TextBlockInventoryScan, Enums.CardSourcePropertiesCategories.InventoryScan);
    }

    /// <summary>
    /// Expanders get their group value, header and visibility in the same way the text blocks do.
    /// </summary>
    private void InitializeExpanders()
    {
      InitializeExpander(ExpanderGeneral, Enums.CardSourcePropertiesCategoryGroups.General);
      InitializeExpander(ExpanderDatabase, Enums.CardSourcePropertiesCategoryGroups.Database);
      InitializeExpander(ExpanderDesign, Enums.CardSourcePropertiesCategoryGroups.Design);
      InitializeExpander(ExpanderTasks, Enums.CardSourcePropertiesCategoryGroups.Tasks);
    }

    /// <summary>
    /// The Tag written here is unboxed in RefreshTextBlock and SetTextBlockFocus. Any block that
    /// reaches those methods without a Tag set here would make the cast throw.
    /// </summary>
    private void InitializeTextBlock(TextBlock textBlock, Enums.CardSourcePropertiesCategories category)
    {
      textBlock.Tag = category;
      textBlock.Text = Localization.GetCategoryCaption(category);
      // Visibility is computed once, at construction. A later change in features does not show or
      // hide blocks unless this method runs again.
      textBlock.Visibility = IsCategoryVisible(category) ? Visibility.Visible : Visibility.Collapsed;
    }

    private void InitializeExpander(Expander expander, Enums.CardSourcePropertiesCategoryGroups group)
    {
      expander.Tag = group;
      // The header comes from the localization helper, keyed by the group value.
      expander.Header = Localization.GetGroupCaption(group);
      expander.Visibility = IsGroupVisible(group) ? Visibility.Visible : Visibility.Collapsed;
    }

    #endregion
        #region Visibility Code
        /// <summary>
        /// Decides from feature switches whether a category appears. Some categories are always
        /// shown, some need one feature, and others need a base feature plus at least one feature
        /// that gives the page something to configure.
        /// </summary>
        private bool IsCategoryVisible(Enums.CardSourcePropertiesCategories category)
    {
            switch (category)
            {
                case Enums.CardSourcePropertiesCategories.GroupIdentification:
                case Enums.CardSourcePropertiesCategories.Database:
                case Enums.CardSourcePropertiesCategories.SearchSettings:
                    return true;
                case Enums.CardSourcePropertiesCategories.CardDesign:
                    // Card design is shown whenever the card design feature is allowed.
                    return Features.Instance().AllowCardDesign();
                case Enums.CardSourcePropertiesCategories.CardPrinting:
                    // Printing needs card design plus print rules or auto field updates. For
                    // example, with card design on but both of the others off, the result is false
                    // and the block is collapsed.
                    return Features.Instance().AllowCardDesign() && (Features.Instance().AllowPrintRules() || Features.Instance().AllowAutoFieldUpdates());
                case Enums.CardSourcePropertiesCategories.LogFields:
                    return Features.Instance().AllowReportCenter();
                case Enums.CardSourcePropertiesCategories.PreRegistration:
                    // Pre-registration needs its own feature plus at least one of record data
                    // formatting, host lookup or email.
                    return Features.Instance().AllowPreRegistration() && (Features.Instance().AllowRecordDataFormatting() || Features.Instance().AllowHostLookup() || Features.Instance().AllowEmail());
                case Enums.CardSourcePropertiesCategories.SignIn:
                    // Sign-in needs the sign-in/out feature and any one of the eleven listed
                    // capture, rule, alert, design or integration features.
                    return Features.Instance().AllowSignInOut() && (Features.Instance().AllowLicenseScan() || Features.Instance().AllowCapturePhoto() || Features.Instance().AllowCaptureFingerprint() || Features.Instance().AllowActionRules() || Features.Instance().AllowAlerts() || Features.Instance().AllowNda() || Features.Instance().AllowCaptureSignature() || Features.Instance().AllowAutoFieldUpdates() || Features.Instance().AllowEmail() || Features.Instance().AllowCardDesign() || Features.Instance().AllowAccessControlIntegration());
                case Enums.CardSourcePropertiesCategories.SignOut:
                    // Sign-out uses the same base feature but offers a smaller set of options:
                    // alerts, auto field updates or email.
                    return Features.Instance().AllowSignInOut() && (Features.Instance().AllowAlerts() || Features.Instance().AllowAutoFieldUpdates() || Features.Instance().AllowEmail());
                case Enums.CardSourcePropertiesCategories.Registration:
                    return Features.Instance().AllowRegistration();
                case Enums.CardSourcePropertiesCategories.CheckIn:
                    // Check in needs the configuration feature, at least one check in/out style
                    // feature, and at least one feature that gives the screen something to set.
                    // Card design counts only when the product is not AssetTrack.
                    return Features.Instance().AllowCheckInOutConfiguration() && (Features.Instance().AllowCheckInOut() || Features.Instance().AllowInventoryReceiveIssue() || Features.Instance().AllowLibraryCheckOutReturn()) && (Features.Instance().AllowManualUpdateFields() || Features.Instance().AllowActionRules() || Features.Instance().AllowAutoFieldUpdates() || Features.Instance().AllowNda() || Features.Instance().AllowCaptureSignature() || Features.Instance().AllowAlerts() || Features.Instance().AllowEmail() || (Features.Instance().AllowCardDesign() && Features.Instance().Product != Product.AssetTrack) || Features.Instance().AllowAccessControlIntegration());
                case Enums.CardSourcePropertiesCategories.CheckOut:
                    // Check-out is hidden whenever library check out/return is allowed. The
                    // library check-out page below requires that feature, so for a given feature
                    // set at most one of the two check-out pages is shown.
                    return Features.Instance().AllowCheckInOutConfiguration() && !Features.Instance().AllowLibraryCheckOutReturn() && (Features.Instance().AllowCheckInOut() || Features.Instance().AllowInventoryReceiveIssue()) && (Features.Instance().AllowManualUpdateFields() || Features.Instance().AllowActionRules() || Features.Instance().AllowAutoFieldUpdates() || Features.Instance().AllowAlerts() || Features.Instance().AllowEmail());
                case Enums.CardSourcePropertiesCategories.LibraryCheckOut:
                    return Features.Instance().AllowCheckInOutConfiguration() && Features.Instance().AllowLibraryCheckOutReturn() && (Features.Instance().AllowManualUpdateFields() ||Features.Instance().AllowAutoFieldUpdates() || Features.Instance().AllowEmail());
                case Enums.CardSourcePropertiesCategories.Audit:
                    // Audit depends only on the product value, not on any Allow switch.
                    return Features.Instance().Product == Product.AssetTrack;
                case Enums.CardSourcePropertiesCategories.Depreciation:
                    return Features.Instance().AllowDepreciation();
                case Enums.CardSourcePropertiesCategories.InventoryScan:
                    return Features.Instance().Product == Product.InventoryTrack;
                // Any other value, including All, counts as visible.
                default:
                    return true;
            }

        }

    /// <summary>
    /// A group is visible when it is always shown or when at least one of its member categories is
    /// visible. Design and Tasks test the categories directly, not the text blocks' current
    /// Visibility.
    /// </summary>
    private bool IsGroupVisible(Enums.CardSourcePropertiesCategoryGroups group)
    {
      switch (group)
      {
        case Enums.CardSourcePropertiesCategoryGroups.General:
          return true;
        case Enums.CardSourcePropertiesCategoryGroups.Database:
          return true;
        case Enums.CardSourcePropertiesCategoryGroups.Design:
          
          // CardPrinting also requires AllowCardDesign, so in practice this is true exactly when
          // CardDesign is visible.
          return IsCategoryVisible(Enums.CardSourcePropertiesCategories.CardDesign) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.CardPrinting);
        case Enums.CardSourcePropertiesCategoryGroups.Tasks:
          // Tasks is shown when any of its ten categories is visible. The list matches the
          // categories that ExpandGroupForSelectedCategory sends to ExpanderTasks.
          return IsCategoryVisible(Enums.CardSourcePropertiesCategories.PreRegistration) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.SignIn) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.SignOut) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.Registration) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.CheckIn) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.CheckOut) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.LibraryCheckOut) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.Audit) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.Depreciation) ||
                 IsCategoryVisible(Enums.CardSourcePropertiesCategories.InventoryScan);
        default:
          return true;
      }
    }
    #endregion

    #region Refresh UI Methods
    /// <summary>
    /// Repaints every block against the current _selectedCategory and error list, so the old
    /// selection loses its highlight when a new one is chosen.
    /// </summary>
    private void RefreshTextBlocks()
    {
      RefreshTextBlock(TextBlockGroupId);
      RefreshTextBlock(TextBlockDatabase);
      RefreshTextBlock(TextBlockSearchSettings);
            RefreshTextBlock(TextBlockLogFields);
            RefreshTextBlock(TextBlockDesign);
      RefreshTextBlock(TextBlockPrinting);
      RefreshTextBlock(TextBlockPreRegistration);
      RefreshTextBlock(TextBlockSignIn);
      RefreshTextBlock(TextBlockSignOut);
      RefreshTextBlock(TextBlockRegistration);
      RefreshTextBlock(TextBlockCheckIn);
      RefreshTextBlock(TextBlockCheckOut);
      RefreshTextBlock(TextBlockLibraryCheckOut);
      RefreshTextBlock(TextBlockAudit);
      RefreshTextBlock(TextBlockDepreciation);
      RefreshTextBlock(TextBlockInventoryScan);
    }

    /// <summary>
    /// Background, foreground and bold are all derived from the block's Tag. A selected block with
    /// an error shows red text on the blue background.
    /// </summary>
    private void RefreshTextBlock(TextBlock textBlock)
    {
      textBlock.Background = GetBackgroundColor((Enums.CardSourcePropertiesCategories)textBlock.Tag);
      textBlock.Foreground = GetForeGroundColor((Enums.CardSourcePropertiesCategories)textBlock.Tag);
      textBlock.FontWeight = GetFontWeight((Enums.CardSourcePropertiesCategories)textBlock.Tag);
    }

    /// <summary>
    /// The order of these steps matters. The flag is raised before any expansion so the Expanded
    /// handlers skip their default selection. The selection is stored and painted before listeners
    /// are told. The group is expanded before Focus so the block is on screen when it gets keyboard
    /// focus. The flag is lowered again at the end.
    /// </summary>
    private void SetTextBlockFocus(TextBlock textBlock)
    {
      _stopCategorySelectOnExpand = true;
      _selectedCategory = (Enums.CardSourcePropertiesCategories) textBlock.Tag;
      RefreshTextBlocks();
      // Fires on every selection, even when the same category is chosen again.
      OnCategoryChanged(_selectedCategory);
      ExpandGroupForSelectedCategory();
      textBlock.Focus();
      _stopCategorySelectOnExpand = false;
    }

    /// <summary>
    /// Opens the expander that owns the selected category. Because each Expanded handler collapses
    /// the other three groups, this keeps only one group open. Values without a case, such as All,
    /// expand nothing.
    /// </summary>
    private void ExpandGroupForSelectedCategory()
    {
      switch (_selectedCategory)
      {
        case Enums.CardSourcePropertiesCategories.GroupIdentification:
          ExpanderGeneral.IsExpanded = true;
          break;
        case Enums.CardSourcePropertiesCategories.Database:
        case Enums.CardSourcePropertiesCategories.SearchSettings:
        case Enums.CardSourcePropertiesCategories.LogFields:
          ExpanderDatabase.IsExpanded = true;
          break;
        case Enums.CardSourcePropertiesCategories.CardDesign:
        case Enums.CardSourcePropertiesCategories.CardPrinting:
          ExpanderDesign.IsExpanded = true;
          break;
        case Enums.CardSourcePropertiesCategories.PreRegistration:
        case Enums.CardSourcePropertiesCategories.SignIn:
        case Enums.CardSourcePropertiesCategories.SignOut:
        case Enums.CardSourcePropertiesCategories.Registration:
        case Enums.CardSourcePropertiesCategories.CheckIn:
        case Enums.CardSourcePropertiesCategories.CheckOut:
        case Enums.CardSourcePropertiesCategories.LibraryCheckOut:
        case Enums.CardSourcePropertiesCategories.Audit:
                case Enums.CardSourcePropertiesCategories.Depreciation:
                case Enums.CardSourcePropertiesCategories.InventoryScan:
                    ExpanderTasks.IsExpanded = true;
          break;
      }
    }
    #endregion

    #region UI Color Methods

    /// <summary>
    /// The selected category gets a blue background parsed from a hex string, with a new brush
    /// created on each call. All other blocks are transparent, so the panel's own background shows
    /// through.
    /// </summary>
    Brush GetBackgroundColor(Enums.CardSourcePropertiesCategories category)
    {
      if (_selectedCategory == category)
      {
        return new BrushConverter().ConvertFromString("#1E90FF") as Brush; // Blue
      }
      return Brushes.Transparent;
    }

    /// <summary>
    /// The category is marked as selected when it equals _selectedCategory and as in error when the
    /// error list contains it.
    /// </summary>
    private Brush GetForeGroundColor(Enums.CardSourcePropertiesCategories category)
    {
      return GetForeGroundColor(_selectedCategory == category,
                 _categoriesWithErrors != null && _categoriesWithErrors.Contains(category));
    }

    /// <summary>
    /// Groups are never selected, so their headers are only red or black.
    /// </summary>
    private Brush GetForeGroundColor(Enums.CardSourcePropertiesCategoryGroups group)
    {
      return GetForeGroundColor(false, _groupsWithErrors != null && _groupsWithErrors.Contains(group));
    }

    /// <summary>
    /// An error takes priority over selection. For example, selected=true with errorPresent=true
    /// returns red, selected=true alone returns white, and neither returns black.
    /// </summary>
    private Brush GetForeGroundColor(bool selected, bool errorPresent)
    {
      if (errorPresent)
      {
        return Brushes.Red;
      }
      if (!selected)
      {
        return Brushes.Black;
      }
      return Brushes.White;
    }

    /// <summary>
    /// Categories that have errors are drawn bold so they stand out even on the blue selected
    /// background, where red is harder to read.
    /// </summary>
    private FontWeight GetFontWeight(Enums.CardSourcePropertiesCategories category)
    {
      if (_groupsWithErrors == null)
      {
        return FontWeights.Normal;
      }
      return _categoriesWithErrors.Contains(category) ? FontWeights.Bold : FontWeights.Normal;
    }

    #endregion

    #region Event Handlers
    /// <summary>
    /// Clicking any category text block goes through the same selection path as SetFocusOnCategory,
    /// minus its visibility check. Collapsed blocks cannot be clicked in any case.
    /// </summary>
    private void TextBlockMouseUp(object sender, MouseButtonEventArgs e)
    {
      var textBlock = (TextBlock)sender;
      if (textBlock == null)
      {
        return;
      }
      SetTextBlockFocus(textBlock);
    }

    /// <summary>
    /// Collapses the other groups so only one stays open. If the expansion came from a category
    /// selection, it stops there. Otherwise it selects the first visible task category, in this
    /// order: pre-registration, sign-in, sign-out, registration, check-in, check-out, library
    /// check-out, audit, depreciation, inventory scan. If none is visible, nothing is selected.
    /// </summary>
    private void ExpanderTasksExpanded(object sender, RoutedEventArgs e)
    {
      ExpanderDesign.IsExpanded = false;
      ExpanderDatabase.IsExpanded = false;
      ExpanderGeneral.IsExpanded = false;
      if (_stopCategorySelectOnExpand)
      {
        return;
      }
      
      if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.PreRegistration))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.PreRegistration);
      }
      else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.SignIn))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.SignIn);
      }
      else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.SignOut))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.SignOut);
      }
      else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.Registration))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.Registration);
      }
      else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.CheckIn))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.CheckIn);
      }
      else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.CheckOut))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.CheckOut);
      }
      else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.LibraryCheckOut))
      {
        SetFocusOnCategory(Enums.CardSourcePropertiesCategories.LibraryCheckOut);
      }
                else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.Audit))
                {
                    SetFocusOnCategory(Enums.CardSourcePropertiesCategories.Audit);
                }
                else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.Depreciation))
                {
                    SetFocusOnCategory(Enums.CardSourcePropertiesCategories.Depreciation);
                }
                else if (IsCategoryVisible(Enums.CardSourcePropertiesCategories.InventoryScan))
                {
                    SetFocusOnCategory(Enums.CardSourcePropertiesCategories.InventoryScan);
                }
    }

    /// <summary>
    /// Selecting CardDesign here works whenever the Design group can be shown, because both of its
    /// categories require the card design feature.
    /// </summary>
    private void ExpanderDesignExpanded(object sender, RoutedEventArgs e)
    {
      ExpanderTasks.IsExpanded = false;
      ExpanderGeneral.IsExpanded = false;
      ExpanderDatabase.IsExpanded = false;
      if (_stopCategorySelectOnExpand)
      {
        return;
      }
      
      SetFocusOnCategory(Enums.CardSourcePropertiesCategories.CardDesign);
    }

    /// <summary>
    /// Database group opens on its Database category, which is always visible.
    /// </summary>
    private void ExpanderDatabaseExpanded(object sender, RoutedEventArgs e)
    {
      ExpanderTasks.IsExpanded = false;
      ExpanderDesign.IsExpanded = false;
      ExpanderGeneral.IsExpanded = false;
      if (_stopCategorySelectOnExpand)
      {
        return;
      }
      
      SetFocusOnCategory(Enums.CardSourcePropertiesCategories.Database);
    }

    /// <summary>
    /// General group opens on the group identification category, which is always visible.
    /// </summary>
    private void ExpanderGeneralExpanded(object sender, RoutedEventArgs e)
    {
      ExpanderDesign.IsExpanded = false;
      ExpanderTasks.IsExpanded = false;
      ExpanderDatabase.IsExpanded = false;
      if (_stopCategorySelectOnExpand)
      {
        return;
      }
      

      SetFocusOnCategory(Enums.CardSourcePropertiesCategories.GroupIdentification);
    }
    #endregion

    #region IVB6CompatWpfControl Implementation

    /// <summary>
    /// returns true if the the tab order on the screen would place the control first
    /// </summary>
    public bool DoesFirstControlHaveFocus()
    {
      // General is always visible and is the first group in tab order, so focus anywhere inside it
      // counts as being at the first control.
      return ExpanderGeneral.IsKeyboardFocusWithin;
    }

    /// <summary>
    /// returns true if the the tab order on the screen would place the control last
    /// </summary>
    public bool DoesLastControlHaveFocus()
    {
      // The last visible group in the order General, Database, Design, Tasks is taken as the end
      // of tab order. Database is the fallback because it is always shown.
      if (IsGroupVisible(Enums.CardSourcePropertiesCategoryGroups.Tasks))
      {
        return ExpanderTasks.IsKeyboardFocusWithin;
      }
      if (IsGroupVisible(Enums.CardSourcePropertiesCategoryGroups.Design))
      {
        return ExpanderDesign.IsKeyboardFocusWithin;
      }
      return ExpanderDatabase.IsKeyboardFocusWithin;
    } 
    #endregion
  }
}
