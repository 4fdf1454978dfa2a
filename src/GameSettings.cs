/*
 * Client-wide constants and helpers: corporation name length limits, the protocol version the
 * client is built for, the version string for each distribution, a moderator name check, and the
 * Earth entity id that relation checks treat as a friend.
 */
using System;
using System.Linq;

namespace TheInfiniteBlack.Library {

	public static class GameSettings {
		public const int CorpNameMIN = 3;
		public const int CorpNameMAX = 18;

		/// <summary>
		/// CompliantVersion is fixed, while ServerVersion is a writable static that starts at the
		/// same value.
		/// </summary>
		public static readonly sbyte CompliantVersion = 86;
		public static sbyte ServerVersion = 86;

		/// <summary>
		/// Each distribution adds its tag and the compliant version, so "1.2" on Android_GooglePlay
		/// gives "1.2-AGP(86)"; unlisted types get "-?".
		/// </summary>
		public static string GetClientVersion(DistributionType type, string baseVersion) {
			switch (type) {
				default:
					return baseVersion + "-?(" + CompliantVersion + ")";
				case DistributionType.Android_Open:
					return baseVersion + "-AO(" + CompliantVersion + ")";
				case DistributionType.Android_GooglePlay:
					return baseVersion + "-AGP(" + CompliantVersion + ")";
				case DistributionType.iOS:
					return baseVersion + "-IOS(" + CompliantVersion + ")";
				case DistributionType.MacOSX:
					return baseVersion + "-OSX(" + CompliantVersion + ")";
				case DistributionType.Linux:
					return baseVersion + "-L(" + CompliantVersion + ")";
				case DistributionType.BlackBerry:
					return baseVersion + "-BB(" + CompliantVersion + ")";
				case DistributionType.Windows:
					return baseVersion + "-W(" + CompliantVersion + ")";
				case DistributionType.WindowsWinForm:
					return baseVersion + "-WF(" + CompliantVersion + ")";
				case DistributionType.WindowsMobile:
					return baseVersion + "-WM(" + CompliantVersion + ")";
				case DistributionType.Browser:
					return baseVersion + "-Br(" + CompliantVersion + ")";
				case DistributionType.Steam_Windows:
					return baseVersion + "-SW(" + CompliantVersion + ")";
				case DistributionType.Steam_OSX:
					return baseVersion + "-SOSX(" + CompliantVersion + ")";
				case DistributionType.Steam_Linux:
					return baseVersion + "-SL(" + CompliantVersion + ")";
			}
		}
		public static readonly string[] ModeratorList = { "modalpha", "modbeta", "modgamma", "moddelta", "modepsilon" }; 
		public static bool IsModerator(string name) {
			// The name is lowercased and trimmed before an exact match against the list, and a
			// null name throws.
			name = name.ToLower().Trim();
			return ModeratorList.Any(t => t.Equals(name));
		}

		public const int BlackDollarRUValue = 20;
	    public const int EarthEntityID = 0;
    }
}
