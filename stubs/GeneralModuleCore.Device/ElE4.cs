// Stand-in for GeneralModuleCore.Device.ElE4, the serial link to ElE4 drivers: the driver and
// transporter bases over a simulated board (see SimulatedBoard) that answers text commands.
using System;
using System.Text;

namespace GeneralModuleCore.Device.ElE4
{
    public interface IElE4GeneralDeviceDriver
    {
        byte[] SendCommandWithResponseLocked(byte[] message, int responseLength);
        byte[] SendCommandWithResponseLocked(string command, int responseLength);
        void SendCommandWithNoResponseLocked(string command);
    }

    public abstract class AbstractElE4DeviceDriver : SimulatedSerialLink
    {
        protected abstract void LogException(Exception exception);

        protected byte[] SendCommandWithResponseLocked(byte[] message, int responseLength)
        {
            return Board?.Message(message, responseLength);
        }

        protected byte[] SendCommandWithResponseLocked(string command, int responseLength)
        {
            var answer = Board?.Command(command);
            return answer == null ? null : Encoding.ASCII.GetBytes(answer);
        }

        protected void SendCommandWithNoResponseLocked(string command)
        {
            Board?.Command(command);
        }
    }

    public abstract class AbstractElE4GeneralTransporter<TIDriver> : SimulatedTransporter<TIDriver>
        where TIDriver : IElE4GeneralDeviceDriver
    {
        /// <summary>The board starts answering once it has the start message.</summary>
        protected bool SendStartMessage()
        {
            Driver.SendCommandWithNoResponseLocked("Start");
            return Board != null;
        }
    }
}
