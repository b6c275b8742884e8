/*
 * Plays missions through Play and typed commands and checks their outcome in the shared
 * MainGameInfo statics: kills bringing the second phase, replay after the last mission, stick
 * input and player death. Each test first sets up a fresh mission with Play.Mission.
 */
using UnityEngine;
using Xunit;
using Info = GlobalInfo.MainGameInfo;

public class FaultTests
{
	[Fact]
	public void HoldingFireInMissionOneBringsTheSecondPhaseAfterTheFourthKill()
	{
		Play.Mission(0);
		Play.Do("fire down", "wait 6.5");
		Assert.Equal(3, Info.killedNumber);
		Assert.False(Play.Object("SecondPhase").activeSelf);
		Play.Do("wait 1");
		Assert.Equal(4, Info.killedNumber);
		Assert.True(Play.Object("SecondPhase").activeSelf);
	}

	[Fact]
	public void ReplayAfterTheLastMissionPlaysMissionSixAgain()
	{
		GameManager game = Play.Mission(5);
		Play.Do("fire down", "wait 2", "fire up", "wait 20");
		Assert.True(game.comingSoonPanel.activeSelf);
		Play.Do("click OnReplayButtonPressed", "wait 1.1");
		Assert.Equal(4, Host.loadedLevel);
		Assert.Equal(5, Info.currentMission);
	}

	[Fact]
	public void StickPushedDiagonallyAgainstItselfStillMoves()
	{
		Play.Mission(1);
		// The stick is at (1, -1), whose length is √2 ≈ 1.41, yet InputMagnitude is expected to
		// read exactly 1, and running must have started playing.
		Play.Do("move 1 -1", "wait 0.1");
		Assert.Equal(1f, Play.Animator.GetFloat("InputMagnitude"));
		Assert.True(Camera.main.GetComponent<AudioSource>().isPlaying);
		Assert.Contains("running", Play.Sounds());
	}

	[Fact]
	public void TenBitesKillThePlayerWithTheDeathClip()
	{
		Play.Mission(1);
		Play.Do("wait 16");
		Assert.Equal(0f, Info.health);
		Assert.True(Info.levelFail);
		Assert.Contains("death", Play.Sounds());
	}
}
