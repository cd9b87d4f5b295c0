namespace ChartboostSDK
{
	/// <summary>
	///  Indicates the reasons why a failure occurred when trying to display or load an ad
	/// </summary>
	public enum CBImpressionError
	{
		Internal,
		InternetUnavailable,
		TooManyConnections,
		WrongOrientation,
		FirstSessionInterstitialsDisabled,
		NetworkFailure,
		NoAdFound,
		/// <summary>
		/// Value 7 is skipped, so following members start at 8; numbers must match the SDK's codes.
		/// </summary>
		ImpressionAlreadyVisible = 8,
		NoHostActivity,
		UserCancellation,
		InvalidLocation,
		VideoUnAvailable,
		VideoIdMissing,
		ErrorPlayingVideo,
		InvalidResponse,
		AssetsDownloadFailure,
		ErrorCreatingView,
		ErrorDisplayingView
	}
}
