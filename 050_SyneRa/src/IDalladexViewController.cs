namespace SyneRa {
  /// <summary>
  /// Defines an View Controller that is used to initialize and read a UI in the SyneRa.Interface.Views libarary.
  /// </summary>
  public interface IDalladexViewController<T>
  {
    /// <summary>
    /// Initializes the UI with the default settings, and the settings that were stored in the viewmodel param.
    /// </summary>
    /// <param name="viewModel">The viewmodel that is used to initialize the UI.</param>
    void InitializeUi(T viewModel);

    /// <summary>
    /// Converts the Infuser UI to the correct english (US) words that are used in the UI.
    /// </summary>
    void LocalizeView();

    /// <summary>
    /// Enables all of the UI controlls in the UI that are used to enter / read information into the DataContext.
    /// </summary>
    /// <param name="enable">if set to <c>true</c> [enable].</param>
    void EnableUiControls(bool enable);

    /// <summary>
    /// Determines whether all of the UI controlss have entered in valid information.
    /// </summary>
    bool IsInputValid();

    /// <summary>
    /// Returns a view model that has all of the UI controls.
    /// </summary>
    /// <returns>The view model that has all of the UI controls.</returns>
    T ReadValuesFromUi();

    /// <summary>
    /// Sets the controlls that are active in the UI and displays the values in the viewmodel.
    /// </summary>
    /// <param name="viewModel">The model that contains the current state of the UI.</param>
    void WriteValuesToUi(T viewModel);
  }
}
