/*
 * Enumerations for click errors, level-type codes numbered 1 to 5, and status-bar handling
 * options.
 */
namespace ChartboostSDK {
	public enum CBClickError {
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}

	public enum CBLevelType {
		HIGHEST_LEVEL_REACHED = 1,
		CURRENT_AREA = 2,
		CHARACTER_LEVEL = 3,
		OTHER_SEQUENTIAL = 4,
		OTHER_NONSEQUENTIAL = 5
	}

	public enum CBStatusBarBehavior {
		Ignore,
		RespectButtons,
		Respect
	}
}
