// Stand-in for the mobile plug-in's leaderboard score entry: plain; the score value.
public class UM_Score {

	private readonly long longScore;

	internal UM_Score(long longScore) {
		this.longScore = longScore;
	}

	public long LongScore {
		get { return longScore; }
	}
}
