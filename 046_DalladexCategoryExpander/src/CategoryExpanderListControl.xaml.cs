/*
 * Stacks one CategoryExpanderGroupControl per CategoryGroup and coordinates them through their
 * events. It remembers which group holds the selected category and keeps only one group open at a
 * time. A different group may open only after IsInputValidForCurrentCategoryEvent accepts the
 * current input. Category changes from any group are forwarded with their group value, and the
 * public focus and error methods find a group by the header value stored in its Tag.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Dalladex.CategoryExpander
{
    /// <summary>
    /// Interaction logic for CategoryExpanderListControl.xaml
    /// </summary>
    public partial class CategoryExpanderListControl : UserControl
    {
        /// <summary>
        /// The group of the selected category, set by SetFocusOnCategory and by every category
        /// change; it starts at 0, which matches a group whose header value is 0.
        /// </summary>
        private int _selectedGoup;
        
        public delegate void OnCategoryChangedEventHandler(int group, int category);
        public event OnCategoryChangedEventHandler OnCategoryChangedEvent;
        /// <summary>
        /// Records the group on every category change, so later header clicks can tell the current
        /// group from the others, then forwards the event.
        /// </summary>
        private void OnCategoryChanged(int group, int category)
        {
            _selectedGoup = group;
            if (OnCategoryChangedEvent == null)
            {
                return;
            }

            OnCategoryChangedEvent(group, category);
        }

        public delegate void IsInputValidForCurrentCategoryEventHandler(out bool isValid);
        public event IsInputValidForCurrentCategoryEventHandler IsInputValidForCurrentCategoryEvent;
        /// <summary>
        /// With no subscriber, the input counts as valid.
        /// </summary>
        private void OnIsInputValidForCurrentCategory(out bool isValid)
        {
            isValid = true;
            if (IsInputValidForCurrentCategoryEvent == null)
            {
                return;
            }

            IsInputValidForCurrentCategoryEvent(out isValid);
        }

        /// <summary>
        /// Toggling the group that holds the selection is always allowed; any other group may open
        /// only if the current input is valid. Example: with the selection in group 2, clicking
        /// group 5 asks IsInputValidForCurrentCategoryEvent, while clicking group 2 does not.
        /// </summary>
        private void OnIsGroupExpansionAllowed(int group, out bool expansionAllowed)
        {
            expansionAllowed = true;

            if (group == _selectedGoup)
            {
                return;
            }

            OnIsInputValidForCurrentCategory(out expansionAllowed);
        }

        /// <summary>
        /// Keeps a single group open: each child whose Tag equals the expanded group is expanded
        /// and every other one collapsed. All children are cast to CategoryExpanderGroupControl.
        /// </summary>
        private void OnGroupExpanded(int group)
        {
            foreach (CategoryExpanderGroupControl exp in ExpanderListGrid.Children)
            {
                exp.IsExpanded = ((int) exp.Tag == group);
            }
        }


        public CategoryExpanderListControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds one Auto row and one group control per group, in enumeration order, tagged with
        /// HeaderEnumValue. Groups are later found by that tag, so with duplicate header values
        /// lookups reach only the first.
        /// </summary>
        public void InitializeControl(IEnumerable<CategoryGroup> groups)
        {
            int groupCount = 0;
            foreach (CategoryGroup group in groups)
            {
                if (groupCount >= 0 || ExpanderListGrid.RowDefinitions.Count < groupCount + 1)
                {
                    var rd = new RowDefinition {Height = new GridLength(0, GridUnitType.Auto)};
                    ExpanderListGrid.RowDefinitions.Add(rd);
                }

                var exp = new CategoryExpanderGroupControl {Height = double.NaN, Width = double.NaN, VerticalAlignment = VerticalAlignment.Top, HorizontalAlignment = HorizontalAlignment.Stretch, Tag = group.HeaderEnumValue};
                exp.InitializeControl(group);

                // Removing before adding leaves each handler attached once.
                exp.OnIsGroupExpansionAllowedEvent -= OnIsGroupExpansionAllowed;
                exp.OnCategoryChangedEvent -= OnCategoryChanged;
                exp.GroupExpandedEvent -= OnGroupExpanded;
                exp.IsInputValidForCurrentCategoryEvent -= OnIsInputValidForCurrentCategory;

                exp.OnIsGroupExpansionAllowedEvent += OnIsGroupExpansionAllowed;
                exp.OnCategoryChangedEvent += OnCategoryChanged;
                exp.GroupExpandedEvent += OnGroupExpanded;
                exp.IsInputValidForCurrentCategoryEvent += OnIsInputValidForCurrentCategory;

                Grid.SetColumn(exp, 0);
                Grid.SetRow(exp, groupCount);
                ExpanderListGrid.Children.Add(exp);

                groupCount++;
            }

            BorderThickness = new Thickness(0);
        }

        /// <summary>
        /// Unknown groups are ignored. The group is recorded before the child selects, and the
        /// child's category change sets it again.
        /// </summary>
        public void SetFocusOnCategory(int group, int category)
        {
            CategoryExpanderGroupControl expander = GetExpanderForGroup(group);
            if (expander == null)
            {
                return;
            }

            _selectedGoup = group;
            expander.SetFocusOnCategory(category);
        }

        /// <summary>
        /// Only marks the error; RefreshErrorStates must run to show it.
        /// </summary>
        public void AddCategoryError(int group, int category)
        {
            CategoryExpanderGroupControl expander = GetExpanderForGroup(group);
            if (expander == null)
            {
                return;
            }

            expander.AddCategoryError(category);
        }

        public void RemoveCateogoryError(int group, int category)
        {
            CategoryExpanderGroupControl expander = GetExpanderForGroup(group);
            if (expander == null)
            {
                return;
            }
            expander.RemoveCategoryError(category);
        }

        public void ClearErrors()
        {
            foreach (object child in ExpanderListGrid.Children)
            {
                ((CategoryExpanderGroupControl) child).ClearErrors();
            }
        }

        public void RefreshErrorStates()
        {
            foreach (object child in ExpanderListGrid.Children)
            {
                ((CategoryExpanderGroupControl)child).RefreshErrorStates();
            }
        }

        /// <summary>
        /// Linear search by Tag; returns the first match, or null if none matches.
        /// </summary>
        private CategoryExpanderGroupControl GetExpanderForGroup(int group)
        {
            foreach (CategoryExpanderGroupControl exp in ExpanderListGrid.Children)
            {
                if ((int) exp.Tag == group)
                {
                    return exp;
                }
            }

            return null;
        }
    }
}
