namespace SyneRa
{
    public enum Product
    {
        /// <summary>
        /// Values follow declaration order from IdFlow = 0. Inserting a member shifts every later
        /// number.
        /// </summary>
        Unknown = -1,
        IdFlow = 0,
        LabelFlow,
        LobbyTrack,
        OnlineRegistration,
        AssetTrack,
        DalladexBadger,
        SchoolTrack,
        Eventleaf,
        TimeTrack,
        MemberTrack,
        ScanStation,
        ReportStation,
        PrintStation,
        ScanStationMobile,
        LobbyTrackMobile,
        AssetTrackMobile,
        SchoolTrackMobile,
        EventleafMobile,
        TimeTrackMobile,
        MemberTrackMobile,
        MobileSync,
        InventoryTrack,
        InventoryTrackMobile,
        AttendanceTrack,
        /// <summary>
        /// Count equals the number of real products (24), so it only stays right if it remains
        /// last.
        /// </summary>
        Count,
    }
}
