using System.Collections.Generic;
using EepromDecodersModule.Dto;

namespace EepromDecodersModule.EepromDecoders
{
    /// <summary>
    /// Reads one version of the lens EEPROM layout.
    /// </summary>
    public interface ILensEepromStructureDecoder
    {
        /// <summary>
        /// Whether the layout version in the first bytes is this decoder's.
        /// </summary>
        bool IsSupported(byte[] eepromData);

        /// <summary>
        /// The named values of the header (the first 40 bytes).
        /// </summary>
        IEnumerable<EepromValue> DecodeEepromHeader(byte[] eepromData);
    }
}
