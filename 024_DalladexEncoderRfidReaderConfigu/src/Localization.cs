namespace Dalladex.Encoder.RfidReaderConfiguration.Ui {
  using System.Collections.Generic;
  using Views;

  /// <summary>
  ///   Localization entry points for this assembly.
  /// </summary>
  public static class Localization {
    /// <summary>
    ///   Returns a list of Dalladex "String IDs" that you need to localize. Done mostly so that you can collect all the
    ///   "Strings" in one compilation as there may be references between them.
    /// </summary>
    /// <returns>
    ///   List of String Ids.
    /// </returns>
    public static IEnumerable<string> GetProjectStrings() {
      // No string IDs are registered, but callers still get an empty list rather than null.
      return new List<string>();
    }

    /// <summary>
    ///   Creates the objects of this assembly that need localizing.
    /// </summary>
    /// <remarks>
    ///   If you don't have one - simply leave this function empty. The call from Dalladex will then just be ignored.
    /// </remarks>
    public static void LoadObjects() {
      // The parameterless constructor localizes the form as it runs; the instance is never kept or
      // shown.
      new MercuryReaderConfigurationDialog();
    }
  }
}
