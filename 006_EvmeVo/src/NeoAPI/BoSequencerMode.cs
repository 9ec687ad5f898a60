/*
 * Lists sequencer run modes: free running or single-step, each with a once variant.
 */
namespace NeoAPI
{
	public enum BoSequencerMode
	{
		FreeRunning,
		FreeRunningInitTrigger,
		FreeRunningInitTriggerOnce,
		FreeRunningOnce,
		SingleStepTrigger,
		SingleStepTriggerOnce
	}
}
