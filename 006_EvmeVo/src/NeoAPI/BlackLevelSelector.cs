/*
 * Selects which color, tap or YUV channel a black level applies to.
 */
namespace NeoAPI
{
	public enum BlackLevelSelector
	{
		All,
		Blue,
		Green,
		Red,
		Tap1,
		Tap2,
		U,
		V,
		Y
	}
}
