/*
 * Gives every dialog and window a numeric help topic id in HelpContextId, and defines the
 * Vb6HelpNavigator codes in a separate enum; the two enums do not refer to each other.
 * HelpContextId is a plain list of constants whose values are neither ordered nor unique, so
 * several names can stand for one topic. A block near the end adds alias names that take their
 * values from earlier members. LastUsedHelpId closes the list as a fixed number.
 */
namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// C# allows duplicate values in an enum, and many appear here. The value 0 is shared by nine
    /// names, counting Index, and 240 is shared by five. The values 4, 68, 69, 73, 163 and 313 each
    /// have two or more names. If such a number is cast back to HelpContextId and ToString is
    /// called, the result is one of the matching names, with no guarantee which. So code that needs
    /// a particular name cannot rely on a round trip through the int.
    /// </summary>
    public enum HelpContextId
    {
        FrmAboutHelpId = 0, 
        FrmActionRuleParametersHelpId = 315, 
        FrmActionRulesHelpId = 299, 
        FrmActionHoursHelpId = 300, 
        FrmActivationHelpId = 0, 
        FrmAdminAccChangePasswordHelpId = 163, 
        FrmAdminAccFunctionalGroupHelpId = 164, 
        FrmAdminAccFunctionalGroupListHelpId = 333, 
        FrmAdminAccUserHelpId = 163, 
        FrmAdminLogAttendanceHelpId = 314, 
        FrmAdminLogDefinitionHelpId = 231, 
        FrmAdminResCardSourceHelpId = 240, 
        FrmCardSourceAdvancedOptionsHelpId = 240, 
        FrmDepreciationMethodMappingHelpId = 240, 
        FrmDepreciationReportOptionalCalcFieldsHelpId = 240, 
        FrmDepreciationReportOptionalFieldsHelpId = 240, 
        FrmAdminResCardSourceListHelpId = 286, 
        FrmAdminResLocationHelpId = 241, 
        FrmAlertsHelpId = 302, 
        FrmAutoTabOrderHelpId = 275, 
        FrmAutoUpdatesHelpId = 297, 
        FrmBarcodeHelpId = 53, 
        FrmBarcode2DHelpId = 66, 
        FrmBatchCheckInOutSettingsHelpId = 318, 
        FrmCaptureImageHelpId = 70, 
        FrmCaptureVideoHelpId = 78, 
        FrmCardSourceArrivalDetailsHelpId = 283, 
        FrmDuplicateRecordSettingsHelpId = 311, 
        FrmHostLookupSettingsHelpId = 282, 
        FrmBorrowerLookupSettingsHelpId = 329, 
        FrmColorsHelpId = 61, 
        FrmCompanySetupHelpId = 202, 
        FrmCompanySourceHelpId = 206, 
        FrmContinuousFeedHelpId = 27, 
        FrmCustomTemplateManagerHelpId = 10, 
        FrmDatabaseConnectionSettingsHelpId = 337, 
        FrmDatabaseSettingsHelpId = 336, 
        FrmDateSelectorHelpId = 41, 
        FrmDbSetupHelpId = 5, 
        FrmDbSourceHelpId = 4, 
        FrmDocumentPropertiesHelpId = 28, 
        FrmDropDownListPropertiesHelpId = 258, 
        FrmDropDownListsSetupHelpId = 257, 
        FrmEllipseHelpId = 52, 
        FrmEmailNotificationHelpId = 303, 
        FrmEpl2HelpId = 33, 
        FrmExportImagesHelpId = 313, 
        FrmImageSaveOptionsHelpId = 319, 
        FrmImportExportImagesHelpId = 313, 
        FrmExportTemplatesHelpId = 14, 
        FrmFaceDetectSettingsHelpId = 316, 
        FrmFieldDefaultsHelpId = 304, 
        FrmGridPropertiesHelpId = 16, 
        FrmHistoryHelpId = 232, 
        FrmImageHelpId = 73, 
        FrmImageCaptureOptionsHelpId = 79, 
        FrmImageEditorHelpId = 77, 
        FrmImagePathSetupHelpId = 306, 
        FrmImagePreviewHelpId = 73, 
        FrmInsertSpecialCharHelpId = 68, 
        FrmIntegratedChipHelpId = 84, 
        FrmIntegriSignHelpId = 141, 
        FrmIntegriSignFpHelpId = 143, 
        FrmItemListHelpId = 0, 
        FrmJdoAddFieldsHelpId = 19, 
        FrmJdoAuthenticationHelpId = 330, 
        FrmJdoColumnValueHelpId = 320, 
        FrmJdoDefineTextFormatHelpId = 62, 
        FrmJdoFieldSetupHelpId = 32, 
        FrmJdoFilterHelpId = 260, 
        FrmJdoFindCriteriaHelpId = 35, 
        FrmJdoInsertDbFieldHelpId = 69, 
        FrmJdoOptionsHelpId = 4, 
        FrmJdoTabOrderHelpId = 276, 
        FrmJdoRecordViewCustomizationHelpId = 250, 
        FrmJdoSchemaHelpId = 36, 
        FrmJdoSchemaJoinHelpId = 37, 
        FrmJdoSelectFilterChoiceHelpId = 261, 
        FrmJdoSelectRecordsHelpId = 26, 
        FrmJdoSortHelpId = 43, 
        FrmVeldaVioHelpId = 321, 
        FrmKioskFieldsHelpId = 298, 
        FrmL10TranslationListHelpId = 291, 
        FrmLabelProductHelpId = 11, 
        FrmLayersHelpId = 80, 
        FrmLanguageSettingsHelpId = 324, 
        FrmLdapConnectionListHelpId = 335, 
        FrmLdapSetupHelpId = 279, 
        FrmLineHelpId = 50, 
        FrmWizardNewGroupHelpId = 0, 
        FrmManualUpdateFieldsEntryHelpId = 310, 
        FrmLoginHelpId = 162, 
        FrmMagStripeHelpId = 65, 
        FrmMainHelpId = 22, 
        FrmManualUpdatesHelpId = 323, 
        FrmNdaConfigHelpId = 287, 
        FrmObjectGroupHelpId = 63, 
        FrmRfidHelpId = 327, 
        FrmWatchListOnlineSettingsHelpId = 312, 
        FrmOptionsHelpId = 17, 
        FrmOuDocHelpId = 0, 
        FrmPageSettingsHelpId = 6, 
        FrmPreviewHelpId = 8, 
        FrmPrintHelpId = 9, 
        FrmPrintRuleVerifyHelpId = 308, 
        FrmPrintabilityHelpId = 83, 
        FrmPrintOptionsHelpId = 7, 
        FrmPrintProgressHelpId = 23, 
        FrmProcessProgressHelpId = 0, 
        FrmRectangleHelpId = 51, 
        FrmReplaceFilesHelpId = 0, 
        FrmReportPrintHelpId = 233, 
        FrmSaveDdiHelpId = 24, 
        FrmScannerHelpId = 42, 
        FrmSearchTemplateHelpId = 2, 
        FrmSelectCardSourcesHelpId = 331, 
        FrmSelectEditionHelpId = 25, 
        FrmSelectLanguageHelpId = 292, 
        FrmSelectLocationsHelpId = 301, 
        FrmSelectTemplateHelpId = 12, 
        FrmSerialNumberOptionsHelpId = 76, 
        FrmSignaturePadSettingsHelpId = 140, 
        FrmSoftwareUpdateHelpId = 103, 
        FrmSpacingHelpId = 64, 
        FrmSplashScreenHelpId = 0, 
        FrmStandardTemplateManagerHelpId = 278, 
        FrmStoredFilterLoadHelpId = 325, 
        FrmStoredFilterSaveAsHelpId = 326, 
        FrmSymbolsHelpId = 68, 
        FrmTextFieldHelpId = 54, 
        FrmTopazHelpId = 142, 
        FrmTopazAdvancedOptionsHelpId = 332, 
        FrmTopazFpHelpId = 144, 
        FrmVerifyPasswordHelpId = 160, 
        FrmVfDatabaseHelpId = 69, 
        FrmVfDateHelpId = 81, 
        FrmVfFillInHelpId = 134, 
        FrmVfSerialNumberHelpId = 57, 
        FrmVfTimeHelpId = 82, 
        FrmViewContentsHelpId = 40, 
        FrmWelcomeHelpId = 1, 
        FrmZpl2HelpId = 34, 
        
        // Tasks and Workstation Manager help topics
        FrmAttendanceReportHelpId = 270, 
        FrmDbImportSettingsHelpId = 271, 
        FrmJdoSelectMatchingRecordsHelpId = 272, 
        FrmWatchListSettingsHelpId = 273, 
        FrmWorkstationHelpId = 288, 
        FrmWorkstationDevicesHelpId = 289, 
        FrmWorkstationSynchronizationHelpId = 328, 
        FrmWorkstationTaskSettingsHelpId = 290, 
        FrmWsBackgroundScanSettingsHelpId = 322, 
        FrmWsProfileLoadHelpId = 294, 
        FrmWsProfileSaveAsHelpId = 295, 
        FrmWsProfileSelectionHelpId = 296, 
        FrmWsTurnstileControlSettingsHelpId = 317, 
        
        // OU Docs for VeldaVio
        MercuryReaderConfigurationDialogHelpId = 334, 
        
        //  OU Docs for JDO
        WhatsNewHelpId = 100, 
        DesignExamplesHelpId = 101, 
        KeyShortcutsHelpId = 102,

        // Names that other parts' dialogs use for the topics above.
        Index = 0,
        /// <summary>
        /// Each alias below is defined by an earlier member's name rather than a literal, so
        /// changing that member's number moves the alias with it. An alias adds no new topic, and
        /// ToString on its value may print either name.
        /// </summary>
        ActionHours = FrmActionHoursHelpId,
        AddWatchListManager = FrmWatchListSettingsHelpId,
        BorrowerLookup = FrmBorrowerLookupSettingsHelpId,
        ImportLookup = FrmDbImportSettingsHelpId,
        CaptureOptionsForm = FrmImageCaptureOptionsHelpId,
        DatabaseConnectionSetting = FrmDatabaseConnectionSettingsHelpId,
        DatabaseSettings = FrmDatabaseSettingsHelpId,
        DbColumnFormatting = FrmImagePathSetupHelpId,
        Filter = FrmJdoFilterHelpId,
        FilterColumnValue = FrmJdoColumnValueHelpId,
        FilterSave = FrmStoredFilterSaveAsHelpId,
        LoadSavedFilter = FrmStoredFilterLoadHelpId,
        GenerallistMaintSetupGeneralMaintenanceOptWghtTabDropdownlistsDropdownlist = FrmDropDownListPropertiesHelpId,
        IndexingProcessImageExport = FrmImportExportImagesHelpId,
        /// <summary>
        /// Resolves to 68, a value already shared by FrmInsertSpecialCharHelpId and
        /// FrmSymbolsHelpId, giving three names for one topic.
        /// </summary>
        InsertSpecialCharacterAndHicCode39 = FrmInsertSpecialCharHelpId,
        LdapConnections = FrmLdapConnectionListHelpId,
        LoanPeriod = FrmWorkstationTaskSettingsHelpId,
        MercuryConfigurationDialog = MercuryReaderConfigurationDialogHelpId,
        ReportFieldFilters = FrmReportPrintHelpId,
        SchemaEditor = FrmJdoSchemaHelpId,
        SettingsBackgroundScanningWpfWindow = FrmWsBackgroundScanSettingsHelpId,
        SettingsBatchImportWpfWindow = FrmBatchCheckInOutSettingsHelpId,
        /// <summary>
        /// TranslationManager and translation_manager are separate members with different values.
        /// The first resolves to 324 through FrmLanguageSettingsHelpId, and the second to 291
        /// through FrmL10TranslationListHelpId.
        /// </summary>
        TranslationManager = FrmLanguageSettingsHelpId,
        translation_manager = FrmL10TranslationListHelpId,
        
        /// <summary>
        /// A literal equal to the highest id currently in the list, 337, the value of
        /// FrmDatabaseConnectionSettingsHelpId. It is not computed from the other members, so
        /// adding a topic above 337 leaves it unchanged unless it is edited as well.
        /// </summary>
        LastUsedHelpId = 337
    }

    /// <summary>
    /// Each value is written as a hex literal above int.MaxValue, which C# types as uint. The
    /// unchecked cast wraps it into a negative int: Topic, 0x80000001, becomes -2147483647, and
    /// TopicId, 0x80000007, becomes -2147483641. Without unchecked, the constant conversion would
    /// not compile.
    /// </summary>
    public enum Vb6HelpNavigator
    {
        /// <summary>
        /// Only the low bits vary, counting 1 to 7 in declaration order; the high bit is set on all
        /// seven values.
        /// </summary>
        Topic = unchecked((int)0x80000001),
        TableOfContents = unchecked((int)0x80000002),
        /// <summary>
        /// This Index is -2147483645 and is unrelated to HelpContextId.Index, which is 0; the two
        /// share only the name.
        /// </summary>
        Index = unchecked((int)0x80000003),
        Find = unchecked((int)0x80000004),
        AssociateIndex = unchecked((int)0x80000005),
        KeywordIndex = unchecked((int)0x80000006),
        TopicId = unchecked((int)0x80000007)
    }
}
