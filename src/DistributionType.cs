namespace TheInfiniteBlack.Library {
	/// <summary>
	/// Platform the client was built for; GameSettings.GetClientVersion turns it into a version tag.
	/// </summary>
	public enum DistributionType {
		Android_Open,
		Android_GooglePlay,
		iOS,
		MacOSX,
		Linux,
		BlackBerry,
		Windows,
		WindowsWinForm,
		WindowsMobile,
		Browser,
		Steam_Windows,
		Steam_OSX,
		Steam_Linux
	}
}
