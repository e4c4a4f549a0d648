/*
 * Shows one collapsible group of clickable category captions and tracks which category is selected
 * and which ones have errors. InitializeControl builds the captions from a CategoryGroup. A click,
 * or a call to SetFocusOnCategory, goes through SetTextBlockFocus, which updates the selection
 * colours, raises OnCategoryChangedEvent and opens the expander. Header clicks ask
 * OnIsGroupExpansionAllowedEvent before toggling. Each expansion raises GroupExpandedEvent and,
 * unless a selection caused it, selects the first category. Error marks are kept in a list and are
 * shown only when RefreshErrorStates runs or a selection redraws the captions.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Dalladex.CategoryExpander
{
    /// <summary>
    /// Interaction logic for CategoryExpanderGroupControl.xaml
    /// </summary>
    public partial class CategoryExpanderGroupControl : UserControl
    {
        /// <summary>
        /// Header value of the group this control shows, copied from CategoryGroup.HeaderEnumValue
        /// in InitializeControl and passed as the group argument of the events raised here.
        /// </summary>
        private int GroupEnumValue { get; set; }

        /// <summary>
        /// True only while SetTextBlockFocus runs, so that an Expanded raised by its own IsExpanded
        /// = true does not make ExpanderExpanded jump to the first category.
        /// </summary>
        private bool _stopCategorySelectOnExpand;
        /// <summary>
        /// AddCategoryError appends without checking for duplicates and RemoveCategoryError removes
        /// one occurrence, so a value added twice stays marked after a single removal.
        /// </summary>
        private readonly List<int> _categoriesWithErrors;
        /// <summary>
        /// Value of the first item, used as the default selection when the group is expanded by a
        /// header click; it stays 0 if the group has no items.
        /// </summary>
        private int _firstCategory;
        /// <summary>
        /// Currently selected category value, starting at 0; it decides which caption gets the blue
        /// background and, without an error, white text.
        /// </summary>
        private int _selectedCategory;

        public delegate void OnCategoryChangedEventHandler(int group, int category);
        public event OnCategoryChangedEventHandler OnCategoryChangedEvent;
        private void OnCategoryChanged(int category)
        {
            if (OnCategoryChangedEvent == null)
            {
                return;
            }

            OnCategoryChangedEvent(GroupEnumValue, category);
        }

        /// <summary>
        /// The out value is read as permission: true lets the header click toggle the expander,
        /// false leaves it unchanged.
        /// </summary>
        public delegate void OnIsGroupExpansionAllowedEventHandler(int group, out bool expandAborted);
        public event OnIsGroupExpansionAllowedEventHandler OnIsGroupExpansionAllowedEvent;
        /// <summary>
        /// Defaults to allowed when nobody subscribes.
        /// </summary>
        private void OnIsGroupExpansionAllowed(out bool expansionAllowed)
        {
            expansionAllowed = true;
            if (OnIsGroupExpansionAllowedEvent == null)
            {
                return;
            }

            OnIsGroupExpansionAllowedEvent(GroupEnumValue, out expansionAllowed);
        }

        public delegate void GroupExpandedEventHandler(int group);
        public event GroupExpandedEventHandler GroupExpandedEvent;

        public bool IsExpanded
        {
            get { return GroupExpander.IsExpanded; }
            set { GroupExpander.IsExpanded = value;}
        }

        private void OnGroupExpanded()
        {
            if (GroupExpandedEvent == null)
            {
                return;
            }

            GroupExpandedEvent(GroupEnumValue);
        }

        public delegate void IsInputValidForCurrentCategoryEventHandler(out bool isValid);
        public event IsInputValidForCurrentCategoryEventHandler IsInputValidForCurrentCategoryEvent;
        /// <summary>
        /// Asks the subscriber whether the data entered for the current category may be left; with
        /// no subscriber the answer is true.
        /// </summary>
        private bool IsInputValidForCurrentCategory()
        {
            if (IsInputValidForCurrentCategoryEvent == null)
            {
                return true;
            }

            bool valid;
            IsInputValidForCurrentCategoryEvent(out valid);

            return valid;
        }

        public CategoryExpanderGroupControl()
        {
            InitializeComponent();
            _categoriesWithErrors = new List<int>();
        }

        /// <summary>
        /// Builds one Auto-height grid row and one wrapping TextBlock per item, in list order, each
        /// tagged with the item's EnumValue as an int. Every other method finds and compares
        /// categories by casting that Tag back to int.
        /// </summary>
        public void InitializeControl(CategoryGroup group)
        {
           HeaderTextBlock.Text = group.Header;
           GroupExpander.Background = group.HeaderColor;
           GroupEnumValue = group.HeaderEnumValue;
            
            var groupCount = 0;
            var categoryItem = group.Items.Count > 0 ? group.Items[0] : null;
            if (categoryItem != null)
            {
                _firstCategory = categoryItem.EnumValue;
            }

            foreach (var control in group.Items)
            {
                // The condition holds for every item because groupCount starts at 0 and only
                // grows, so one row is added per item.
                if (groupCount >= 0 || ExpanderGrid.RowDefinitions.Count < groupCount + 1)
                {
                    var rd = new RowDefinition {Height = new GridLength(0, GridUnitType.Auto)};
                    ExpanderGrid.RowDefinitions.Add(rd);
                }

                var cat = new TextBlock
                {
                    Height = double.NaN, Width = double.NaN, FontSize = 13, Padding = new Thickness(5),
                    TextWrapping = TextWrapping.Wrap, Text = control.Caption, HorizontalAlignment = HorizontalAlignment.Stretch,
                    Tag = control.EnumValue
                };

                // On a freshly created TextBlock the removal does nothing; the pair leaves exactly
                // one MouseUp handler.
                cat.MouseUp -= TextBlockMouseUp;
                cat.MouseUp += TextBlockMouseUp;

                Grid.SetColumn(cat, 0);
                Grid.SetRow(cat, groupCount);
                ExpanderGrid.Children.Add(cat);

                groupCount++;
            }
        }

        /// <summary>
        /// Selects the first child whose Tag equals category, skipping the input check; an unknown
        /// value changes nothing. Every child of ExpanderGrid is cast to TextBlock.
        /// </summary>
        public void SetFocusOnCategory(int category)
        {
            foreach (var  textBlock in ExpanderGrid.Children)
            {
                if ((int) ((TextBlock)textBlock).Tag == category)
                {
                    SetTextBlockFocus((TextBlock)textBlock, false);
                    break;
                }
            }
        }

        /// <summary>
        /// Clearing, adding and removing errors only edit the list; colours change after
        /// RefreshErrorStates or the next selection redraw.
        /// </summary>
        public void ClearErrors()
        {
            _categoriesWithErrors.Clear();
        }

        /// <summary>
        /// Colours the header red when any category has an error, else black, and each caption by
        /// GetCategoryForegroundColor; background and font weight are left as they are.
        /// </summary>
        public void RefreshErrorStates()
        {
            GroupExpander.Foreground = GetGroupForegroundColor();
            foreach (var  textBlock in ExpanderGrid.Children)
            {
                ((TextBlock) textBlock).Foreground = GetCategoryForegroundColor((int)((TextBlock)textBlock).Tag);
            }
        }

        public void AddCategoryError(int category)
        {
            _categoriesWithErrors.Add(category);
        }

        public void RemoveCategoryError(int category)
        {
            _categoriesWithErrors.Remove(category);
        }

        /// <summary>
        /// Reapplies background, foreground and weight to every caption from the current selection
        /// and error list.
        /// </summary>
        private void RefreshTextBlocks()
        {
            foreach (var  textBlock in ExpanderGrid.Children)
            {
                var category = (int) ((TextBlock) textBlock).Tag;
                ((TextBlock) textBlock).Background = GetBackgroundColor(category);
                ((TextBlock) textBlock).Foreground = GetCategoryForegroundColor(category);
                ((TextBlock) textBlock).FontWeight = GetFontWeight(category);
            }
        }

        /// <summary>
        /// The input check runs only when verifyInput is true and the target differs from the
        /// current selection, so re-clicking the selected category never asks. The selection and
        /// visuals are updated and OnCategoryChangedEvent raised before expanding, and the flag is
        /// cleared last.
        /// </summary>
        private void SetTextBlockFocus(TextBlock textBlock, bool verifyInput)
        {
            if (_selectedCategory != (int)textBlock.Tag && verifyInput && !IsInputValidForCurrentCategory())
            {
                return;
            }

            _stopCategorySelectOnExpand = true;
            _selectedCategory = (int)textBlock.Tag;
            RefreshTextBlocks();
            OnCategoryChanged(_selectedCategory);
            // Expanding can raise Expanded; the flag set above makes ExpanderExpanded keep this
            // selection instead of switching to the first category.
            GroupExpander.IsExpanded = true;
            textBlock.Focus();
            _stopCategorySelectOnExpand = false;
        }

        /// <summary>
        /// Only the selected category gets the fixed blue background; the others are transparent. A
        /// new brush is parsed on each call.
        /// </summary>
        private Brush GetBackgroundColor(int category)
        {
            if (category != _selectedCategory)
            {
                return Brushes.Transparent;
            }
            return  new BrushConverter().ConvertFromString("#1E90FF") as Brush;
        }

        private Brush GetCategoryForegroundColor(int category)
        {
            return GetForegroundColor(category == _selectedCategory, _categoriesWithErrors != null && _categoriesWithErrors.Contains(category));
        }

        private Brush GetGroupForegroundColor()
        {
            return GetForegroundColor(false, _categoriesWithErrors != null && _categoriesWithErrors.Count > 0);
        }

        /// <summary>
        /// An error outranks selection: selected with an error gives red, selected without one
        /// gives white, otherwise black.
        /// </summary>
        private Brush GetForegroundColor(bool selected, bool errorPresent)
        {
            if (errorPresent)
            {
                return Brushes.Red;
            }

            return selected ? Brushes.White : Brushes.Black;
        }

        /// <summary>
        /// Bold marks the categories in the error list.
        /// </summary>
        private FontWeight GetFontWeight(int category)
        {
            if (_categoriesWithErrors == null || !_categoriesWithErrors.Contains(category))
            {
                return FontWeights.Normal;
            }
            return FontWeights.Bold;
        }

        /// <summary>
        /// Mouse clicks pass verifyInput as true, so a switch to another category can be refused by
        /// IsInputValidForCurrentCategoryEvent.
        /// </summary>
        private void TextBlockMouseUp(object sender, MouseButtonEventArgs e)
        {
            var textBlock = (TextBlock)sender;
            if (textBlock == null)
            {
                return;
            }

            SetTextBlockFocus(textBlock, true);
        }

        /// <summary>
        /// Raises GroupExpandedEvent first, so the list control can collapse the other groups, then
        /// selects the first category unless the expansion came from SetTextBlockFocus.
        /// </summary>
        private void ExpanderExpanded(object sender, RoutedEventArgs e)
        {
            OnGroupExpanded();

            if (_stopCategorySelectOnExpand)
            {
                return;
            }

            SetFocusOnCategory(_firstCategory);
        }

        /// <summary>
        /// True when keyboard focus is anywhere inside the expander, header or captions, not only
        /// in the first item.
        /// </summary>
        public bool DoesFirstControlHaveFocus()
        {
            return GroupExpander.IsKeyboardFocusWithin;
        }
        /// <summary>
        /// Checks the last caption; because it indexes Children.Count - 1, the group needs at least
        /// one item.
        /// </summary>
        public bool DoesLastControlHaveFocus()
        {
            return ExpanderGrid.Children[ExpanderGrid.Children.Count - 1].IsKeyboardFocusWithin;
        }

        /// <summary>
        /// Marking the press handled keeps the Expander from toggling by itself. Presses over the
        /// caption grid are left to the TextBlock MouseUp handler. Presses elsewhere, such as on
        /// the header, toggle IsExpanded only if OnIsGroupExpansionAllowedEvent allows it.
        /// </summary>
        private void GroupExpanderPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;

            if (ExpanderGrid.IsMouseOver)
            {
                return;
            }

            bool expansionAllowed;
            OnIsGroupExpansionAllowed(out expansionAllowed);

            if (expansionAllowed)
            {
                GroupExpander.IsExpanded = !GroupExpander.IsExpanded;
            }
        }
    }
}
