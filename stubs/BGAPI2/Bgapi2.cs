// Stand-in for BGAPI2, the GenICam camera SDK (not served by any registry): a simulated list of
// transport-layer systems, their interfaces and the cameras on them, which a test fills. Only the
// members the project calls, written from its callers.
using System.Collections.Generic;

namespace BGAPI2
{
    /// <summary>The GenTL producers installed on this machine.</summary>
    public class SystemList : Dictionary<string, System>
    {
        public static SystemList Instance { get; } = new SystemList();

        public void Refresh()
        {
        }
    }

    public class InterfaceList : Dictionary<string, Interface>
    {
        public void Refresh(int timeout)
        {
        }
    }

    public class DeviceList : Dictionary<string, Device>
    {
        public void Refresh(int timeout)
        {
        }
    }

    /// <summary>A node of a GenICam node map, with its current value.</summary>
    public class Node
    {
        public object Value { get; set; }
    }

    public class NodeMap : Dictionary<string, Node>
    {
    }

    /// <summary>Something that is opened before use and closed after.</summary>
    public abstract class Openable
    {
        public bool IsOpen { get; private set; }

        public void Open()
        {
            IsOpen = true;
        }

        public void Close()
        {
            IsOpen = false;
        }
    }

    public class System : Openable
    {
        public string DisplayName { get; set; }

        public string Version { get; set; }

        public InterfaceList Interfaces { get; } = new InterfaceList();
    }

    public class Interface : Openable
    {
        public DeviceList Devices { get; } = new DeviceList();
    }

    public class Device : Openable
    {
        public string Id { get; set; }

        public string Vendor { get; set; }

        public string Model { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>The transport layer, e.g. "GEV" for GigE Vision.</summary>
        public string TLType { get; set; }

        public NodeMap NodeList { get; } = new NodeMap();
    }
}
