// Stand-in for GeneralModuleCore.Device.Gardasoft, the serial link to Gardasoft controllers: the
// driver and transporter bases over a simulated board (see SimulatedBoard) that answers text
// commands.
using System;

namespace GeneralModuleCore.Device.Gardasoft
{
    public interface IGardasoftGeneralDeviceDriver
    {
        string SendCommandWithResponseLocked(string command);
        void SendCommandWithNoResponseLocked(string command);
    }

    public abstract class AbstractGardasoftGeneralDriver : SimulatedSerialLink
    {
        protected abstract void LogException(Exception exception);

        protected string SendCommandWithResponseLocked(string command)
        {
            return Board?.Command(command);
        }

        protected void SendCommandWithNoResponseLocked(string command)
        {
            Board?.Command(command);
        }
    }

    public abstract class AbstractGardasoftGeneralTransporter<TIDriver> : SimulatedTransporter<TIDriver>
        where TIDriver : IGardasoftGeneralDeviceDriver
    {
        protected string GetFirmwareVersion()
        {
            return Driver.SendCommandWithResponseLocked("VR");
        }
    }
}
