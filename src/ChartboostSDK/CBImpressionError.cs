/*
 * Enumerates the reasons an ad impression can fail; the values run 0 to 6, then 8 to 10.
 */
using UnityEngine;

namespace ChartboostSDK {
	public enum CBImpressionError {
		Internal,
		InternetUnavailable,
		TooManyConnections,
		WrongOrientation,
		FirstSessionInterstitialsDisabled,
		NetworkFailure,
		NoAdFound,
		ImpressionAlreadyVisible = 8,
		NoHostActivity,
		UserCancellation,
	};
}
