namespace Dalladex.Database.FilterUi
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Defines the COM interface for the class used to interface with this module.
    /// </summary>
    [Guid("247211EC-89B3-4649-9FA1-D2E3AD17EB4E")]
    [ComVisible(true)]
    public interface IVbFilterUiConnector
    {
        /// <summary>
        /// Displays a dialog box used to create and edit filters.
        /// </summary>
        /// <param name="filter">The filter to be edited.</param>
        /// <param name="columnList">A list of columns the user can choose from.</param>
        /// <param name="cardSourceId">The Cardsource ID.</param>
        /// <param name="userId">The user ID.</param>
        /// <param name="canUserModifyFilters">When true, the user can modify other filters.</param>
        /// <param name="showSaveAndLoad">When true, the user has the options to save and load filters.</param>
        /// <param name="showQuickOptions">When true, the user has quick filter options.</param>
        /// <param name="showFilterName">When true, the user has the options to name a filter.</param>
        /// <param name="showDescription">When true, the user has the options to describe a filter.</param>
        /// <param name="description">Allows an application to set and describe the filter nonstandard fields.</param>
        /// <returns>True if the user clicked OK, false otherwise.</returns>
        bool ShowRecordFilterDialog(ref VbRecordFilter filter, VbDalladexColumnList columnList, int cardSourceId,
                                    int userId, bool canUserModifyFilters, bool showSaveAndLoad, bool showQuickOptions,
                                    bool showFilterName, bool showDescription, string description);
    }
}
