/*
 * Lists the acquisition modes: continuous, multi-frame or single-frame capture.
 */
namespace NeoAPI
{
	public enum AcquisitionMode
	{
		Continuous,
		MultiFrame,
		SingleFrame
	}
}
