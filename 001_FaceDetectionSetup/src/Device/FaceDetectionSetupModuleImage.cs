using System.Drawing;
using GeneralModuleUi.Device;
using OptoProductModuleApi.Dtos;

namespace FaceDetectionSetup.Device
{
    /// <summary>
    /// The picture the properties widget shows for the setup. The setup's art is not in the
    /// sources, so a blank bitmap stands in for it.
    /// </summary>
    public class FaceDetectionSetupModuleImage : AbstractModuleImage
    {
        protected override Bitmap GetBitmap(EntityId electronicId, ElectronicType electronicType, ProductType productType)
        {
            return new Bitmap(320, 240);
        }
    }
}
