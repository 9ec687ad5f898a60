/*
 * Selects which acquisition, exposure or frame status a query reads.
 */
namespace NeoAPI
{
	public enum AcquisitionStatusSelector
	{
		AcquisitionActive,
		AcquisitionTransfer,
		AcquisitionTriggerWait,
		ExposureActive,
		FrameActive,
		FrameTriggerWait
	}
}
