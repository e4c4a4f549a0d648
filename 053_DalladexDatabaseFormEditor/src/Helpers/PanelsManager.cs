using System.Collections.ObjectModel;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.ViewModels.Base;

namespace Dalladex.Database.FormEditor.Helpers
{
    /// <summary>
    /// Owns the ordered panel layers and the one selected panel. Raising moves a panel toward index
    /// 0.
    /// </summary>
    public class PanelsManager : ViewModelBase
    {
        #region Static Fields

        private static PanelsManager _instance;
        private static IPanel _selectedPanel;

        #endregion

        /// <summary>
        /// Singleton Instance
        /// </summary>
        public static PanelsManager Instance
        {
            get { return _instance ?? (_instance = new PanelsManager()); }
        }

        /// <summary>
        /// List of Panels
        /// </summary>
        public ObservableCollection<IPanel> Panels { get; private set; }

        /// <summary>
        /// Get Selected Panel
        /// </summary>
        public IPanel SelectedPanel
        {
            get { return _selectedPanel; }
            set
            {
                // Reassigning the same panel returns here, so its items stay selected.
                if (ReferenceEquals(_selectedPanel, value)) return;

                // Remove all Foreground Selections for el currently selected Panel
                if (_selectedPanel != null)
                {
                    // Every item in GraphicsList must implement ISelectableAndVisible, or this
                    // cast throws.
                    foreach (var item in _selectedPanel.GraphicsList)
                    {
                        ((ISelectableAndVisible)item).IsSelected = false;
                    }
                }

                _selectedPanel = value;

                OnPropertyChanged(() => SelectedPanel);
            }
        }

        /// <summary>
        /// Private Constructor
        /// </summary>
        private PanelsManager()
        {
            Panels = new ObservableCollection<IPanel>();
            // The manager always starts with one panel, "Top Panel", already selected.
            AddTopPanel();            
        }

        /// <summary>
        /// Add Top Panel, executed only once
        /// </summary>
        private void AddTopPanel()
        {
            var panel = PanelsFactory.Instance.CreatePanel("Top Panel");
            Panels.Add(panel);
            SelectedPanel = panel;
        }

        public void AddNewPanel(string name = "New Panel")
        {
            var panel = PanelsFactory.Instance.CreatePanel(name);
            // Appended at the end and selected. Duplicate names are allowed.
            Panels.Add(panel);
            SelectedPanel = panel;
        }

        public void RemovePanel()
        {
            var panel = SelectedPanel;
            // Needs a selected panel. With none selected, Panels[index] throws. The only panel is
            // never removed.
            if (Panels.Count < 2) return;
            int index = Panels.IndexOf(panel);

            // Selects the panel before the removed one. Removing C from A, B, C selects B, and
            // removing index 0 selects whichever panel moves into index 0.
            if (index > 0)
            {
                index--;
            }

            Panels.Remove(SelectedPanel);
            // The removed panel is still the selection at this point, so its items are deselected
            // as it leaves.
            SelectedPanel = Panels[index];
        }

        public void RaisePanel()
        {
            var currentLayout = SelectedPanel;
            int index = Panels.IndexOf(currentLayout);
            // The panel at index 0 is already first and stays where it is.
            if (index <= 0) return;
            Panels.Remove(currentLayout);
            Panels.Insert(index - 1, currentLayout);
            // Same reference, so the setter returns early and raises no notification.
            SelectedPanel = currentLayout;
        }

        public void LowerPanel()
        {
            var currentLayout = SelectedPanel;
            int index = Panels.IndexOf(currentLayout);
            // The last panel is already at the bottom and stays where it is.
            if (index >= Panels.Count - 1) return;
            Panels.Remove(currentLayout);
            Panels.Insert(index + 1, currentLayout);
            SelectedPanel = currentLayout;
        }
    }
}
