using System.Collections.Generic;

namespace EepromDecodersModule.Dto
{
    /// <summary>
    /// The calibration points a lens EEPROM holds for one temperature; each point is a list of
    /// values.
    /// </summary>
    public class TemperatureSeries
    {
        public TemperatureSeries(float temperature, List<List<EepromValue>> measurementSeriesPoints)
        {
            Temperature = temperature;
            MeasurementSeriesPoints = measurementSeriesPoints;
        }

        public float Temperature { get; }

        public List<List<EepromValue>> MeasurementSeriesPoints { get; }
    }
}
