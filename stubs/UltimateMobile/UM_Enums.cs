// Stand-in for the mobile plug-in's leaderboard enums: the time span and the player collection of a score.
public enum UM_TimeSpan {
	ALL_TIME,
	WEEK,
	TODAY
}

public enum UM_CollectionType {
	GLOBAL,
	FRIENDS
}
