// Stands in for the DirectShow device list of Dalladex.Imaging.DirectX: the one video input device is the image file that DALLADEX_CAMERA_IMAGE names.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;

namespace Dalladex.Imaging.DirectX
{
    /// <summary>A capture device: here an image file, named after the file.</summary>
    public class Filter
    {
        public Filter(string imageFile)
        {
            ImageFile = imageFile;
            Name = Path.GetFileNameWithoutExtension(imageFile);
        }

        public string Name { get; }

        internal string ImageFile { get; }
    }

    public class FilterCollection : ReadOnlyCollection<Filter>
    {
        public FilterCollection(IList<Filter> filters) : base(filters)
        {
        }
    }

    public class Filters
    {
        /// <summary>The environment variable that names the image file the camera shows.</summary>
        public const string CameraImageSetting = "DALLADEX_CAMERA_IMAGE";

        public Filters()
        {
            var devices = new List<Filter>();
            var imageFile = Environment.GetEnvironmentVariable(CameraImageSetting);
            if (!string.IsNullOrEmpty(imageFile) && File.Exists(imageFile))
                devices.Add(new Filter(imageFile));
            VideoInputDevices = new FilterCollection(devices);
        }

        public FilterCollection VideoInputDevices { get; }
    }
}
