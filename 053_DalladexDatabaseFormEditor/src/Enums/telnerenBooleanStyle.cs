namespace Dalladex.Database.FormEditor.Enums
{
    /// <summary>
    /// Style for text box
    /// </summary>
    public enum TelnerenBooleanStyle
    {
        //
        // Summary:
        //     Style TRUE FALSE would be shown on view
        BOOLEAN_STYLE_TRUE_FALSE,
        //
        // Summary:
        //     Style YES NO would be shown on view
        BOOLEAN_STYLE_YES_NO,
    }
}
