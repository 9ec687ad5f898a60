/*
 * Holds no state; the device error dialog's executor uses it as its model type.
 */
namespace BelnoVia.Mvvm.Models
{
    public class DialogDeviceErrorModel
    {
        public DialogDeviceErrorModel()
        {
        }
    }
}
