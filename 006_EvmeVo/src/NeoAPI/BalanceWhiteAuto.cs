/*
 * Sets white balance automatics to continuous, off or once.
 */
namespace NeoAPI
{
	public enum BalanceWhiteAuto
	{
		Continuous,
		Off,
		Once
	}
}
