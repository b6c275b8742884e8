/*
 * Drive whole missions through the Play and Host helpers, then check the static game state in
 * GlobalInfo.MainGameInfo, the scene objects and the animator. Each test loads a mission with
 * Play.Mission, which returns the GameManager. It then feeds scripted commands such as "move",
 * "fire down", "click" and "wait" through Play.Do, so that time passes between checks.
 * MainGameInfo is static, so each test changes the fields it relies on only after loading the
 * mission.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using Info = GlobalInfo.MainGameInfo;

public class MissionTests
{
	[Fact]
	public void MissionStartPlacesLoadsOutAndRunsTheBriefing()
	{
		// Mission index 2 with false as the second argument keeps the briefing running. The camera
		// sits 3 units behind the character, the M4 starts with 30 rounds and 3 grenades, the
		// clock starts just under 120, and only level member index 2 is active.
		GameManager game = Play.Mission(2, false);
		// Positions are compared as formatted strings, so differences smaller than the printed
		// precision still pass.
		Assert.Equal(new Vector3(100f, 0f, 0f).ToString(), game.mainCharacter.position.ToString());
		Assert.Equal(new Vector3(100f, 0f, -3f).ToString(), Camera.main.transform.position.ToString());
		Assert.Equal(30, Info.currentBulletCount);
		Assert.Equal(3, Info.currentGrenadeCount);
		Assert.Equal(GlobalInfo.WeaponType.M4, Info.currentWeaponType);
		Assert.InRange(Info.gameTime, 119f, 120f);
		Assert.Equal(new[] { false, false, true, false, false, false, false }, game.levelMembers.Select(g => g.activeSelf));
		Assert.True(Info.pauseFlag);
		// At 10.2 seconds into the briefing, the mission label and the touch controls are still
		// hidden. Half a second later both appear, the character controller is enabled and pause
		// is lifted.
		Host.Run(10.2f);
		Assert.False(game.missionNumber.gameObject.activeInHierarchy);
		Assert.False(game.myTouchController.gameObject.activeSelf);
		Host.Run(0.5f);
		// The label is one more than the index: index 2 shows "Mission 3" and index 0 below shows
		// "Mission 1".
		Assert.Equal("Mission 3", game.missionNumber.text);
		Assert.True(game.missionNumber.gameObject.activeInHierarchy);
		Assert.True(game.myTouchController.gameObject.activeSelf);
		Assert.True(game.mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled);
		Assert.False(Info.pauseFlag);
		// With the default second argument the briefing is already over, so pause is off and
		// Briefing1 is inactive straight away.
		game = Play.Mission(0);
		Assert.Equal("Mission 1", game.missionNumber.text);
		Assert.False(Info.pauseFlag);
		Assert.False(Play.Object("Briefing1").activeSelf);
	}

	[Fact]
	public void StickAndLookSetSpeedsSoundAndAnimator()
	{
		Play.Mission(1);
		// Stick and look input are expected to come out scaled. Stick x 1 becomes 0.5 and y 0.5
		// becomes 0.25, look x 20 comes out as 1, and look y -0.5 becomes -0.05.
		Play.Do("move 1 0.5", "look 20 -0.5", "wait 0.1");
		Assert.Equal(0.5f, Info.chHor_Speed);
		Assert.Equal(0.25f, Info.chVer_Speed);
		Assert.Equal(1f, Info.scrHor_Speed);
		Assert.Equal(-0.05f, Info.scrVer_Speed, 4);
		// The animator gets a magnitude of 1 together with the halved stick axes, while the
		// camera's audio source plays the running clip.
		Assert.Equal(1f, Play.Animator.GetFloat("InputMagnitude"));
		Assert.Equal(0.25f, Play.Animator.GetFloat("Vertical"));
		Assert.Equal(0.5f, Play.Animator.GetFloat("Horizontal"));
		AudioSource audio = Camera.main.GetComponent<AudioSource>();
		Assert.True(audio.isPlaying);
		Assert.Equal("running", audio.clip.name);
		// A stick value of 4 still yields 1, so horizontal speed tops out at 1. Releasing the
		// stick stops the running sound and zeroes the magnitude.
		Play.Do("move 4 0", "wait 0.1");
		Assert.Equal(1f, Info.chHor_Speed);
		Play.Do("move 0 0", "wait 0.1");
		Assert.False(audio.isPlaying);
		Assert.Equal(0f, Play.Animator.GetFloat("InputMagnitude"));
	}

	[Fact]
	public void AimTogglesTheCrosshairWhichTurnsRedOverAnEnemy()
	{
		Play.Mission(1);
		// Aiming shows the crosshair in red (r 0.8, g 0.1) while the animal is in the line of
		// sight. The target point sits at x 50 between z 4 and 15, and the aim point is at z 297.
		Play.Do("click OnAimPressed", "wait 0.1");
		Assert.True(Info.aimFlag);
		UISprite cross = Play.Object("AimSprite").GetComponent<UISprite>();
		Assert.True(cross.gameObject.activeInHierarchy);
		Assert.Equal(0.8f, cross.color.r);
		Assert.Equal(0.1f, cross.color.g);
		Assert.Equal(50f, Info.targetPos.x);
		Assert.InRange(Info.targetPos.z, 4f, 15f);
		Assert.Equal(297f, Info.aimedPos.z, 3);
		// The vertical aim angle is negative and passes unchanged into the animator's VerAimAngle.
		Assert.True(Info.m4_vertAngle < 0f);
		Assert.Equal(Info.m4_vertAngle, Play.Animator.GetFloat("VerAimAngle"));
		// With the animal's collider off, nothing is hit: green rises to 1 and the target point
		// moves out to z 75. A second aim press hides the crosshair again.
		Play.Object("Animal").GetComponent<CapsuleCollider>().enabled = false;
		Play.Do("wait 0.1");
		Assert.Equal(1f, cross.color.g);
		Assert.Equal(75f, Info.targetPos.z, 3);
		Play.Do("click OnAimPressed");
		Assert.False(cross.gameObject.activeSelf);
	}

	[Fact]
	public void HoldingFireSpendsRoundsHitsAndRefillsWhenEmpty()
	{
		Play.Mission(1);
		AnimalBehaviour animal = Play.Object("Animal").GetComponent<AnimalBehaviour>();
		// Holding fire for one second spends 3 rounds (30 to 27), each with a shot sound. All
		// three hit, taking the animal to 40 health, so each hit removes 20.
		Play.Do("fire down", "wait 1");
		Assert.Equal(27, Info.currentBulletCount);
		Assert.Equal(3, Play.Sounds().Count(s => s == "m16_shot"));
		Assert.Equal(40f, animal.health);
		Assert.True(Play.Object("BulletTrail").activeSelf);
		Assert.True(Play.Animator.GetBool("IsShoot"));
		// Shells are only checked as at least four, so the test does not depend on the exact
		// ejection count.
		Assert.True(Play.Count("Shell(Clone)") >= 4);
		// With the collider off, the next shot lands in the ground and leaves one SandImpact
		// within 0.3 seconds.
		animal.GetComponent<CapsuleCollider>().enabled = false;
		Play.Do("wait 0.3");
		Assert.Equal(1, Play.Count("SandImpact(Clone)"));
		Play.Do("fire up", "wait 0.1");
		Assert.False(Play.Animator.GetBool("IsShoot"));
		Assert.False(Play.Object("BulletTrail").activeSelf);
		// With one round left, firing for 0.7 seconds spends it, giving the second SandImpact. The
		// empty magazine then starts a reload that refills to 30, plays the reload sound and ends
		// the firing period.
		Info.currentBulletCount = 1;
		Play.Do("fire down", "wait 0.7");
		Assert.Equal(30, Info.currentBulletCount);
		Assert.Equal(2, Play.Count("SandImpact(Clone)"));
		Assert.Contains("reload", Play.Sounds());
		Assert.True(Info.reloading);
		Assert.False(Info.shotPeriod);
	}

	[Fact]
	public void ReloadRefillsAndClearsAfterASecond()
	{
		Play.Mission(1);
		// A manual reload from 10 rounds refills to 30 at once. The reloading flag and IsReload
		// stay set for one second and are clear after it.
		Info.currentBulletCount = 10;
		Play.Do("click OnReloadButtonPressed");
		Assert.Equal(30, Info.currentBulletCount);
		Assert.Contains("reload", Play.Sounds());
		Assert.True(Info.reloading);
		Assert.True(Play.Animator.GetBool("IsReload"));
		Play.Do("wait 1");
		Assert.False(Info.reloading);
		Assert.False(Play.Animator.GetBool("IsReload"));
	}

	[Fact]
	public void SwitchWeaponShowsTheAocAndItsScope()
	{
		Play.Mission(1);
		// Switching also refills the magazine from 12 to 30, and the weapon type changes at once.
		// The M4 model stays visible until about half a second has passed and the switch flag has
		// cleared.
		Info.currentBulletCount = 12;
		Play.Do("click OnSwitchWeapon");
		Assert.Equal(GlobalInfo.WeaponType.Aoc, Info.currentWeaponType);
		Assert.Equal(30, Info.currentBulletCount);
		Assert.True(Play.Object("M4").activeSelf);
		Play.Do("wait 0.5");
		Assert.False(Play.Object("M4").activeSelf);
		Assert.True(Play.Object("Aoc").activeSelf);
		Assert.False(Info.switchWeapon);
		// Aiming with the Aoc shows its own scope instead of the crosshair and hides the body.
		// Switching back and waiting 0.6 seconds restores the M4 and the body.
		Play.Do("wait 0.1", "click OnAimPressed", "wait 0.1");
		Assert.True(Play.Object("AocAim").activeSelf);
		Assert.False(Play.Object("AimSprite").activeSelf);
		Assert.False(Play.Object("Body").activeSelf);
		Play.Do("click OnSwitchWeapon", "wait 0.6");
		Assert.Equal(GlobalInfo.WeaponType.M4, Info.currentWeaponType);
		Assert.True(Play.Object("M4").activeSelf);
		Assert.True(Play.Object("Body").activeSelf);
	}

	[Fact]
	public void CrouchTogglesAndBlocksOtherActionsForASecond()
	{
		Play.Mission(1);
		// Crouching sets the action flag that blocks other actions, and the flag clears after one
		// second.
		Play.Do("wait 0.1", "click OnSitPressed");
		Assert.True(Info.sitFlag);
		Assert.True(Play.Animator.GetBool("IsCrouch"));
		Assert.True(Info.animActionFlag);
		Play.Do("wait 1");
		Assert.False(Info.animActionFlag);
		// Once the flag is clear, 0.4 seconds of fire works again. The animal's collider is off,
		// so its health stays at 100 and the shot leaves one SandImpact. A second sit press stands
		// the character up.
		Play.Object("Animal").GetComponent<CapsuleCollider>().enabled = false;
		Play.Do("fire down", "wait 0.4", "fire up");
		Assert.Equal(100f, Play.Object("Animal").GetComponent<AnimalBehaviour>().health);
		Assert.Equal(1, Play.Count("SandImpact(Clone)"));
		Play.Do("click OnSitPressed");
		Assert.False(Info.sitFlag);
		Assert.False(Play.Animator.GetBool("IsCrouch"));
	}

	[Fact]
	public void GrenadeIsThrownTowardTheTarget()
	{
		Play.Mission(1);
		// Mission index 1 starts with two grenades, as RuleTests also expects, so one throw leaves
		// one.
		Play.Do("click OnGrenadeThrow");
		Assert.Equal(1, Info.currentGrenadeCount);
		Assert.Contains("grenade_throw", Play.Sounds());
		Assert.True(Play.Animator.GetBool("IsGrenade"));
		// The grenade does not exist at 0.4 seconds and appears by 0.6. It is placed at
		// GrenadeThrowPos with a speed of 140, pointing mostly along +z, and IsGrenade is clear by
		// 1.1 seconds.
		Play.Do("wait 0.4");
		Assert.Equal(0, Play.Count("Grenade(Clone)"));
		Play.Do("wait 0.2");
		GameObject grenade = Play.Object("Grenade(Clone)");
		Assert.Equal(Play.Object("GrenadeThrowPos").transform.position.ToString(), grenade.transform.position.ToString());
		Vector3 velocity = grenade.GetComponent<Rigidbody>().velocity;
		Assert.Equal(140f, velocity.magnitude, 2);
		Assert.True(velocity.z > 130f);
		Play.Do("wait 0.5");
		Assert.False(Play.Animator.GetBool("IsGrenade"));
	}

	[Fact]
	public void MeleeStrikesANearbyEnemy()
	{
		Play.Mission(1);
		// The first press plays no melee sound. By four seconds the animal has closed in (the bite
		// test sees its first bite by 4.5 seconds), so the same press now strikes.
		Play.Do("click OnMeleeAttacking");
		Assert.DoesNotContain("melee", Play.Sounds());
		Play.Do("wait 4", "click OnMeleeAttacking");
		Assert.Contains("melee", Play.Sounds());
		Assert.True(Play.Animator.GetBool("IsMelee"));
		Play.Do("wait 1");
		Assert.False(Play.Animator.GetBool("IsMelee"));
		Assert.False(Info.meleeAttackingFlag);
	}

	[Fact]
	public void EscapePausesAndResumes()
	{
		GameManager game = Play.Mission(1);
		// Escape pauses the game: the pause panel replaces the main UI, the camera audio is muted
		// and the clock does not move during a second of waiting.
		Play.Do("key escape");
		Assert.True(Info.pauseFlag);
		Assert.True(game.pausePanel.activeSelf);
		Assert.False(game.mainUIPanel.activeSelf);
		Assert.Equal(0f, Camera.main.GetComponent<AudioSource>().volume);
		float time = Info.gameTime;
		Play.Do("wait 1");
		Assert.Equal(time, Info.gameTime);
		// Resuming is delayed: pause is still on 0.4 seconds after the second escape and is off by
		// 0.6.
		Play.Do("key escape", "wait 0.4");
		Assert.True(Info.pauseFlag);
		Play.Do("wait 0.2");
		Assert.False(Info.pauseFlag);
		Assert.False(game.pausePanel.activeSelf);
		Assert.True(game.mainUIPanel.activeSelf);
	}

	[Fact]
	public void HudShowsAmmoHealthAndTime()
	{
		GameManager game = Play.Mission(1);
		// Health 60 fills both the bar and the sprite to 0.6, which matches health divided by 100.
		// After 1.1 seconds the clock label reads 118.
		Info.health = 60f;
		Play.Do("wait 1.1");
		Assert.Equal("30/30", game.bulletAmmo_Label.text);
		Assert.Equal("118", game.time_Label.text);
		Assert.Equal(0.6f, game.healthBar.value, 4);
		Assert.Equal(0.6f, game.healthSprite.fillAmount, 4);
		// Negative health shows as an empty bar, not a negative fill. The second ammo number
		// follows the weapon type: 30 for the M4 and 7 for White_Eage. Host.Step advances one step
		// so that the labels refresh.
		Info.health = -10f;
		Info.currentWeaponType = GlobalInfo.WeaponType.White_Eage;
		Host.Step();
		Assert.Equal(0f, game.healthBar.value);
		Assert.Equal("30/7", game.bulletAmmo_Label.text);
	}

	[Fact]
	public void BitesHurtThePlayerWithSoundSplatsAndHitPose()
	{
		Play.Mission(1);
		// The first bite, within 4.5 seconds, drops health to 90. It plays the hit sound and shows
		// the hit pose, the noise splat and exactly one blood splat, which fades from alpha 0.5.
		Play.Do("wait 4.5");
		Assert.Equal(90f, Info.health);
		Assert.Contains("hit", Play.Sounds());
		Assert.True(Play.Animator.GetBool("IsHit"));
		Assert.True(Play.Object("NoiseSplat").activeSelf);
		GameObject splat = Host.Objects.Single(o => o.name.StartsWith("BloodSplat") && o.activeSelf);
		Assert.Equal(0.5f, splat.GetComponent<TweenAlpha>().from);
		Assert.False(Play.Object("MainBlood").activeSelf);
		// Damage of 45 leaves 45 health and turns on MainBlood, which was still off at 90. Another
		// 50 takes health below zero and plays the death sound.
		Play.Object("Player").SendMessage("OnDamage", 45f, SendMessageOptions.DontRequireReceiver);
		Assert.True(Play.Object("MainBlood").activeSelf);
		Play.Object("Player").SendMessage("OnDamage", 50f, SendMessageOptions.DontRequireReceiver);
		Assert.Contains("death", Play.Sounds());
	}

	[Fact]
	public void ClearingTheGroupWinsAndTheSixthMissionEndsTheGame()
	{
		GameManager game = Play.Mission(1);
		// Two seconds of fire kill the animal. 6.5 seconds later the level is complete with the
		// success sound, but the clear panel appears only three seconds after that, and
		// currentMission becomes 2.
		Play.Do("fire down", "wait 2", "fire up", "wait 6.5");
		Assert.True(Info.levelComplete);
		Assert.Contains("success", Play.Sounds());
		Assert.False(game.clearPanel.activeSelf);
		Play.Do("wait 3");
		Assert.True(game.clearPanel.activeSelf);
		Assert.Equal(2, Info.currentMission);
		// Index 5 is the last mission. Winning it shows the final briefing with currentMission 6.
		// Ten seconds later the coming-soon panel appears instead of the clear panel, and
		// currentMission is back at 5.
		game = Play.Mission(5);
		Play.Do("fire down", "wait 2", "fire up", "wait 9.5");
		Assert.True(game.finalMissionBriefingObject.activeSelf);
		Assert.Equal(6, Info.currentMission);
		Play.Do("wait 10");
		Assert.True(game.comingSoonPanel.activeSelf);
		Assert.False(game.clearPanel.activeSelf);
		Assert.Equal(5, Info.currentMission);
	}

	[Fact]
	public void RunningOutOfTimeOrHealthFailsTheMission()
	{
		GameManager game = Play.Mission(1);
		// With 1.5 seconds left, waiting 1.1 seconds runs the clock out and fails the mission with
		// the no-time message. The fail panel follows three seconds later.
		Info.gameTime = 1.5f;
		Play.Do("wait 1.1");
		Assert.True(Info.levelFail);
		Assert.True(game.level_Fails_no_Time.gameObject.activeSelf);
		Assert.Contains("failure", Play.Sounds());
		Play.Do("wait 3");
		Assert.True(game.failPanel.activeSelf);
		game = Play.Mission(1);
		// Zero health fails the mission with the no-health message and hides the character.
		Info.health = 0f;
		Play.Do("wait 1.1");
		Assert.True(game.level_Fails_no_Health.gameObject.activeSelf);
		Assert.False(game.mainCharacter.gameObject.activeSelf);
		Play.Do("wait 3");
		Assert.True(game.failPanel.activeSelf);
	}

	[Fact]
	public void ResultButtonsSaveProgressAndLoadTheirScene()
	{
		Play.Mission(1);
		// After a win, the main menu button saves MaxLevels as 2 and loads scene 1 about a second
		// later.
		Play.Do("fire down", "wait 2", "fire up", "wait 10", "click OnMainMenuButtonPressed", "wait 1.1");
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevels"));
		Assert.Equal(1, Host.loadedLevel);
		Play.Mission(1);
		Info.gameTime = 1f;
		// After a timeout, replay loads scene 4, keeps currentMission at 1 and clears the fail
		// flag. Winning index 2 and pressing next saves MaxLevels 3 and loads scene 4 with
		// currentMission 3.
		Play.Do("wait 4", "click OnReplayButtonPressed", "wait 1.1");
		Assert.Equal(4, Host.loadedLevel);
		Assert.Equal(1, Info.currentMission);
		Assert.False(Info.levelFail);
		Play.Mission(2);
		Play.Do("fire down", "wait 2", "fire up", "wait 10", "click OnNextLevelPressed", "wait 1.1");
		Assert.Equal(3, PlayerPrefs.GetInt("MaxLevels"));
		Assert.Equal(4, Host.loadedLevel);
		Assert.Equal(3, Info.currentMission);
	}
}
