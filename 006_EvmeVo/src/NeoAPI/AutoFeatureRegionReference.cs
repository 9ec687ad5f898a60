/*
 * Names the only reference an auto-feature region can have.
 */
namespace NeoAPI
{
	public enum AutoFeatureRegionReference
	{
		Region0
	}
}
