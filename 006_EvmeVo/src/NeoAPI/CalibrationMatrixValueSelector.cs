/*
 * Selects one of the twelve gains of a three-by-four calibration matrix.
 */
namespace NeoAPI
{
	public enum CalibrationMatrixValueSelector
	{
		Gain00,
		Gain01,
		Gain02,
		Gain03,
		Gain10,
		Gain11,
		Gain12,
		Gain13,
		Gain20,
		Gain21,
		Gain22,
		Gain23
	}
}
