/*
 * Contract for obtaining an image object for an electronic id, electronic type and product type.
 */
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Device {
    public interface IModuleImage {
        object GetImage(EntityId electronicId, ElectronicType electronicType, ProductType productType);
    }
}
