/*
 * Day choices for a rule, whose numeric values double as option combo indexes.
 */
namespace Dalladex.ActionRules.ActionHours
{
    public enum TelnerenDaySelectorOption
    {
        DsoEveryday = 0,
        DsoWeekdays = 1,
        DsoWeekends = 2,
        DsoCustom = 3
    }
}
