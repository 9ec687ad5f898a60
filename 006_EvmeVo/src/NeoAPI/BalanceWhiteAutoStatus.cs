/*
 * Reports the state of an automatic white-balance run.
 */
namespace NeoAPI
{
	public enum BalanceWhiteAutoStatus
	{
		ColorGainsTooHigh,
		Initial,
		Start,
		Success,
		Underrun
	}
}
