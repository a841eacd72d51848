/*
 * Exposes one static version string that other code can reassign, because it is not const.
 */
namespace AmplifyShaderPack
{
	public class HDRPASPVersionInfo
	{
		static public string Version = "v7.7.1";
	}
}
