/*
 * Wraps five core device properties so each also carries a display key through IPropertyWithKey.
 * Every wrapper passes null, typed as string, to its base constructor. The key is read from
 * Localization on each access. Both serial-number wrappers share one key, and so do both type
 * wrappers, so the key alone does not tell them apart.
 */
using GeneralModuleCore.Device.Properties;
using GeneralModuleUi.Resources;
using OptoProductModuleApi.Dtos;

namespace GeneralModuleUi.Device.Properties {
    public class BoardVersionPropertyKey : BoardVersionProperty, IPropertyWithKey {
        public BoardVersionPropertyKey() : base((string)null) {
        }

        public string Key => Localization.FirmwareVersion;
    }

    public class ElectronicSerialNumberPropertyPropertyKey : ElectronicSerialNumberProperty, IPropertyWithKey {
        public ElectronicSerialNumberPropertyPropertyKey() : base((string)null) {
        }

        public string Key => Localization.SerialNumber;
    }

    public class ProductSerialNumberPropertyPropertyKey : ProductSerialNumberProperty, IPropertyWithKey {
        public ProductSerialNumberPropertyPropertyKey() : base((string)null) {
        }

        public string Key => Localization.SerialNumber;
    }

    public class ElectronicTypePropertyPropertyKey : ElectronicTypeProperty, IPropertyWithKey {
        public ElectronicTypePropertyPropertyKey() : base((string)null) {
        }

        public string Key => Localization.Type;
    }

    public class ProductTypePropertyKey : ProductTypeProperty, IPropertyWithKey {
        public ProductTypePropertyKey() : base((string)null) {
        }

        public string Key => Localization.Type;
    }
}
