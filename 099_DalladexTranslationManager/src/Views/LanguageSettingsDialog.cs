/*
 * Edits the font and text direction of one language's LanguageSettings record. The settings
 * constructor loads the record into the controls, and ReadValuesFromUi builds a new record from
 * them, carrying the original Id and Language through unchanged. The text direction combo holds
 * items keyed 0 and 1, which map to the RightToLeft flag. The edit button opens the translations
 * dialog for the stored language.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SyneRa;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Extensions;
using Dalladex.Desktop.Common.Views;
using Dalladex.Desktop.Common.Views.Templates;
using Dalladex.Translation.Models;
using static Dalladex.Translation.TranslationController;
using Dalladex.UiLocalization;

namespace Dalladex.TranslationManager.Views
{
    /// <summary>
    /// Text direction and font settings dialog
    /// </summary>
    public partial class LanguageSettingsDialog : DialogView
    {
        #region Fields

        /// <summary>
        /// Null when the parameterless constructor is used; passed unchanged into the record that
        /// ReadValuesFromUi returns.
        /// </summary>
        private int? _settingsId;

        private ProductLanguages _language;

        #endregion

        #region  Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public LanguageSettingsDialog()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);
            this.Icon = DalladexResources.GetIcon(DalladexResources.Icons.Dalladex64);

            FillRightToLeftCombo();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LanguageSettingsDialog(LanguageSettings settings)
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);

            _settingsId = settings.Id;
            _language = settings.Language;

            // The combo must be filled before the selection below, because selecting by key can
            // only find items that already exist.
            FillRightToLeftCombo();

            fontComboCtl1.FontName = settings.FontName;

            // Convert.ToInt16 turns true into 1 and false into 0, matching the keys added by
            // FillRightToLeftCombo.
            comboRightToLeft.SelectItemByKey(Convert.ToInt16(settings.RightToLeft), true);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Gets settings from UI
        /// </summary>
        public LanguageSettings ReadValuesFromUi()
        {
            var result = new LanguageSettings
            {
                Id = _settingsId,
                FontName = fontComboCtl1.FontName,
                Language = _language,
            };

            var item = (DalladexKeyValuePair<int, string>)comboRightToLeft.SelectedItem;
            // Key 1 becomes true (right to left) and key 0 becomes false.
            result.RightToLeft = Convert.ToBoolean(item.Key);

            return result;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Adds two items in a fixed order: "Left To Right" with key 0, then "Right To Left" with
        /// key 1, each with translated text.
        /// </summary>
        private void FillRightToLeftCombo()
        {
            comboRightToLeft.Items.Add(new DalladexKeyValuePair<int, string>(Convert.ToInt16(false), UiLocalizationUtilities.Translate("Left To Right")));
            comboRightToLeft.Items.Add(new DalladexKeyValuePair<int, string>(Convert.ToInt16(true), UiLocalizationUtilities.Translate("Right To Left")));
        }

        #endregion

        #region Event handlers

        private void ButtonEditTranslationsClick(object sender, EventArgs e)
        {
            // Uses the language captured in the constructor.
            TranslationManagerUtilities.ShowTranslationsDialog(_language);
        }

        private void HelperButtonClick(object sender, EventArgs e)
        {
            DalladexHelp.OpenHelp(HelpContextId.TranslationManager);
        }

        #endregion



    }
}
