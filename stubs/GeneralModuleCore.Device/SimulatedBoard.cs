// Stand-in for the serial link to a board (GeneralModuleCore's device drivers and transporters):
// no board is attached to this machine, so a simulated board per port answers instead. It keeps
// what is written to it and answers reads from that. Written from the project's callers.
using System.Collections.Concurrent;
using System.Collections.Generic;
using OptoProductModuleApi.Device;

namespace GeneralModuleCore.Device
{
    public class SimulatedBoard
    {
        /// <summary>The boards attached, by port name (e.g. "COM3").</summary>
        public static readonly ConcurrentDictionary<string, SimulatedBoard> Ports =
            new ConcurrentDictionary<string, SimulatedBoard>();

        public SimulatedBoard(string serialNumber, int firmwareId = 0, string firmwareVersion = null)
        {
            SerialNumber = serialNumber;
            FirmwareId = firmwareId;
            Values["VR"] = firmwareVersion;
        }

        public string SerialNumber { get; }

        public int FirmwareId { get; }

        public bool IsProMode { get; set; }

        public bool IsDfuMode { get; set; }

        /// <summary>Values written with "NAME=VALUE" and read back with "NAME".</summary>
        public ConcurrentDictionary<string, string> Values { get; } = new ConcurrentDictionary<string, string>();

        public List<byte[]> Messages { get; } = new List<byte[]>();

        public string Command(string command)
        {
            var parts = command.Split('=');
            if (parts.Length == 2)
            {
                Values[parts[0]] = parts[1];
                return parts[1];
            }

            return Values.TryGetValue(command, out var value) ? value : null;
        }

        /// <summary>Keeps the message and answers with the last message written, cut to length.</summary>
        public byte[] Message(byte[] message, int responseLength)
        {
            lock (Messages)
            {
                Messages.Add(message);
                var response = new byte[responseLength];
                System.Array.Copy(message, response, System.Math.Min(message.Length, responseLength));
                return response;
            }
        }
    }

    /// <summary>The serial link a driver opens to the board on a port.</summary>
    public abstract class SimulatedSerialLink
    {
        internal SimulatedBoard Board { get; private set; }

        internal bool Open(IDevicePort port)
        {
            SimulatedBoard.Ports.TryGetValue(port.ToString(), out var board);
            Board = board;
            return board != null;
        }

        internal void Close()
        {
            Board = null;
        }
    }

    /// <summary>Connects a driver to the board on a port.</summary>
    public abstract class SimulatedTransporter<TIDriver>
    {
        private IDevicePort _port;

        protected TIDriver Driver { get; set; }

        private SimulatedSerialLink Link => (SimulatedSerialLink) (object) Driver;

        public bool Connect(IDevicePort port)
        {
            _port = port;
            return Link.Open(port);
        }

        public void Disconnect()
        {
            Link.Close();
        }

        public bool IsConnected()
        {
            return Link.Board != null;
        }

        public bool Reconnect()
        {
            return _port != null && Link.Open(_port);
        }

        public string GetElectronicSerialNumber()
        {
            return Link.Board?.SerialNumber;
        }

        internal SimulatedBoard Board => Link.Board;
    }
}
