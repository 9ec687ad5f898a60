using System.Drawing;
using GeneralModuleUi.Device;
using OptoProductModuleApi.Dtos;

namespace GenICamGardasoftSetup.Module
{
    /// <summary>
    /// The picture the properties widget shows for the setup. The setup's art is not in the
    /// sources, so a blank bitmap stands in for it.
    /// </summary>
    public class GenICamGardasoftSetupModuleImage : AbstractModuleImage
    {
        protected override Bitmap GetBitmap(EntityId electronicId, ElectronicType electronicType, ProductType productType)
        {
            return new Bitmap(320, 240);
        }
    }
}
