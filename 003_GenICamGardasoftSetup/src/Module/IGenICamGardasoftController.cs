/*
 * Exposes the lens driver and GenICam camera controller that together make up one setup.
 */
using GeneralAutofocusSetup.Device;
using GenICamModuleSdk.Device;

namespace GenICamGardasoftSetup.Module
{
    public interface IGenICamGardasoftController
    {
        IGeneralSetupLensDriver LensDriver { get; }

        IGenICamDeviceController GenICamController { get; }
    }
}
