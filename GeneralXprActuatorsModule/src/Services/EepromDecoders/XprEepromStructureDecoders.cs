using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using EepromDecodersModule.Dto;

namespace GeneralXprActuatorsModule.Services.EepromDecoders
{
    public interface IXprEepromStructureDecoder
    {
        bool IsSupported(byte[] eepromData);

        XprEepromStructure Decode(byte[] eepromData);
    }

    /// <summary>
    /// The XPR EEPROM of version 14: byte 0 the version, byte 1 the sub-version, bytes 2-3 the
    /// checksum (sum of bytes 4-63, little endian), bytes 4-19 the serial number (ASCII), then per
    /// axis 12 bytes from byte 20: the tilt per current (µm/mA), the resonance frequency (Hz) and the
    /// Q factor, as floats. Sub-version 1 adds from byte 44 an edge table of 5 floats.
    /// </summary>
    public abstract class AbstractXprEepromStructureDecoderV14 : IXprEepromStructureDecoder
    {
        public const int Size = 64;
        public const string XprSam = "XPR SAM";
        public const string ResonanceFrequency = "Resonance frequency";
        public const string QFactor = "Q factor";

        private readonly byte? _subVersion;

        protected AbstractXprEepromStructureDecoderV14(byte? subVersion)
        {
            _subVersion = subVersion;
        }

        public bool IsSupported(byte[] eepromData) =>
            eepromData != null && eepromData.Length >= Size && eepromData[0] == 14 && (_subVersion == null || eepromData[1] == _subVersion);

        public static ushort Checksum(byte[] eepromData) => (ushort) eepromData.Skip(4).Take(Size - 4).Sum(value => value);

        public XprEepromStructure Decode(byte[] eepromData)
        {
            var axes = Enumerable.Range(0, 2).Select(axis => new List<EepromValue>
            {
                new EepromValue(XprSam, BitConverter.ToSingle(eepromData, 20 + 12 * axis)),
                new EepromValue(ResonanceFrequency, BitConverter.ToSingle(eepromData, 24 + 12 * axis)),
                new EepromValue(QFactor, BitConverter.ToSingle(eepromData, 28 + 12 * axis)),
            }).ToList();
            var edgeTables = eepromData[1] == 1
                ? new List<AwgEdgeTable> {new AwgEdgeTable(Enumerable.Range(0, 5).Select(i => BitConverter.ToSingle(eepromData, 44 + 4 * i)).ToList())}
                : new List<AwgEdgeTable>();
            var header = new List<EepromValue> {new EepromValue("Version", eepromData[0]), new EepromValue("Sub version", eepromData[1])};
            var velrolio = new List<EepromValue> {new EepromValue("Serial number", Encoding.ASCII.GetString(eepromData, 4, 16).TrimEnd('\0'))};
            return new XprEepromStructure(new TiCommonActuatorInterfaceStructure(header, axes, edgeTables), new VelrolioData(velrolio))
            {
                IsCrcValid = BitConverter.ToUInt16(eepromData, 2) == Checksum(eepromData)
            };
        }
    }

    public class XprEepromStructureDecoderV14S0 : AbstractXprEepromStructureDecoderV14
    {
        public XprEepromStructureDecoderV14S0() : base(0) { }
    }

    public class XprEepromStructureDecoderV14S1 : AbstractXprEepromStructureDecoderV14
    {
        public XprEepromStructureDecoderV14S1() : base(1) { }
    }

    /// <summary>
    /// Any sub-version of version 14.
    /// </summary>
    public class XprEepromStructureDecodersV14 : AbstractXprEepromStructureDecoderV14
    {
        public XprEepromStructureDecodersV14() : base(null) { }
    }
}
