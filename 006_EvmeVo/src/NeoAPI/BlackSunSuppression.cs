/*
 * Sets black-sun suppression strength, from off through low to max.
 */
namespace NeoAPI
{
	public enum BlackSunSuppression
	{
		Default,
		High,
		Low,
		Max,
		Off
	}
}
