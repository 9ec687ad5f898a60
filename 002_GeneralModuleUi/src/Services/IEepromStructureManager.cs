/*
 * Builds an EEPROM structure from raw bytes, checks its CRC, and updates the CRC through a device
 * controller.
 */
using OptoProductModuleApi.Device;

namespace GeneralModuleUi.Services {
    public interface IEepromStructureManager {
        IEepromStructure InitializeStructure(byte[] eepromData);

        void UpdateEepromCrc(ISpecificDeviceController controller, IEepromStructure eepromStructure);

        bool CheckEepromCrc(IEepromStructure eepromStructure);
    }
}
