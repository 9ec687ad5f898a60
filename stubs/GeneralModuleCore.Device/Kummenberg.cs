// Stand-in for GeneralModuleCore.Device.Kummenberg, the serial link to Kummenberg boards: the
// driver and transporter bases over a simulated board (see SimulatedBoard).
namespace GeneralModuleCore.Device.Kummenberg
{
    public interface IKummenbergDeviceDriver
    {
        bool SendMessageNoResponseLocked(byte[] message, int customTimeout);
        byte[] SendMessageWithResponseLocked(byte[] message, int responseLength);
        bool ChangeModeToProLocked();
        bool ChangeModeToSimpleLocked();
        bool GoToDfuModeLocked();
    }

    public abstract class AbstractKummenbergComPortDeviceDriver : SimulatedSerialLink
    {
        protected bool SendMessageNoResponseLocked(byte[] message, int customTimeout)
        {
            return Board?.Message(message, 0) != null;
        }

        protected byte[] SendMessageWithResponseLocked(byte[] message, int responseLength)
        {
            return Board?.Message(message, responseLength);
        }

        protected bool ChangeModeToProLocked()
        {
            return Board != null && (Board.IsProMode = true);
        }

        protected bool ChangeModeToSimpleLocked()
        {
            return Board != null && !(Board.IsProMode = false);
        }

        protected bool GoToDfuModeLocked()
        {
            return Board != null && (Board.IsDfuMode = true);
        }
    }

    public abstract class AbstractKummenbergDeviceTransporter<TDriver, TIDriver> : SimulatedTransporter<TIDriver>
        where TDriver : AbstractKummenbergComPortDeviceDriver, TIDriver, new()
        where TIDriver : IKummenbergDeviceDriver
    {
        protected AbstractKummenbergDeviceTransporter()
        {
            Driver = new TDriver();
        }

        protected bool ChangeModeToPro()
        {
            return Driver.ChangeModeToProLocked();
        }

        protected bool ChangeModeToSimple()
        {
            return Driver.ChangeModeToSimpleLocked();
        }

        protected int GetBoardFirmwareId()
        {
            return Board?.FirmwareId ?? 0;
        }
    }
}
