using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.ViewModels
{
    public partial class LayoutEditorViewModel
    {
        /// <summary>
        /// Sets the active item in collection of <see cref="ISelectableAndVisible"/>. 
        /// </summary>
        public void SetActiveItem()
        {
            // The last active item wins; if none is active, ActiveItem keeps its earlier value.
            foreach (var item in PanelsManager.SelectedPanel.CurrentSelection)
            {
                if (item.IsActive)
                {
                    ActiveItem = item;
                }
            }
        }
    }
}
