// Stand-in for DirectShowLib (not served by any registry; DirectShow is Windows-only): a
// simulated list of video-input devices, which a test fills. Only the members the project calls,
// written from its callers.
using System;
using System.Collections.Generic;

namespace DirectShowLib
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid("860BB310-5D01-11d0-BD3B-00A0C911CE86");
    }

    public class DsDevice
    {
        /// <summary>The simulated devices of each category.</summary>
        public static readonly Dictionary<Guid, List<DsDevice>> Devices = new Dictionary<Guid, List<DsDevice>>();

        public DsDevice(string name, string devicePath)
        {
            Name = name;
            DevicePath = devicePath;
        }

        public string Name { get; }

        public string DevicePath { get; }

        public static DsDevice[] GetDevicesOfCat(Guid category)
        {
            return Devices.TryGetValue(category, out var devices) ? devices.ToArray() : new DsDevice[0];
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
