/*
 * Option and tolerance enumerations for fuzzy string comparison: one option per distance or
 * similarity measure plus a case-sensitivity flag, all numbered from zero.
 */
namespace FuzzyString {
	public enum FuzzyStringComparisonOptions {
		UseHammingDistance,
		UseJaccardDistance,
		UseJaroDistance,
		UseJaroWinklerDistance,
		UseLevenshteinDistance,
		UseLongestCommonSubsequence,
		UseLongestCommonSubstring,
		UseNormalizedLevenshteinDistance,
		UseOverlapCoefficient,
		UseRatcliffObershelpSimilarity,
		UseSorensenDiceDistance,
		UseTanimotoCoefficient,
		CaseSensitive
	}

	public enum FuzzyStringComparisonTolerance {
		Strong,
		Normal,
		Weak,
		Manual
	}
}
