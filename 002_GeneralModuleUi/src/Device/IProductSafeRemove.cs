/*
 * Declares removing a product given its electronic id and product properties.
 */
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Device {
    public interface IProductSafeRemove {
        void SafelyRemoveProduct(EntityId electronicId, ProductProperties productProperties);
    }
}
