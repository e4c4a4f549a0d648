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
        // Products named by the splash screen's colours (058), after Count so that no stored number moves.
        MASSPlus,
        PrimeRIOMassPlus,
        Engine,
        MapperPlus,
        Counter,
        Delayer,
        Annotator,
        Extractor,
        TableMapper,
        Matchmaker,
        PrimeEng,
        // Products named by the licence-key edition rules (090), after Count so that no stored number moves.
        DalladexPayCheck,
        DalladexPayCheckPro,
        DalladexRemittance,
        DalladexTax,
        // Product named by the record lookup wizard (095), after Count so that no stored number moves.
        DocumentVisitor,
        // Products named by the log reports (084), after Count so that no stored number moves.
        DalladexPrint,
        DalladexPass,
        ActiveDirectoryForDalladexPass,
        VeldaVio,
        Standard,
        VSS,
        SafetyNet,
        DalladexExpress,
        AvitarDatabase,
        TimeCardTerminal,
        // Products named by the card-source categories (045), after Count so that no stored number moves.
        IdBadge,
        LE,
        PIV,
        PIVe,
        LibraryTrack,
    }
}
