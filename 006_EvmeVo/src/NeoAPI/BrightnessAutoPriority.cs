/*
 * Names the brightness automatics priority: exposure auto or gain auto.
 */
namespace NeoAPI
{
	public enum BrightnessAutoPriority
	{
		ExposureAuto,
		GainAuto
	}
}
