using UnityEngine;
using Xunit;

public class SmokeTest : World
{
	[Fact]
	public void CupRaceRunsToResults()
	{
		BootToMainMenu();
		StartCupRace();
		CountdownToGo();
		RaceToResults();
		Assert.Empty(Player.Errors);
	}
}
