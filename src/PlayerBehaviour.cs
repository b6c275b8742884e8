/*
 * Drives the player's visual and combat feedback from shared MainGameInfo state. Update hides the
 * body meshes while the Aoc is aimed. LateUpdate spawns cartridge casings during a shot period and
 * writes the signed vertical aim angle for the M4, Ak47 and Aoc into m4_vertAngle. OnDamage lowers
 * the shared health and runs the HitAction screen effect, with hitAction letting only one effect
 * run at a time. Weapon swaps and grenade throws run as coroutines that act half a second after
 * the call.
 */
using UnityEngine;
using System.Collections;

public class PlayerBehaviour : MonoBehaviour {
	
	/// <summary>
	/// Seconds since the last casing. It is not reset when a shot period ends, so the next burst
	/// can drop a casing sooner.
	/// </summary>
	private float catridgeTimeCounter; 
	/// <summary>
	/// True while HitAction's one-second effect runs. During that time OnDamage still lowers health
	/// but skips the sound and splats.
	/// </summary>
	private bool hitAction = false;
	private int randIndex;  
	private AudioSource audioSource;
	private Vector3 flatAimedPos = Vector3.zero;
	
	public GameObject mgCatridge;
	public GameObject grenade;
	
	public Transform catridge_Pos;
	public Transform aoc_catridge_Pos;
	
	public Transform m4_shotPos;
	public Transform aoc_shotPos;
	public Transform grenadeThrowPos;
	
	public GameObject mainBlood;
	public GameObject[] hdBloodSplat;
	public GameObject noiseSplat;
	public GameObject bloodParticle;
	
	public AudioClip human_greande_Clip;
	public AudioClip human_Bullet_Hit;
	public AudioClip human_Death_Clip;
	
	// 1st mesh
	public GameObject[] weapon; // m4, 1st aoc
	public GameObject[] playerBody;
	
	private float flatAngleFromUp;
	private float aimAngleFromUp;
	
	// awake
	void Awake()
	{
	}
	
	// Use this for initialization
	IEnumerator Start () 
	{
		// audioSource stays null until the end of the first frame, when the main camera's
		// AudioSource is fetched.
		yield return new WaitForEndOfFrame();
		
		audioSource = Camera.main.GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Body meshes are hidden only while the Aoc is aimed. With any other weapon, or when not
		// aiming, they are shown again each frame.
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && GlobalInfo.MainGameInfo.aimFlag)
		{
			foreach(GameObject gb in playerBody)
			{
				gb.SetActive(false);
			}
		}
		else
		{
			foreach(GameObject gb in playerBody)
			{
				gb.SetActive(true);
			}
		}
	}
	
	// LateUpdate
	void LateUpdate()
	{
		// While sitting, paused, failed or completed, no casings spawn and m4_vertAngle keeps its
		// last value.
		if(GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
			return;
		
		if(GlobalInfo.MainGameInfo.shotPeriod && GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.White_Eage)
		{
			// mg catridge control
			catridgeTimeCounter += Time.deltaTime;
			
			// At 60 frames per second the counter first exceeds 0.2 after 13 frames, so a casing
			// drops about every 13 frames.
			if(catridgeTimeCounter > 0.2f)
			{
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					Instantiate(mgCatridge, catridge_Pos.position, Quaternion.identity);
				}
				else
				{
					Instantiate(mgCatridge, aoc_catridge_Pos.position, Quaternion.identity);
				}
				catridgeTimeCounter = 0f;
			}
		}
			
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4:
				// flatAimedPos is aimedPos flattened to the muzzle height, so the angle between the
				// two directions is the pure vertical aim. A target 10 ahead and 10 up gives 45.
				flatAimedPos = new Vector3(GlobalInfo.MainGameInfo.aimedPos.x, m4_shotPos.position.y, GlobalInfo.MainGameInfo.aimedPos.z);
				
				GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle((flatAimedPos - m4_shotPos.position).normalized, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
				
				
				flatAngleFromUp = Vector3.Angle(Vector3.up, (flatAimedPos - m4_shotPos.position).normalized);
				aimAngleFromUp = Vector3.Angle(Vector3.up, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
				
				// The level direction is 90 degrees from up, and a lower aim is further from up,
				// so the angle is negated. A target 10 ahead and 10 down gives 135 against 90, so
				// the result is -45.
				if(flatAngleFromUp < aimAngleFromUp)
				{
					GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
				}
				
				break;
			case GlobalInfo.WeaponType.Grenade:
				break;
			case GlobalInfo.WeaponType.Ak47:
				// Same signed-angle computation as the M4 case.
				flatAimedPos = new Vector3(GlobalInfo.MainGameInfo.aimedPos.x, m4_shotPos.position.y, GlobalInfo.MainGameInfo.aimedPos.z);
				
				GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle((flatAimedPos - m4_shotPos.position).normalized, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
				
				
				flatAngleFromUp = Vector3.Angle(Vector3.up, (flatAimedPos - m4_shotPos.position).normalized);
				aimAngleFromUp = Vector3.Angle(Vector3.up, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
				
				if(flatAngleFromUp < aimAngleFromUp)
				{
					GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
				}
				break;
			case GlobalInfo.WeaponType.RPG:
				break;
			case GlobalInfo.WeaponType.Aoc:
				flatAimedPos = new Vector3(GlobalInfo.MainGameInfo.aimedPos.x, m4_shotPos.position.y, GlobalInfo.MainGameInfo.aimedPos.z);
				
				GlobalInfo.MainGameInfo.m4_vertAngle = Vector3.Angle((flatAimedPos - m4_shotPos.position).normalized, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
				
				
				flatAngleFromUp = Vector3.Angle(Vector3.up, (flatAimedPos - m4_shotPos.position).normalized);
				aimAngleFromUp = Vector3.Angle(Vector3.up, (GlobalInfo.MainGameInfo.aimedPos - m4_shotPos.position).normalized);
				
				if(flatAngleFromUp < aimAngleFromUp)
				{
					GlobalInfo.MainGameInfo.m4_vertAngle = -GlobalInfo.MainGameInfo.m4_vertAngle;
				}
				break;
			case GlobalInfo.WeaponType.White_Eage:
				break;
			default:
				break;
		}		
	}
	
	// On grenade Throw
	void OnCharacterGrenadeThrow()
	{
		audioSource.PlayOneShot(human_greande_Clip);
		StartCoroutine(GrenadeThrowingDelay());
	}
	
	// on damge
	void OnDamage(float val)
	{
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelFail || GlobalInfo.MainGameInfo.levelComplete)
		{
			return;
		}
		
		// At 0 or below, where the level counts the player dead, further damage is ignored, so
		// the death clip plays only once.
		if(GlobalInfo.MainGameInfo.health <= 0f)
			return;
		
		GlobalInfo.MainGameInfo.health -= val;
		
		if(!hitAction)
		{
			audioSource.volume = 1f;
			audioSource.PlayOneShot(human_Bullet_Hit);
			StartCoroutine(HitAction());
			// Notifies other components on this GameObject of the hit. DontRequireReceiver avoids
			// an error when none of them handles it.
			SendMessage("OnCharacterHit", SendMessageOptions.DontRequireReceiver);
			
			hitAction = true;
		}
		
		// mainBlood is switched on below 50 health and is never switched off in this class.
		if(GlobalInfo.MainGameInfo.health < 50f)
		{
			mainBlood.SetActive(true);
		}
		
		// Example: health 4 and val 10 leave -6, so the death clip plays here and the guard above
		// drops every later call.
		if(GlobalInfo.MainGameInfo.health <= 0f)
		{
			audioSource.PlayOneShot(human_Death_Clip);
		}
	}
	
	// For White Eagle tripleShotMotion
	public void OnCharacterShotReleased()
	{
		// LateUpdate never spawns casings for the White_Eage, so each released shot drops one here
		// instead.
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.White_Eage)
		{
			Instantiate(mgCatridge, catridge_Pos.position, Quaternion.identity);
		}
	}
	
	// ChangeWeapon
	public void ChangeWeapon()
	{
		// Started by name, so StopCoroutine with the same string can cancel a pending swap.
		StartCoroutine("DelayChangeWeapon");
	}
	
	IEnumerator DelayChangeWeapon()
	{
		yield return new WaitForSeconds(0.5f);
		
		// Ak47 hides every weapon mesh, M4 shows weapon[0] and Aoc shows weapon[1]. Other types
		// leave the meshes as they are.
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47)
		{
			foreach(GameObject gb in weapon)
			{
				gb.SetActive(false);
			}
		}
		else if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
		{
			foreach(GameObject gb in weapon)
			{
				gb.SetActive(false);
			}
			weapon[0].SetActive(true);
		}
		else if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc)
		{
			foreach(GameObject gb in weapon)
			{
				gb.SetActive(false);
			}
			weapon[1].SetActive(true);
		}
	}
	
	// Hit Action
	IEnumerator HitAction()
	{
		// The integer Range excludes its upper bound, so the index is 0, 1 or 2 and hdBloodSplat
		// needs at least three entries.
		randIndex = Random.Range(0, 3);
		hdBloodSplat[randIndex].SetActive(true);
		noiseSplat.SetActive(true);
		
		if(hdBloodSplat[randIndex].GetComponent<TweenAlpha>() != null)
		{
			Destroy(hdBloodSplat[randIndex].GetComponent<TweenAlpha>());
		}
		
		if(noiseSplat.GetComponent<TweenAlpha>() != null)
		{
			Destroy(noiseSplat.GetComponent<TweenAlpha>());
		}
		
		// Destroy takes effect at the end of the frame, so waiting stops GetComponent below from
		// returning the old tween.
		yield return new WaitForEndOfFrame();
		
		hdBloodSplat[randIndex].AddComponent<TweenAlpha>();
		// The splat fades from half opacity to clear over one second, matching the wait that
		// follows.
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().from = 0.5f;
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().to = 0f;
		hdBloodSplat[randIndex].GetComponent<TweenAlpha>().duration = 1f;
		
		noiseSplat.AddComponent<TweenAlpha>();
		noiseSplat.GetComponent<TweenAlpha>().from = 0.2f;
		noiseSplat.GetComponent<TweenAlpha>().to = 0f;
		noiseSplat.GetComponent<TweenAlpha>().duration = 1f;
		
		bloodParticle.SetActive(true);
		
		yield return new WaitForSeconds(1f);
		
		bloodParticle.SetActive(false);
		hdBloodSplat[randIndex].SetActive(false);
		noiseSplat.SetActive(false);
		
		// Clearing the flag lets the next OnDamage call start a new effect.
		hitAction = false;
	}
	
	IEnumerator GrenadeThrowingDelay()
	{
		yield return new WaitForSeconds(0.5f);
			
		GameObject thrownGrenade = (GameObject) Instantiate(grenade, grenadeThrowPos.position, Quaternion.identity);
			
		// A single force of 7000 along the unit direction from the spawn point to targetPos. The
		// grenade prefab needs a Rigidbody.
		thrownGrenade.GetComponent<Rigidbody>().AddForce((GlobalInfo.MainGameInfo.targetPos - thrownGrenade.transform.position).normalized * 7000); 
	}
}
