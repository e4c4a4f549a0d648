using Dalladex.Encoder.IClassCommands;

namespace Dalladex.Encoder.IClassCommandControls
{
    /// <summary>
    /// Editor panel for the facility-code read of an iClass card format: the card-number panel with the other action.
    /// </summary>
    public class IccReadFacilityNumberCtl : IccReadCardNumberCtl
    {
        protected override int Action => (int)IclassH10301.IclassH10301Action.ReadFacilityCode;
    }
}
