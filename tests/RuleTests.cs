/*
 * Check that player actions are refused while paused, busy, reloading, out of rounds or out of
 * grenades, and that a failure found in the same check as a win blocks the win. Each test sets the
 * counts it needs after the mission loads, issues the refused commands and then asserts that
 * nothing changed.
 */
using UnityEngine;
using Xunit;
using Info = GlobalInfo.MainGameInfo;

public class RuleTests
{
	[Fact]
	public void ActionsAreRefusedWhilePaused()
	{
		Play.Mission(1);
		Info.currentBulletCount = 10;
		// Every action is pressed after escape. Only button sounds may play, the magazine stays at
		// 10 and the grenade count stays at its starting 2.
		Play.Do("key escape", "click OnReloadButtonPressed", "click OnSwitchWeapon", "click OnGrenadeThrow", "click OnSitPressed", "click OnAimPressed", "click OnMeleeAttacking", "fire down", "wait 0.5");
		Assert.Equal(10, Info.currentBulletCount);
		Assert.Equal(GlobalInfo.WeaponType.M4, Info.currentWeaponType);
		Assert.Equal(2, Info.currentGrenadeCount);
		Assert.False(Info.sitFlag || Info.aimFlag || Info.shotPeriod || Info.meleeAttackingFlag);
		Assert.Empty(Play.Sounds().FindAll(s => s != "button"));
	}

	[Fact]
	public void ActionsAreRefusedWhileBusyOrReloading()
	{
		Play.Mission(1);
		// The crouch sets the busy flag, so the switch, throw and aim pressed right after it are
		// all refused.
		Play.Do("click OnSitPressed", "click OnSwitchWeapon", "click OnGrenadeThrow", "click OnAimPressed");
		Assert.Equal(GlobalInfo.WeaponType.M4, Info.currentWeaponType);
		Assert.Equal(2, Info.currentGrenadeCount);
		Assert.False(Info.aimFlag);
		Play.Do("wait 1", "click OnSitPressed", "wait 1");
		Info.currentBulletCount = 10;
		// The first reload succeeds. The second, with the count lowered to 10 again, is refused
		// while reloading, as are fire, grenade, switch and sit, which leaves a single reload
		// sound.
		Play.Do("click OnReloadButtonPressed");
		Info.currentBulletCount = 10;
		Play.Do("click OnReloadButtonPressed", "fire down", "click OnGrenadeThrow", "click OnSwitchWeapon", "click OnSitPressed");
		Assert.Single(Play.Sounds().FindAll(s => s == "reload"));
		Assert.False(Info.shotPeriod);
		Assert.Equal(2, Info.currentGrenadeCount);
		Assert.Equal(GlobalInfo.WeaponType.M4, Info.currentWeaponType);
		Assert.False(Info.sitFlag);
	}

	[Fact]
	public void ReloadAndFireAreRefusedWhenFullFiringOrEmpty()
	{
		Play.Mission(1);
		// Reload is refused at a full 30 rounds and while firing, and fire is refused with 0
		// rounds.
		Play.Do("click OnReloadButtonPressed");
		Assert.False(Info.reloading);
		Info.currentBulletCount = 20;
		Play.Do("fire down", "wait 0.1", "click OnReloadButtonPressed");
		Assert.False(Info.reloading);
		Assert.Equal(20, Info.currentBulletCount);
		Play.Do("fire up", "wait 0.1");
		Info.currentBulletCount = 0;
		Play.Do("fire down", "wait 0.5");
		Assert.False(Info.shotPeriod);
		Assert.False(Play.Animator.GetBool("IsShoot"));
		Assert.DoesNotContain("m16_shot", Play.Sounds());
	}

	[Fact]
	public void GrenadeIsRefusedWithNoneLeft()
	{
		Play.Mission(1);
		// A count of -1 refuses the throw and comes out as 0, with no throw sound and no grenade.
		Info.currentGrenadeCount = -1;
		Play.Do("click OnGrenadeThrow", "wait 1");
		Assert.Equal(0, Info.currentGrenadeCount);
		Assert.DoesNotContain("grenade_throw", Play.Sounds());
		Assert.Equal(0, Play.Count("Grenade(Clone)"));
	}

	[Fact]
	public void AFailInTheSameCheckAsTheWinBlocksTheWin()
	{
		GameManager game = Play.Mission(1);
		// Destroying the animal empties the enemy group while zero health fails in the same wait.
		// Only the fail panel shows, and escape no longer opens the pause panel.
		Object.Destroy(Play.Object("Animal"));
		Info.health = 0f;
		Play.Do("wait 5");
		Assert.True(Info.levelFail);
		Assert.True(game.failPanel.activeSelf);
		Assert.False(game.clearPanel.activeSelf);
		Assert.DoesNotContain("success", Play.Sounds());
		Play.Do("key escape");
		Assert.False(game.pausePanel.activeSelf);
	}
}
