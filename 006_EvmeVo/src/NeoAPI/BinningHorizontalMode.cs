/*
 * Chooses whether horizontal binning averages or sums pixels.
 */
namespace NeoAPI
{
	public enum BinningHorizontalMode
	{
		Average,
		Sum
	}
}
