using System.Collections.Generic;
using System.Linq;
using SyneRa;
using Dalladex.Email.Ui.Views;
using Dalladex.UiLocalization;

namespace Dalladex.Email.Ui;

public static class Localization
{
    #region Constants

    // These are captions that are known about only at runtime.

    internal const string SendButtonText = "Send";

    #endregion

    #region Public Methods

    /// <summary>
    /// Lists the captions set from code rather than from the designer, such as the Send button
    /// text.
    /// </summary>
    public static IEnumerable<string> GetProjectCaptions()
    {
        return new[]
        {
            SendButtonText,
        }.ToList();
    }

    /// <summary>
    /// Loads all of the Views in this project so that they call the UiLocalizationUtilities
    /// to perform the localization of all of the captions at runtime.
    /// </summary>
    public static void LoadObjects()
    {
        // ReportEmailView's constructor runs LocalizeForm; the instances are not kept.
        var reportEmailView = new ReportEmailView();
        var vbSmtpMailView = new SmtpMailView();
    }

    #endregion
}
