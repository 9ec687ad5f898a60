// Stand-in for the MR-E-2 mirror board SDK (MrE2ModuleSdk), written from its callers: a simulated
// board driving an MR-15-30 mirror, which keeps what is written to it per axis and the mode it was
// put in for firmware updates.
using System.Collections.Concurrent;
using GeneralModuleCore.Device;
using MrE2ModuleSdk.Dto;
using OptoProductModuleApi.Device;

namespace MrE2ModuleSdk.Dto
{
    public enum EAxis
    {
        XAxis,
        YAxis,
    }

    public enum EMrE2ControlModeSystems
    {
        AngleControl,
    }

    public enum EmrE2InputStageSystems
    {
        Software,
    }

    public enum EBoardMode
    {
        Simple,
        Pro,
        Dfu,
    }
}

namespace MrE2ModuleSdk.Device
{
    /// <summary>
    /// An MR-E-2 board with an MR-15-30 mirror: per axis the control mode, the input stage, the
    /// input signal angle and the gains of the angle PID.
    /// </summary>
    public interface IMrE2ForMr15Dash30DeviceController : ISpecificDeviceController
    {
        void ChangeActiveControlModeStageSystem(EMrE2ControlModeSystems system, EAxis axis);

        void ChangeActiveInputStageSystem(EAxis axis, EmrE2InputStageSystems system);

        void WriteInputSignalAngle(EAxis axis, float angle);

        void WriteControlModeAnglePidPGain(EAxis axis, float gain);

        void WriteControlModeAnglePidIGain(EAxis axis, float gain);

        void WriteControlModeAnglePidDGain(EAxis axis, float gain);
    }

    /// <summary>
    /// Simulated board: what was last written, per axis, and its mode. It starts in simple mode;
    /// in DFU mode it answers nothing until it is reconnected, when it starts in simple mode again.
    /// </summary>
    public class MrE2ForMr15Dash30DeviceController : SimulatedDeviceController, IMrE2ForMr15Dash30DeviceController,
        ISpecificKummenbergDeviceController
    {
        public EBoardMode Mode { get; private set; } = EBoardMode.Simple;

        public ConcurrentDictionary<EAxis, EMrE2ControlModeSystems> ControlMode { get; } = new ConcurrentDictionary<EAxis, EMrE2ControlModeSystems>();
        public ConcurrentDictionary<EAxis, EmrE2InputStageSystems> InputStage { get; } = new ConcurrentDictionary<EAxis, EmrE2InputStageSystems>();
        public ConcurrentDictionary<EAxis, float> InputSignalAngle { get; } = new ConcurrentDictionary<EAxis, float>();
        public ConcurrentDictionary<EAxis, (float P, float I, float D)> AnglePid { get; } = new ConcurrentDictionary<EAxis, (float, float, float)>();

        public void ChangeActiveControlModeStageSystem(EMrE2ControlModeSystems system, EAxis axis) => ControlMode[axis] = system;
        public void ChangeActiveInputStageSystem(EAxis axis, EmrE2InputStageSystems system) => InputStage[axis] = system;
        public void WriteInputSignalAngle(EAxis axis, float angle) => InputSignalAngle[axis] = angle;
        public void WriteControlModeAnglePidPGain(EAxis axis, float gain) => AnglePid[axis] = (gain, Pid(axis).I, Pid(axis).D);
        public void WriteControlModeAnglePidIGain(EAxis axis, float gain) => AnglePid[axis] = (Pid(axis).P, gain, Pid(axis).D);
        public void WriteControlModeAnglePidDGain(EAxis axis, float gain) => AnglePid[axis] = (Pid(axis).P, Pid(axis).I, gain);

        public bool GoToDfuMode() => ChangeMode(EBoardMode.Dfu);
        public bool ChangeModeToPro() => ChangeMode(EBoardMode.Pro);
        public bool ChangeModeToSimple() => ChangeMode(EBoardMode.Simple);
        public string GetElectronicSerialNumber() => IsAnswering ? ElectronicsType.SerialNumber : null;

        public override bool Reconnect()
        {
            Mode = Mode == EBoardMode.Dfu ? EBoardMode.Simple : Mode;
            return base.Reconnect();
        }

        private bool IsAnswering => IsConnected() && Mode != EBoardMode.Dfu;

        private bool ChangeMode(EBoardMode mode)
        {
            if (!IsAnswering)
            {
                return false;
            }

            Mode = mode;
            return true;
        }

        private (float P, float I, float D) Pid(EAxis axis) => AnglePid.TryGetValue(axis, out var pid) ? pid : default;
    }
}
