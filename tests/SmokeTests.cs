using UnityEngine;
using Xunit;

public class SmokeTests : GameTest
{
	[Fact]
	public void PlacingAShapeScores()
	{
		StartGame();
		GameObject shape = Tray[0];
		int before = ScoreManager.INSTANCE.score;
		Drop(shape, 0, 0);
		Assert.True(ScoreManager.INSTANCE.score > before);
		NoExceptions();
	}
}
