using System.Collections.Generic;
using EepromDecodersModule.Dto;

namespace EepromDecodersModule.EepromDecoders
{
    /// <summary>
    /// The decoded EEPROM of a lens.
    /// </summary>
    public class LensEepromStructure
    {
        public LensEepromStructure(List<TemperatureSeries> temperatureSeries)
        {
            // The list is held as given, so later changes by the caller show here.
            TemperatureSeries = temperatureSeries;
        }

        public List<TemperatureSeries> TemperatureSeries { get; }
    }
}
