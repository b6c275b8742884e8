/*
 * Drives the splash, main menu, level select and loading scenes through Host and Play. The tests
 * check the splash handover, the sound toggle carrying across loads, the exit prompt, link output,
 * the locks drawn from the saved MaxLevels, mission choice, and the per-level state that loading
 * resets.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;
using Info = GlobalInfo.MainGameInfo;

public class MenuTests
{
	[Fact]
	public void SplashLoadsTheMainMenuOnItsFirstFrame()
	{
		Host.Reset();
		Scenes.Register();
		Host.Load(0);
		// The splash is still loaded after its first step, and the menu only replaces it after the
		// second.
		Host.Step();
		Assert.Equal(0, Host.loadedLevel);
		Host.Step();
		Assert.Equal(1, Host.loadedLevel);
		Assert.NotNull(Program.Find<MainMenuBehaviour>());
	}

	[Fact]
	public void SoundButtonTogglesVolumeSpriteAndFlag()
	{
		Play.Begin();
		UnityEngine.UI.Image image = Play.Object("SoundButton").GetComponent<UnityEngine.UI.Image>();
		Assert.Equal("sound_on", image.sprite.name);
		Play.Do("click OnSoundButtonPressed");
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_off", image.sprite.name);
		Assert.False(Info.soundFlag);
		// Volume is set back to 1 by hand before each load, so the zero read afterwards shows that
		// the new scene muted it again from the saved flag.
		AudioListener.volume = 1f;
		Host.Load(1);
		Host.Step();
		Assert.Equal(0f, AudioListener.volume);
		Assert.Equal("sound_off", Play.Object("SoundButton").GetComponent<UnityEngine.UI.Image>().sprite.name);
		AudioListener.volume = 1f;
		Host.Load(4);
		Host.Run(0.1f);
		Assert.Equal(0f, AudioListener.volume);
	}

	[Fact]
	public void PlayShowsTheOverlayThenLoadsLevelSelect()
	{
		Play.Begin();
		Play.Do("click OnPlayButtonPressed");
		Assert.Contains("click", Play.Sounds());
		Assert.True(Play.Object("LoadingOverlay").activeSelf);
		// Still at scene 1 after 2.3 s but at scene 2 by 2.6 s, which pins the load delay between
		// the two.
		Play.Do("wait 2.3");
		Assert.Equal(1, Host.loadedLevel);
		Play.Do("wait 0.3");
		Assert.Equal(2, Host.loadedLevel);
	}

	[Fact]
	public void ExitPromptOpensClosesAndQuits()
	{
		Play.Begin();
		GameObject menu = Play.Object("MenuPanel");
		GameObject exit = Play.Object("ExitPanel");
		Play.Do("key escape");
		Assert.True(exit.activeSelf);
		Assert.False(menu.activeSelf);
		Play.Do("key escape");
		Assert.False(exit.activeSelf);
		Assert.True(menu.activeSelf);
		// No closes the prompt and the next Escape reopens it, so quitting happens only on Yes.
		Play.Do("click OnExitButtonPressed", "click OnNoExitButtonPressed", "key escape");
		Assert.True(exit.activeSelf);
		Assert.False(Host.quit);
		Play.Do("click OnYesExitButtonPressed");
		Assert.True(Host.quit);
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		Play.Begin();
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try
		{
			Play.Do("click OnMoreButtonPressed", "click OnPrivacyButtonPressed", "click OnRateButtonPressed");
		}
		finally
		{
			Console.SetOut(console);
		}
		// The output has to be exactly three lines, each starting with open http, in button order,
		// so the privacy link is the second.
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		Assert.Equal(3, lines.Length);
		Assert.All(lines, l => Assert.StartsWith("open http", l));
		Assert.Contains("privacy", lines[1]);
	}

	[Fact]
	public void LocksShowAboveTheSavedMaxLevel()
	{
		Play.Begin();
		PlayerPrefs.SetInt("MaxLevels", 2);
		Host.Load(2);
		Host.Step();
		// With MaxLevels at 2, slots 1 to 3 stay open and slots 4 to 6 show locks, that is every
		// slot above MaxLevels + 1.
		for(int slot = 1; slot <= 6; slot++)
		{
			Assert.Equal(slot > 3, Play.Object("Lock" + slot).activeSelf);
		}
	}

	[Fact]
	public void MissionButtonsLoadUnlockedMissionsOnly()
	{
		Play.Begin(2);
		// With no saved MaxLevels, mission 2 is refused: the scene stays 2, currentMission stays 0
		// and only the click sound plays.
		Play.Do("click OnMission_2");
		Assert.Equal(2, Host.loadedLevel);
		Assert.Equal(0, Info.currentMission);
		Assert.Single(Play.Sounds());
		PlayerPrefs.SetInt("MaxLevels", 1);
		Host.Load(2);
		// With MaxLevels at 1, mission 3 is still refused, while mission 2 sets currentMission to
		// 1 and loads scene 3: mission n gives index n - 1 and is open while n - 1 is at most
		// MaxLevels.
		Play.Do("wait 0.1", "click OnMission_3");
		Assert.Equal(2, Host.loadedLevel);
		Play.Do("click OnMission_2");
		Assert.Equal(1, Info.currentMission);
		Assert.Equal(3, Host.loadedLevel);
	}

	[Fact]
	public void BackReturnsToTheMainMenuAfterHalfASecond()
	{
		Play.Begin(2);
		// Escape starts the return, which lands after more than 0.4 s and by 0.6 s.
		Play.Do("key escape", "wait 0.4");
		Assert.Equal(2, Host.loadedLevel);
		Play.Do("wait 0.2");
		Assert.Equal(1, Host.loadedLevel);
		Play.Begin(2);
		Play.Do("click OnReturnToMain", "wait 0.6");
		Assert.Equal(1, Host.loadedLevel);
	}

	[Fact]
	public void LoadingRestoresPerLevelStateThenLoadsTheMission()
	{
		Play.Begin();
		Info.currentMission = 3;
		Info.health = 5f;
		Info.levelFail = true;
		Info.pauseFlag = true;
		Info.currentWeaponType = GlobalInfo.WeaponType.Aoc;
		Info.currentBulletCount = 4;
		Host.Load(3);
		// A single step of the loading scene resets health, the flags and the weapon but keeps
		// currentMission, and the following step moves on to scene 4.
		Host.Step();
		Assert.Equal(100f, Info.health);
		Assert.False(Info.levelFail);
		Assert.False(Info.pauseFlag);
		Assert.Equal(GlobalInfo.WeaponType.M4, Info.currentWeaponType);
		Assert.Equal(3, Info.currentMission);
		Host.Step();
		Assert.Equal(4, Host.loadedLevel);
	}
}
