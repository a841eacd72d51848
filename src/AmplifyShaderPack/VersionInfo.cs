/*
 * Builds a version label and a single comparable number from three constant parts and a writable
 * static revision.
 */
using UnityEngine;
using System;

namespace AmplifyShaderPack
{
	[Serializable]
	public class VersionInfo
	{
		public const byte Major = 1;
		public const byte Minor = 0;
		public const byte Release = 3;
		public static byte Revision = 0;

		public static string StaticToString()
		{
			// The revision suffix appears only when Revision is above zero, so revision 2 gives
			// "1.0.3r2" and revision 0 gives "1.0.3".
			return String.Format( "{0}.{1}.{2}" + ( Revision > 0 ? "r" + Revision : "" ), Major, Minor, Release );
		}

		/// <summary>
		/// Example: 1, 0, 3 with revision 0 gives 10000 + 0 + 300 + 0 = 10300.
		/// </summary>
		public static int FullNumber { get { return ( 10000 * Major ) + ( 1000 * Minor ) + ( Release * 100 ) + Revision; } }
		public static string FullLabel { get { return "Version=" + FullNumber; } }
	}
}
