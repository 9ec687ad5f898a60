/*
 * Picks one of three sequencer outputs.
 */
namespace NeoAPI
{
	public enum BoSequencerIOSelector
	{
		SequencerOutput0,
		SequencerOutput1,
		SequencerOutput2
	}
}
