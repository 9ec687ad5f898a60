using System.Collections.Generic;
using EepromDecodersModule.Dto;
using GeneralModuleUi.Services;

namespace GeneralXprActuatorsModule.Services.EepromDecoders
{
    /// <summary>
    /// The decoded EEPROM of an XPR actuator.
    /// </summary>
    public class XprEepromStructure : IEepromStructure
    {
        public XprEepromStructure(TiCommonActuatorInterfaceStructure actuatorInterface, VelrolioData velrolioData)
        {
            ActuatorInterface = actuatorInterface;
            VelrolioData = velrolioData;
        }

        public TiCommonActuatorInterfaceStructure ActuatorInterface { get; }

        public VelrolioData VelrolioData { get; }

        /// <summary>
        /// Whether the stored checksum matched the data when decoded.
        /// </summary>
        public bool IsCrcValid { get; set; } = true;
    }

    /// <summary>
    /// The header values, the values of each axis, and the edge tables of the waveform generator.
    /// </summary>
    public class TiCommonActuatorInterfaceStructure
    {
        public TiCommonActuatorInterfaceStructure(List<EepromValue> header, List<List<EepromValue>> axes, List<AwgEdgeTable> edgeTables)
        {
            Header = header;
            Axes = axes;
            EdgeTables = edgeTables;
        }

        public List<EepromValue> Header { get; }

        public List<List<EepromValue>> Axes { get; }

        public List<AwgEdgeTable> EdgeTables { get; }
    }

    /// <summary>
    /// The manufacturer's data of the actuator.
    /// </summary>
    public class VelrolioData
    {
        public VelrolioData(List<EepromValue> values)
        {
            Values = values;
        }

        public List<EepromValue> Values { get; }
    }

    /// <summary>
    /// The samples of one edge of the arbitrary waveform generator.
    /// </summary>
    public class AwgEdgeTable
    {
        public AwgEdgeTable(List<float> samples)
        {
            Samples = samples;
        }

        public List<float> Samples { get; }
    }
}
