using System.Collections.Generic;
using System.Linq;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Controls.DrawingCanvas.Helpers
{
    /// <summary>
    /// Keeps a panel's selected elements in the order they were selected and sets their
    /// IsSelected flag.
    /// </summary>
    public class SelectionService
    {
        private readonly IPanel _panel;

        public SelectionService(IPanel panel)
        {
            _panel = panel;
            CurrentSelection = new List<ISelectableAndVisible>();
        }

        public IList<ISelectableAndVisible> CurrentSelection { get; private set; }

        /// <summary>
        /// The element becomes the only selected one.
        /// </summary>
        public void SelectItem(ISelectableAndVisible item)
        {
            ClearSelection();
            AddToSelection(item);
        }

        public void AddToSelection(ISelectableAndVisible item)
        {
            item.IsSelected = true;
            if (!CurrentSelection.Contains(item))
            {
                CurrentSelection.Add(item);
            }
        }

        public void RemoveFromSelection(ISelectableAndVisible item)
        {
            item.IsSelected = false;
            CurrentSelection.Remove(item);
        }

        public void ClearSelection()
        {
            foreach (ISelectableAndVisible item in CurrentSelection.ToList())
            {
                item.IsSelected = false;
            }

            CurrentSelection.Clear();
        }

        /// <summary>
        /// Selects every element of the panel in stacking order; group members are reached through
        /// their group.
        /// </summary>
        public void SelectAll()
        {
            ClearSelection();
            foreach (ISelectableAndVisible item in _panel.GraphicsList.OfType<ISelectableAndVisible>()
                .Where(item => !((IGroupable)item).IsGroup))
            {
                AddToSelection(item);
            }
        }

        /// <summary>
        /// Selects the field whose caption the editor's field list shows.
        /// </summary>
        public void SelectOnComboxChanged(string columnName)
        {
            ISelectableAndVisible item = _panel.GraphicsList.OfType<ISelectableAndVisible>()
                .FirstOrDefault(element => element.ColumnData != null && element.ColumnData.ColumnName == columnName);
            if (item != null)
            {
                SelectItem(item);
            }
        }

        /// <summary>
        /// Redraws the selected elements after their ColumnData changed.
        /// </summary>
        public void ChangeSelectedState()
        {
            foreach (ISelectableAndVisible item in CurrentSelection.ToList())
            {
                item.ChangeState();
            }
        }
    }
}
