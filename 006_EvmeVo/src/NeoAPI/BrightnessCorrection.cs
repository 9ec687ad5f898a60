/*
 * Switches brightness correction off or on.
 */
namespace NeoAPI
{
	public enum BrightnessCorrection
	{
		Off,
		On
	}
}
