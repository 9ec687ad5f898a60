using System;
using System.Collections.Generic;
using System.Text;
using EepromDecodersModule.Dto;

namespace EepromDecodersModule.EepromDecoders
{
    /// <summary>
    /// The lens EEPROM header: byte 0 the layout version, byte 1 its sub-version, bytes 2-17 the
    /// serial number (ASCII, zero padded), byte 18 the minimum operating and byte 19 the maximum
    /// damage temperature (signed, °C).
    /// </summary>
    public abstract class AbstractLensEepromStructureDecoder : ILensEepromStructureDecoder
    {
        private readonly byte _version;
        private readonly byte _subVersion;

        protected AbstractLensEepromStructureDecoder(byte version, byte subVersion)
        {
            _version = version;
            _subVersion = subVersion;
        }

        /// <summary>
        /// Only the first two bytes are checked. A decoder is chosen by its exact version and
        /// sub-version pair, and the length needed by the header is not checked.
        /// </summary>
        public bool IsSupported(byte[] eepromData) =>
            eepromData != null && eepromData.Length >= 2 && eepromData[0] == _version && eepromData[1] == _subVersion;

        public IEnumerable<EepromValue> DecodeEepromHeader(byte[] eepromData)
        {
            // Needs at least 20 bytes; shorter data throws.
            return new List<EepromValue>
            {
                new EepromValue("Version", eepromData[0]),
                new EepromValue("Sub version", eepromData[1]),
                new EepromValue("Serial number", Encoding.ASCII.GetString(eepromData, 2, 16).TrimEnd('\0')),
                new EepromValue("Min operating temperature", (sbyte) eepromData[18]),
                new EepromValue("Max damage temperature", (sbyte) eepromData[19]),
            };
        }
    }

    public class LensEepromV2S1StructureDecoder : AbstractLensEepromStructureDecoder
    {
        public LensEepromV2S1StructureDecoder() : base(2, 1) { }
    }

    public class LensEepromV4S1StructureDecoder : AbstractLensEepromStructureDecoder
    {
        public LensEepromV4S1StructureDecoder() : base(4, 1) { }
    }

    public class LensEepromV6S1StructureDecoder : AbstractLensEepromStructureDecoder
    {
        public LensEepromV6S1StructureDecoder() : base(6, 1) { }
    }

    public class LensEepromV6S2StructureDecoder : AbstractLensEepromStructureDecoder
    {
        public LensEepromV6S2StructureDecoder() : base(6, 2) { }
    }

    public class LensEepromV6S3StructureDecoder : AbstractLensEepromStructureDecoder
    {
        public LensEepromV6S3StructureDecoder() : base(6, 3) { }
    }

    /// <summary>
    /// Version 16 also holds the EEPROM's size, at bytes 30-31 (little endian).
    /// </summary>
    public class LensEepromV16S0StructureDecoder : AbstractLensEepromStructureDecoder
    {
        public LensEepromV16S0StructureDecoder() : base(16, 0) { }

        /// <summary>
        /// Needs at least 32 bytes. BitConverter uses the machine's byte order; on a little-endian
        /// machine, bytes 0x00 and 0x01 give 256. The result lies in 0 to 65535.
        /// </summary>
        public int DecodeNumberOfBytesInEeprom(byte[] eepromData) => BitConverter.ToUInt16(eepromData, 30);
    }
}
