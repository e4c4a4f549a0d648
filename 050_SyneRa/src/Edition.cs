namespace SyneRa
{
    /// <summary>
    /// The editions a product is sold in. VB6 passes the number to Vb6Features.Initialize.
    /// </summary>
    public enum Edition
    {
        Unknown = -1,
        Intro = 0,
        Standard,
        Professional,
        Premier,
        Complete,
        LightClient,
        Free,
        // Editions named by the licence-key edition rules (090), appended so that no stored number moves.
        Enterprise,
        Trial,
        Lite,
        Demo,
        Custom,
        // Edition named by the Program Settings categories (094), which leave out E-mail, Users and Reports for it.
        Alarm
    }
}
