/*
 * Picks where binning applies: one of three regions or the sensor.
 */
namespace NeoAPI
{
	public enum BinningSelector
	{
		Region0,
		Region1,
		Region2,
		Sensor
	}
}
