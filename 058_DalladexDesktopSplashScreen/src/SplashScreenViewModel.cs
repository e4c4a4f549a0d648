namespace Dalladex.Desktop.SplashScreen
{
    public class SplashScreenViewModel
    {
        public SplashScreenViewModel()
        {
            // Only the two gradient colours get a starting value, the same string for both, so the
            // text properties stay null until a caller sets them.
            GradientEndHexColor = "#0";
            GradientStartHexColor = "#0";
        }
        
        public string ProductName { get; set; }
        public string EditionName { get; set; }
        public string VersionNumber { get; set; }
        public string DaysRemaining { get; set; }
        public string CopyrightCaption { get; set; }
        public string DisclaimerCaption { get; set; }
        public string GradientStartHexColor { get; set; }
        public string GradientEndHexColor { get; set; }
    }
}
