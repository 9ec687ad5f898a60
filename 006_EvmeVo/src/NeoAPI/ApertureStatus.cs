/*
 * Lists the states an aperture can report, from ready to unsupported.
 */
namespace NeoAPI
{
	public enum ApertureStatus
	{
		Busy,
		Error,
		NotConnected,
		NotInitialized,
		NotSupported,
		Ready
	}
}
