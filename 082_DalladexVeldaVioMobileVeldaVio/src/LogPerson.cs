using System.Diagnostics.CodeAnalysis;

namespace Dalladex.VeldaVio.MobileVeldaVio
{
    /// <summary>
    /// This data object mirrors an element of the MobileEntities.LogPerson query result.
    /// </summary>
    /// <remarks>
    /// Report fields are stored in an array to make it easier to create customizable forms on the PocketDalladex server.
    /// Otherwise, the compiler wouldn't allow any for statements to access each of them.
    /// </remarks>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Excessive coupling is not an issue with data objects.")]
    public class LogPerson
    {
        #region Properties

        /// <summary>
        /// The number of report fields that we can store in a given log record.
        /// </summary>
        public const int NumReportFields = 8;
        /// <summary>
        /// Every field here is nullable so an unset value can be told apart from zero.
        /// </summary>
        public int? Id;
        public int? FlagId;
        public int? ActionId;
        public int? ResultId;
        public int? UserId;
        public int? LocationId;
        public int? CardSourceId;
        public string CardHolderId;
        public System.DateTime? DateOfEvent;
        public string[] ReportField;
        public string Comments;

        #endregion

        #region Methods

        /// <summary>
        /// Constructor.
        /// </summary>
        public LogPerson()
        {
            // The array always holds NumReportFields slots, each null until set; the table methods
            // index slots 0 to 7 directly and assume this length.
            ReportField = new string[NumReportFields];
        }

        #endregion
    }
}
