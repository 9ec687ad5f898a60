/*
 * Switches the sequencer start off or on.
 */
namespace NeoAPI
{
	public enum BoSequencerStart
	{
		Off,
		On
	}
}
