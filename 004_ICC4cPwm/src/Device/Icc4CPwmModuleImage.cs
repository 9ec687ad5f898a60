using System.Drawing;
using GeneralModuleUi.Device;
using OptoProductModuleApi.Dtos;

namespace ICC_4c_Pwm.Device
{
    /// <summary>
    /// The picture the properties widget shows for the board. The board's art is not in the
    /// sources, so a blank bitmap stands in for it.
    /// </summary>
    public class Icc4CPwmModuleImage : AbstractModuleImage
    {
        protected override Bitmap GetBitmap(EntityId electronicId, ElectronicType electronicType, ProductType productType)
        {
            return new Bitmap(320, 240);
        }
    }
}
