/*
 * Supplies the advanced options captions in a fixed order: description, update-on-edit,
 * delete-on-deactivate; they are public static fields, so changes show in later lists.
 */
using System.Collections.Generic;
using Dalladex.AccessConnector.Base.Views;

namespace Dalladex.AccessConnector
{
  public static class Localization
  {
    public static List<string> GetProjectCaptions()
    {      
      return new List<string> { AdvancedOptionsDescription, UpdateOnEditCaption, DeleteOnDeactivateCaption };
    }

    /// <summary>
    /// Builds an AdvancedOptionsControl and discards it; only its constructor's effects remain.
    /// </summary>
    public static void LoadObjects()
    {
      new AdvancedOptionsControl();
    }

    public static string AdvancedOptionsDescription = "Configure the additional options.";
    public static string UpdateOnEditCaption = "Update user in the <ST> system when record is edited";
    public static string DeleteOnDeactivateCaption = "Remove user from <ST> system when card is deactivated";   
  }
}
