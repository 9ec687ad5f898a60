using System;
using ElE4ModuleSdk.Device;
using GardasoftDriverModuleSdk.Device;
using ICC4cPwmSdk.Device;
using ICC4cPwmSdk.Dtos;

namespace GeneralAutofocusSetup.Device
{
    /// <summary>
    /// Drives the lens through the first board given: a Gardasoft driver, else an ElE4 driver,
    /// else the first channel of an ICC-4C board. Any of them may be null.
    /// </summary>
    public class GeneralSetupLensDriver : IGeneralSetupLensDriver
    {
        private readonly IGardasoftDriverDeviceController _gardasoft;
        private readonly IElE4DeviceController _elE4;
        private readonly IIcc4CPwmDeviceController _icc4C;

        public GeneralSetupLensDriver(IGardasoftDriverDeviceController gardasoft, IElE4DeviceController elE4, IIcc4CPwmDeviceController icc4C)
        {
            _gardasoft = gardasoft;
            _elE4 = elE4;
            _icc4C = icc4C;
        }

        public void SetDiopter(float focalPower) =>
            Use(g => g.SetFocalPower(focalPower), e => e.SetFocalPower(focalPower), i => i.SetInputSignalStaticInputFocalPower(EChannel.Channel0, focalPower));

        public void SetCurrent(float current) =>
            Use(g => g.SetCurrent(current), e => e.SetCurrent(current), i => i.SetInputSignalStaticInputCurrent(EChannel.Channel0, current));

        public (float, float) ReadMinimumMaximumFocalPower()
        {
            (float, float) range = default;
            // For an ICC-4C board, the focal power range is the channel's scrolling-flag limits.
            Use(g => range = (g.ReadMinimumFocalPower(), g.ReadMaximumFocalPower()),
                e => range = (e.ReadMinimumFocalPower(), e.ReadMaximumFocalPower()),
                i => range = (i.GetMinLimitForScrollingFlag(EChannel.Channel0), i.GetMaxLimitForScrollingFlag(EChannel.Channel0)));
            return range;
        }

        public (float, float) ReadMinimumMaximumCurrent()
        {
            (float, float) range = default;
            Use(g => range = (g.ReadMinimumCurrent(), g.ReadMaximumCurrent()),
                e => range = (e.ReadMinimumCurrent(), e.ReadMaximumCurrent()),
                i => range = (i.GetMinimumCurrent(EChannel.Channel0), i.GetMaximumCurrent(EChannel.Channel0)));
            return range;
        }

        /// <summary>A board that reports no current range (minimum not below maximum) has no current mode.</summary>
        public bool IsCurrentAvailable()
        {
            // Use either sets both values or throws, so the default range is never returned. Equal
            // limits, such as 0 and 0, count as no current mode.
            var (minimum, maximum) = ReadMinimumMaximumCurrent();
            return minimum < maximum;
        }

        private void Use(Action<IGardasoftDriverDeviceController> gardasoft, Action<IElE4DeviceController> elE4, Action<IIcc4CPwmDeviceController> icc4C)
        {
            // Only one board is ever used, in this order of priority, even when several are given.
            // With none at all, every call throws.
            if (_gardasoft != null) gardasoft(_gardasoft);
            else if (_elE4 != null) elE4(_elE4);
            else if (_icc4C != null) icc4C(_icc4C);
            else throw new InvalidOperationException("The setup has no lens driver.");
        }
    }
}
