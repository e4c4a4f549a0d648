namespace Dalladex.TaskWizards.Scan.Controllers
{
    /// <summary>
    /// The logPerson.ActionID values that closing an audit session logs for its items. They follow
    /// the actions of the reports' ActionType (084), which end at 35.
    /// </summary>
    public enum ActionList
    {
        PgKeyItemFound = 36,
        PgKeyItemNotFound = 37
    }
}
