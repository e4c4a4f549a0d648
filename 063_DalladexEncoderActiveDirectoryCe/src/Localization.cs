/*
 * Creates and discards one properties window, running its setup and window localization.
 */
namespace Dalladex.Encoder.ActiveDirectoryCertificateServices.Ui {
    public static class Localization {
        public static void LoadObjects() {
            new CertificateRequestCommandProperties();
        }
    }
}
