/*
 * Exposes licensing operations to VB6 clients through COM by forwarding each call to License,
 * either to its shared instance from License.Instance() or to its static members. Every member
 * wraps its call in try/catch, passes any exception to HandleException and then returns a fallback
 * value (empty string, false, zero, -1 cast to Edition or DateTime.MinValue), so callers must tell
 * a real result from a fallback. The constructor switches the shared instance to the registry
 * store, so every later instance call on that singleton reads and writes registry-backed data, for
 * this object and for any other user of the same instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.SystemInfo;
using Microsoft.VisualBasic;

namespace Dalladex.Licensing
{
    /// <summary>
    /// The class ID in Guid matches the first ID in ComClass, which also supplies the interface and
    /// event IDs. Registered VB6 clients bind to these values, so changing any of them breaks
    /// existing callers. With ClassInterfaceType.None, COM callers reach the members only through
    /// IVb6License.
    /// </summary>
    [Guid("48612347-BEBE-4165-AE29-AAE00134AB91"), ClassInterface(ClassInterfaceType.None), ComClass("48612347-BEBE-4165-AE29-AAE00134AB91", "201D3D9E-E869-4E97-893F-727BFD022705", "6C8B675B-C2D7-4B10-9DBF-AF4882B49FB1")]
    [SuppressMessage("ReSharper", "InconsistentNaming", Justification = "Names should match VB6 naming convention.")]
    public class Vb6License : IVb6License
    {
        #region Public Methods
        /// <summary>
        /// COM needs a public parameterless constructor to create the object. Each construction
        /// re-applies LicenseStore.Registry to the process-wide License instance rather than
        /// keeping separate state per object.
        /// </summary>
        public Vb6License()
        {
            try
            {
                License.Instance().ChangeLicenseStore(LicenseStore.Registry);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void WriteLicenseKey(string licenseKey)
        {
            try
            {
                License.Instance().WriteLicenseKey(licenseKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// When the read fails, the empty string comes back instead, and a VB6 caller cannot tell
        /// it apart from an empty stored key.
        /// </summary>
        public string ReadLicenseKey(bool hyphenateKey)
        {
            try
            {
                return License.Instance().ReadLicenseKey(hyphenateKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public bool IsLicenseKeyValid(string licenseKey)
        {
            try
            {
                return License.Instance().IsLicenseKeyValid(licenseKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public void StartLicenseValidationThread()
        {
            try
            {
                License.StartLicenseValidationThread();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Validates the supplied key through the static overload, so it does not touch the stored
        /// key or the registry store chosen in the constructor.
        /// </summary>
        public bool IsLicenseKeyValidForProduct(Product product, string licenseKey)
        {
            try
            {
                return License.IsLicenseKeyValid(product, licenseKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Unlike the method above, this uses the instance overload that takes only a product, so
        /// it checks the key held by the shared instance.
        /// </summary>
        public bool IsStoredLicenseKeyValidForProduct(Product product)
        {
            try
            {
                return License.Instance().IsLicenseKeyValid(product);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// On failure, returns -1 cast to Edition as a failure marker that callers need to test
        /// for.
        /// </summary>
        public Edition GetEditionFromLicenseKey(string licenseKey)
        {
            try
            {
                return License.GetEditionFromLicenseKey(licenseKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return (Edition)(-1);
            }
        }

        /// <summary>
        /// Together with LicenseKeyPartitionLength, this gives 16 / 4 = 4 partitions per license
        /// key.
        /// </summary>
        public int LicenseKeyLength
        {
            get
            {
                try
                {
                    return 16;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return 0;
                }
            }
        }

        public int LicenseKeyPartitionLength
        {
            get
            {
                try
                {
                    return 4;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return 0;
                }
            }
        }

        /// <summary>
        /// An empty string is the failure value here as well, so an empty result is not proof that
        /// the server answered.
        /// </summary>
        public string GetActivationKeyFromServer()
        {
            try
            {
                return License.Instance().GetActivationKeyFromServer();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Always passes false to DeactivateSoftware. Any exception is reduced to an empty string.
        /// </summary>
        public string DeactivateSoftware()
        {
            try
            {
                return License.Instance().DeactivateSoftware(false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// C# requires the out parameter to be assigned on every path. The catch therefore sets
        /// daysRemaining to 0, because the inner call may have thrown before assigning it.
        /// </summary>
        public bool IsLicenseDeactivationAllowed(out int daysRemaining)
        {
            try
            {
                return License.Instance().IsLicenseDeactivationAllowed(out daysRemaining);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                daysRemaining = 0;
                return false;
            }
        }

        /// <summary>
        /// The out handling here matches IsLicenseDeactivationAllowed, where an exception yields
        /// false with 0 days.
        /// </summary>
        public bool HasActivationKeyDaysAllowedExpired(out int daysRemaining)
        {
            try
            {
                return License.Instance().HasActivationKeyDaysAllowedExpired(out daysRemaining);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                daysRemaining = 0;
                return false;
            }
        }

        public bool IsActivationKeyValid(string activationKey, bool isNewActivation)
        {
            try
            {
                return License.Instance().IsActivationKeyValid(activationKey, isNewActivation);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Reports the result of IsProductActivatedAndValid called with false, so the answer covers
        /// validity as well as activation.
        /// </summary>
        public bool IsProductActivated()
        {
            try
            {
                return License.Instance().IsProductActivatedAndValid(false);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Uses the static generation-date lookup on the given key. DateTime.MinValue marks a
        /// failure.
        /// </summary>
        public DateTime GetActivationDate(string activationKey)
        {
            try
            {
                return License.GetActivationKeyGenerationDate(activationKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return DateTime.MinValue;
            }
        }

        public bool WriteActivationKey(string key)
        {
            try
            {
                return License.Instance().WriteActivationKey(key);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Logs system information only after Reset returns. If Reset throws, the log step is
        /// skipped and the exception goes to HandleException.
        /// </summary>
        public void Reset()
        {
            try
            {
                License.Instance().Reset();
                HardwareInfo.LogSysInfo();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public string GetHardwareId()
        {
            try
            {
                return License.GetHardwareId();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public string ReadActivationKey(bool hyphenateKey)
        {
            try
            {
                return License.Instance().ReadActivationKey(hyphenateKey);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public bool IsLicenseDisabled()
        {
            try
            {
                return License.Instance().IsLicenseDisabled();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Unlike the other constant properties, this one falls back to -1 rather than 0.
        /// </summary>
        public int ActivationGracePeriod
        {
            get
            {
                try
                {
                    return 5;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return -1;
                }
            }
        }

        /// <summary>
        /// Together with ActivationKeyPartitionLength, this gives 24 / 6 = 4 partitions per
        /// activation key.
        /// </summary>
        public int ActivationKeyLength
        {
            get
            {
                try
                {
                    return 24;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return 0;
                }
            }
        }

        public int ActivationKeyPartitionLength
        {
            get
            {
                try
                {
                    return 6;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return 0;
                }
            }
        }

        /// <summary>
        /// Passes the registry key path from Features.GetRegistryKey() to RegistryManager,
        /// independent of the License singleton.
        /// </summary>
        public void ClearSystemRegistryKeys()
        {
            try
            {
                RegistryManager.ClearSystemRegistryKeys(Features.GetRegistryKey());
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }
        #endregion
    }
}
