/*
 * Declares the COM-visible contract that callers use to write, read and check license keys, to
 * activate and deactivate the product against a hardware id, and to clear registry keys. The fixed
 * Guid keeps the interface identity stable for COM clients.
 */
using System;
using System.Runtime.InteropServices;

using SyneRa;

namespace Dalladex.Licensing
{
    [Guid("201D3D9E-E869-4E97-893F-727BFD022705")]
    [ComVisible(true)]
    public interface IVb6License
    {
        void WriteLicenseKey(string licenseKey);
        void Reset();
        string ReadLicenseKey(bool hyphenateKey);
        bool IsLicenseKeyValid(string licenseKey);
        void StartLicenseValidationThread();
        bool IsLicenseKeyValidForProduct(Product product, string licenseKey);
        bool IsStoredLicenseKeyValidForProduct(Product product);
        Edition GetEditionFromLicenseKey(string licenseKey);
        int LicenseKeyLength { get; }
        int LicenseKeyPartitionLength { get; }
        string GetActivationKeyFromServer();
        string DeactivateSoftware();
        /// <summary>
        /// The bool result and the day count come back together, with the count passed through the
        /// out parameter.
        /// </summary>
        bool IsLicenseDeactivationAllowed(out int daysRemaining);
        bool HasActivationKeyDaysAllowedExpired(out int daysRemaining);
        bool IsActivationKeyValid(string activationKey, bool isNewActivation);
        bool IsProductActivated();
        DateTime GetActivationDate(string activationKey);
        bool WriteActivationKey(string key);
        string GetHardwareId();
        string ReadActivationKey(bool hyphenateKey);
        bool IsLicenseDisabled();
        int ActivationGracePeriod { get; }
        int ActivationKeyLength { get; }
        int ActivationKeyPartitionLength { get; }
        void ClearSystemRegistryKeys();
    }
}
