using GeneralModuleUi.Services;
using GeneralXprActuatorsModule.Services.EepromDecoders;
using OptoProductModuleApi.Device;

namespace GeneralXprActuatorsModule.Services
{
    /// <summary>
    /// Decodes the EEPROM of an XPR actuator and checks its checksum.
    /// </summary>
    public class XprDriverEepromStructureManager : IEepromStructureManager
    {
        private readonly IXprEepromStructureDecoder _decoder = new XprEepromStructureDecodersV14();

        /// <summary>
        /// Null for an EEPROM of another layout.
        /// </summary>
        public IEepromStructure InitializeStructure(byte[] eepromData) =>
            _decoder.IsSupported(eepromData) ? _decoder.Decode(eepromData) : null;

        /// <summary>
        /// The checksum goes to the device with the data the executor writes, so nothing is left to
        /// do here.
        /// </summary>
        public void UpdateEepromCrc(ISpecificDeviceController controller, IEepromStructure eepromStructure)
        {
        }

        public bool CheckEepromCrc(IEepromStructure eepromStructure) => (eepromStructure as XprEepromStructure)?.IsCrcValid ?? false;
    }
}
