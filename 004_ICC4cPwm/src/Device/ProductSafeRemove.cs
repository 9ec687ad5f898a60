/*
 * Handles safe removal of a product by finding the device controller for the electronic id in the
 * injected holder and passing the product properties to it.
 */
using GeneralModuleUi.Device;
using ICC_4c_Pwm.Holders;
using OptoProductModuleApi.Dtos;
using Unity;

namespace ICC_4c_Pwm.Device
{
    public class ProductSafeRemove : IProductSafeRemove
    {
        /// <summary>
        /// Unity fills this by property injection, and the getter is private, so only this class
        /// reads it.
        /// </summary>
        [Dependency]
        public IIcc4CPwmDeviceControllerHolder ControllerHolder { private get; set; }
        public void SafelyRemoveProduct(EntityId electronicId, ProductProperties productProperties)
        {
            ControllerHolder
                .GetController(electronicId)
                .SafelyRemoveProduct(productProperties);
        }
    }
}
