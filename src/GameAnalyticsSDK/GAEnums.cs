/*
 * Severity, gender, progression-status and resource-flow enumerations, each starting with an
 * Undefined member at zero.
 */
namespace GameAnalyticsSDK {
	public enum GAErrorSeverity {
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}

	public enum GAGender {
		Undefined,
		male,
		female
	}

	public enum GAProgressionStatus {
		Undefined,
		Start,
		Complete,
		Fail
	}

	public enum GAResourceFlowType {
		Undefined,
		Source,
		Sink
	}
}
