/*
 * Constructs one instance of each globalized control and discards it, which runs
 * CustomCommandCtl's localization step.
 */
namespace Dalladex.Encoder.SmartCommandControls {
    public static class Localization {
        public static void LoadObjects() {
            // Globalized Controls
            new CompositeValueCtl<CompositeByteCtl>();
            new CustomCommandCtl();
            new SmartCommandCtl();
        }
    }
}
