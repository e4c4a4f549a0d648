using System.Drawing;

namespace Dalladex.Printers.Toppan
{
    /// <summary>
    ///   Represents a <see cref="System.Drawing.Graphics"/> object that uses a device context,
    ///   simplifying it implementation proper encapsulation and simple interface.
    /// </summary>
    public class GraphicsHandle : System.IDisposable
    {
        /// <summary>
        /// The Graphics the device context came from; ReleaseHdc must be called on this same
        /// object.
        /// </summary>
        private Graphics _graphics;
        private bool     _isDisposed;  // Flags if the object has been disposed

        #region Attributes -------------------------------------------------------------------------

        /// <summary>
        /// Zero means no device context is held; IsAvailable and Close both test against it.
        /// </summary>
        private System.IntPtr _handle = System.IntPtr.Zero;

        #endregion ---------------------------------------------------------------------- Attributes

        #region Constructors and Finalizers --------------------------------------------------------

        /// <summary>
        ///   Initializes a new instance of the <see cref="GraphicsHandle"/> class.
        /// </summary>
        /// <param name="graphics">
        ///   The reference to a <see cref="Graphics"/>, from where to retrieve the device context.
        /// </param>
        private GraphicsHandle(Graphics graphics)
        {
            _graphics = graphics;
            // GetHdc locks the Graphics: until ReleaseHdc runs, the Graphics itself must not be
            // used for drawing, so callers close this wrapper before further GDI+ calls on it.
            _handle = graphics.GetHdc();
        }

        /// <summary>
        ///   Destructor of the <see cref="GraphicsHandle"/> class.
        /// </summary>
        ~GraphicsHandle()
        {
            // Goes through the same guarded path as Dispose, so a context already released is not
            // released again.
            Dispose();
        }

        #endregion ------------------------------------------------------- Constructors and Finalizers

        #region Properties -------------------------------------------------------------------------

        /// <summary>
        ///   Gets the device context handle of this surface.
        /// </summary>
        /// <value>
        ///   The device context handle of this surface.
        /// </value>
        public System.IntPtr Handle { get { return _handle; } }

        /// <summary>
        ///   Gets a value indicating whether the handle is available.
        /// </summary>
        /// <value>
        ///   A value indicating whether the handle is available.
        /// </value>
        public bool IsAvailable { get { return _handle != System.IntPtr.Zero; } }

        #endregion ------------------------------------------------------------------- Properties

        #region Operations -------------------------------------------------------------------------

        /// <summary>
        ///   Opens the specified <see cref="Graphics"/> surface.
        /// </summary>
        /// <param name="graphics">
        ///   The reference to a <see cref="Graphics"/> object, which is the surface to be locked for
        ///   drawing.
        /// </param>
        /// <returns>A reference to a <see cref="GraphicsHandle"/> holding the device context.</returns>
        public static GraphicsHandle Open(Graphics graphics)
        {
            return new GraphicsHandle(graphics);
        }

        /// <summary>
        ///   Closes this surface.
        /// </summary>
        public void Close()
        {
            // The guard lets Close be called more than once, for example Close followed by
            // Dispose, while ReleaseHdc runs only once.
            if (_handle != System.IntPtr.Zero)
            {
                _graphics.ReleaseHdc(_handle);
                // Reset after release so IsAvailable reports false and later Close or Dispose
                // calls skip the release.
                _handle = System.IntPtr.Zero;
            }
        }

        #endregion ------------------------------------------------------------------- Operations

        #region Interface Implementations ----------------------------------------------------------

        /// <summary>
        ///   Disposes the actual instance of the object releasing its resources.
        ///   Releases the device context of the surface.
        /// </summary>
        public void Dispose()
        {
            // Dispose acts at most once; Close has its own guard as well.
            if (!_isDisposed)
            {
                Close();
                _isDisposed = true;
            }
        }

        #endregion --------------------------------------------------------- Interface Implementations
    }
}
