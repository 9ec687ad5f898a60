/*
 * Chooses whether vertical binning averages or sums pixels.
 */
namespace NeoAPI
{
	public enum BinningVerticalMode
	{
		Average,
		Sum
	}
}
