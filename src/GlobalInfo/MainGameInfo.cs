/*
 * Static game state shared between scenes and scripts. The fields keep their values across
 * Application.LoadLevel calls. LevelSelectBehaviour writes the mission index, and LoadingBehaviour
 * restores most combat fields before gameplay. PlayerBehaviour writes health and the signed aim
 * angle, and the main menu toggles soundFlag. Nothing here is saved to disk, so every value
 * returns to its initializer when the app restarts.
 */
using UnityEngine;

namespace GlobalInfo
{
	public static class MainGameInfo
	{
		public static bool leadboltFlag = false;
		public static float chHor_Speed = 0f;
		public static float chVer_Speed = 0f; 
		public static float scrHor_Speed = 0f;
		public static float scrVer_Speed = 0f;
		/// <summary>
		/// Signed degrees between level and actual aim, written by PlayerBehaviour. The value is
		/// negative when the aim point is below the muzzle.
		/// </summary>
		public static float m4_vertAngle = 0f;
		public static float whiteEagle_vertAngle = 0f;
		/// <summary>
		/// Starts at 100. PlayerBehaviour.OnDamage subtracts from it and treats 0 or below as dead.
		/// </summary>
		public static float health = 100f;
		public static float gameTime = 0f;
		public static float distanceToTarget = 0f;
		public static  bool fireLaunchedFlag = false;
		public static  bool pauseFlag = false;
		public static  bool aimFlag = false;
		public static  bool shotPeriod = false;
		public static  bool sitFlag = false;
		public static  bool reloading = false;
		public static  bool clearEnemies = false;
		public static  bool vehicleExplosionFlag = false;
		public static  bool meleeAttackingFlag = false;
		public static  bool animActionFlag = false;
		public static  bool levelComplete = false;
		public static  bool levelFail = false;
		public static  bool switchWeapon = false;
		public static  bool aimReady = false;
		public static  bool specialCam = false;
		public static  bool autoAim = false;
		public static  bool readyToShot = false;
		public static Vector2 crossHair_Pos = Vector2.zero;
		public static int bulletCounter = 0;
		public static int grenadeCount = 0;
		public static int currentBulletCount = 0;
		public static int currentGrenadeCount = 0;
		/// <summary>
		/// Zero-based mission index set by the select screen, from 0 for mission 1 up to 6 for
		/// mission 7.
		/// </summary>
		public static int currentMission = 0;
		public static int destroyedVehicleCount = 0;
		public static int maxLevelIndex;
		public static Vector3 targetPos = Vector3.zero;
		public static Vector3 aimedPos = Vector3.zero;
		public static WeaponType currentWeaponType = WeaponType.M4;
		
		public static float m4_Health_Damage = 3f;
		public static float ak_Health_Damage = 2.5f;
		public static float white_Health_Damage = 10f;
		public static float grenade_Health_Damage = 100f;
		
		public static bool soundFlag = true;
		public static bool musicFlag = true;
		public static bool isInTrigger = false;
		public static int killedNumber = 0;
	}
}
