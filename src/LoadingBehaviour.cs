/*
 * Loading step that restores the combat state in MainGameInfo to starting values and then loads
 * scene 4.
 */
using UnityEngine;

public class LoadingBehaviour : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Reset must run before LoadLevel, so the loaded scene reads fresh health, counters and
		// flags rather than those left from an earlier mission.
		Reset ();
		Application.LoadLevel(4);
	}
	
	void Update () 
	{
	
	}
	
	/// <summary>
	/// Restores most shared fields to their initializers. Fields not touched here, such as
	/// currentMission, soundFlag, killedNumber and ak_Health_Damage, keep their current values. A
	/// mission index set before this scene therefore carries into the next one.
	/// </summary>
	void Reset()
	{
		GlobalInfo.MainGameInfo.chHor_Speed = 0f;
		GlobalInfo.MainGameInfo.chVer_Speed = 0f; 
		GlobalInfo.MainGameInfo.scrHor_Speed = 0f;
		GlobalInfo.MainGameInfo.scrVer_Speed = 0f;
		GlobalInfo.MainGameInfo.m4_vertAngle = 0f;
		GlobalInfo.MainGameInfo.whiteEagle_vertAngle = 0f;
		// Health returns to 100, the full value that OnDamage counts down from.
		GlobalInfo.MainGameInfo.health = 100f;
		GlobalInfo.MainGameInfo.gameTime = 0f;
		GlobalInfo.MainGameInfo.distanceToTarget = 0f;
		GlobalInfo.MainGameInfo.fireLaunchedFlag = false;
		GlobalInfo.MainGameInfo.pauseFlag = false;
		GlobalInfo.MainGameInfo.aimFlag = false;
		GlobalInfo.MainGameInfo.shotPeriod = false;
		GlobalInfo.MainGameInfo.sitFlag = false;
		GlobalInfo.MainGameInfo.reloading = false;
		GlobalInfo.MainGameInfo.vehicleExplosionFlag = false;
		GlobalInfo.MainGameInfo.meleeAttackingFlag = false;
		GlobalInfo.MainGameInfo.animActionFlag = false;
		GlobalInfo.MainGameInfo.levelComplete = false;
		GlobalInfo.MainGameInfo.aimReady = false;
		GlobalInfo.MainGameInfo.specialCam = false;
		GlobalInfo.MainGameInfo.autoAim = false;
		GlobalInfo.MainGameInfo.readyToShot = false;
		GlobalInfo.MainGameInfo.crossHair_Pos = Vector2.zero;
		GlobalInfo.MainGameInfo.bulletCounter = 0;
		GlobalInfo.MainGameInfo.grenadeCount = 0;
		GlobalInfo.MainGameInfo.currentBulletCount = 0;
		GlobalInfo.MainGameInfo.currentGrenadeCount = 0;
		GlobalInfo.MainGameInfo.destroyedVehicleCount = 0;
		GlobalInfo.MainGameInfo.clearEnemies = false;
		GlobalInfo.MainGameInfo.targetPos = Vector3.zero;
		GlobalInfo.MainGameInfo.switchWeapon = false;
		GlobalInfo.MainGameInfo.aimedPos = Vector3.zero;
		GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		
		GlobalInfo.MainGameInfo.m4_Health_Damage = 3f;
		GlobalInfo.MainGameInfo.white_Health_Damage = 10f;
		GlobalInfo.MainGameInfo.grenade_Health_Damage = 100f;
		
		GlobalInfo.MainGameInfo.readyToShot = false;
		
		GlobalInfo.MainGameInfo.levelFail = false;
	}
}
