/*
 * Lists the sensor digitization tap combinations the sequencer can use.
 */
namespace NeoAPI
{
	public enum BoSequencerSensorDigitizationTaps
	{
		Four,
		One,
		OneAndThree,
		OneAndTwo
	}
}
