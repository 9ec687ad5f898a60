/*
 * Selects which eight-bit window, from bits 0–7 to bits 4–11, is used.
 */
namespace NeoAPI
{
	public enum BOPFShift
	{
		Bits0To7,
		Bits1To8,
		Bits2To9,
		Bits3To10,
		Bits4To11
	}
}
