/*
 * Wraps a WorkstationAppearanceOptions object for COM callers, forwarding each property and method
 * to it. Every member catches exceptions and passes them to HandleException, and members with a
 * result return a fallback value from the catch. GetWorkstationAppearanceOptions hands the wrapped
 * object itself to VbActiveWorkstationSettings.Initialize, which then stores a DeepClone of it.
 */
using System;
using System.Runtime.InteropServices;

using SyneRa.Exceptions;

namespace Dalladex.WorkstationTaskSettings
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("EE9BCE34-E101-4704-97BB-B1AF0C80CE89")]
    [ComVisible(true)]
    public class VbWorkstationAppearanceOptions : IVbWorkstationAppearanceOptions
    {
        WorkstationAppearanceOptions _appearanceOptions;

        /// <summary>
        /// Returns the live object rather than a copy, so changes made through it show in this
        /// wrapper.
        /// </summary>
        internal WorkstationAppearanceOptions GetWorkstationAppearanceOptions()
        {
            return _appearanceOptions;
        }

        public VbWorkstationAppearanceOptions()
        {
            // Starts from the defaults of the WorkstationAppearanceOptions constructor.
            _appearanceOptions = new WorkstationAppearanceOptions();
        }

        public Enums.ImagePosition BackgroundImagePosition
        {
            get
            {
                try { return _appearanceOptions.BackgroundImagePosition; }
                catch (Exception e)
                {
                    e.HandleException();
                    // Each getter's fallback matches the value a new WorkstationAppearanceOptions
                    // holds: Stretch here, then DefaultBackgroundColor, true, false and true for
                    // the properties below.
                    return Enums.ImagePosition.Stretch;
                }
            }
            set
            {
                try { _appearanceOptions.BackgroundImagePosition = value; }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public int BackgroundColor
        {
            get
            {
                try { return _appearanceOptions.BackgroundColor; }
                catch (Exception e)
                {
                    e.HandleException();
                    return WorkstationAppearanceOptions.DefaultBackgroundColor;
                }
            }
            set
            {
                try { _appearanceOptions.BackgroundColor = value; }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool ApplyBackgroundToAllScreens
        {
            get
            {
                try { return _appearanceOptions.ApplyBackgroundToAllScreens; }
                catch (Exception e)
                {
                    e.HandleException();
                    return true;
                }
            }
            set
            {
                try { _appearanceOptions.ApplyBackgroundToAllScreens = value; }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool AllowOnscreenKeyboard
        {
            get
            {
                try { return _appearanceOptions.AllowOnscreenKeyboard; }
                catch (Exception e)
                {
                    e.HandleException();
                    return false;
                }
            }
            set
            {
                try { _appearanceOptions.AllowOnscreenKeyboard = value; }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        public bool AllowHideOnscreenKeyboard
        {
            get
            {
                try { return _appearanceOptions.AllowHideOnscreenKeyboard; }
                catch (Exception e)
                {
                    e.HandleException();
                    return true;
                }
            }
            set
            {
                try { _appearanceOptions.AllowHideOnscreenKeyboard = value; }
                catch (Exception e)
                {
                    e.HandleException();
                }
            }
        }

        #region Methods
        public void AssignObject(IVbWorkstationAppearanceOptions appearanceSettings)
        {
            try
            {
                // The cast requires this concrete class; any other IVbWorkstationAppearanceOptions
                // implementation throws InvalidCastException, which is handled and leaves the
                // current options unchanged. A null argument passes the cast but fails on the
                // field access, with the same result.
                var vbAppearanceSettings = (VbWorkstationAppearanceOptions)appearanceSettings;
                // Takes a DeepClone of the source's options, replacing the wrapped object rather
                // than writing into it, so a reference obtained earlier from
                // GetWorkstationAppearanceOptions no longer reflects this wrapper.
                _appearanceOptions = vbAppearanceSettings._appearanceOptions.DeepClone();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public void ReadObject(string buffer)
        {
            // Parses into the existing object; the element names it matches include
            // AllowOnScreenKeyboard and AllowHideOnScreenKeyboard with a capital S, unlike the
            // property names.
            try { _appearanceOptions.ReadXml(buffer); }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        public string WriteObject()
        {
            try { return _appearanceOptions.WriteXml(); }
            catch (Exception e)
            {
                e.HandleException();
                // On failure the caller gets an empty string rather than XML.
                return string.Empty;
            }
        }

        public bool IsBackgroundImageSupported()
        {
            // Support depends only on the primary screen width being at most 2500, not on any
            // stored option.
            try { return _appearanceOptions.IsBackgroundImageSupported(); }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }

        public bool IsBackgroundImageAvailable()
        {
            // Also requires background_img.jpg to exist in the application data folder, after the
            // width check passes.
            try { return _appearanceOptions.IsBackgroundImageAvailable(); }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }

        public bool IsSameAs(IVbWorkstationAppearanceOptions appearanceSettings)
        {
            try
            {
                // Same cast rule as AssignObject: a foreign implementation or a null argument is
                // handled and reported as not the same.
                var vbAppearanceSettings = (VbWorkstationAppearanceOptions)appearanceSettings;
                return _appearanceOptions.IsSameAs(vbAppearanceSettings._appearanceOptions);
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }
        #endregion
    }
}
