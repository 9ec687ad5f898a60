/*
 * Switches an auto-feature region off or on.
 */
namespace NeoAPI
{
	public enum AutoFeatureRegionMode
	{
		Off,
		On
	}
}
