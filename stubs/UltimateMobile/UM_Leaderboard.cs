// Stand-in for the mobile plug-in's leaderboard: plain; reads the best score kept by UM_GameServiceManager.
public class UM_Leaderboard {

	private readonly UM_GameServiceManager service;
	private readonly string id;

	internal UM_Leaderboard(UM_GameServiceManager service, string id) {
		this.service = service;
		this.id = id;
	}

	/// The one local player's best on this board (0 if none); every span and collection holds the
	/// same single score.
	public UM_Score GetCurrentPlayerScore(UM_TimeSpan timeSpan, UM_CollectionType collection) {
		return new UM_Score(service.BestScore(id));
	}
}
