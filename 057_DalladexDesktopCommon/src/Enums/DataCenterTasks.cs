namespace Dalladex.Desktop.Common.Enums
{
    /// <summary>
    /// The one task a light-client workstation runs, as stored under "LightClientTask" in the local
    /// data file (LocalApplicationDataManager.GetLightClientTask). Values follow declaration order
    /// from 0; -1 (no stored task) matches no member.
    /// </summary>
    public enum DataCenterTasks
    {
        Reports,
        Registration,
        Depreciation,
        PreRegistration,
        PrintCenter,
        CheckIn,
        CheckOut,
        ReEntryCheckInOut,
        SignIn,
        SignOut,
        AssetCheckOut,
        AssetReturn,
        AssetAudit,
        InventoryAdjust,
        InventoryReceive,
        InventoryIssue
    }
}
