/*
 * Turns the sequencer off or on.
 */
namespace NeoAPI
{
	public enum BoSequencerEnable
	{
		Off,
		On
	}
}
