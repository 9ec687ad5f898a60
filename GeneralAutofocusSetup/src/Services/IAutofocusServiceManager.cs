using System;
using GenICamModuleSdk.Device;

namespace GeneralAutofocusSetup.Services
{
    public interface IAutofocusServiceManager
    {
        /// <summary>Sweeps the lens and returns where the region is sharpest.</summary>
        AutofocusResults Autofocus(AutofocusParameters parameters);

        /// <summary>Runs the action (e.g. a change of the camera's region) and then restores the exposure time it had.</summary>
        void MaintainExposureTime(IGenICamDeviceController camera, Action action);
    }
}
