/*
 * Picks whether a region serves white-balance or brightness automatics.
 */
namespace NeoAPI
{
	public enum AutoFeatureRegionSelector
	{
		BalanceWhiteAuto,
		BrightnessAuto
	}
}
