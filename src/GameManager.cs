/*
 * Runs one mission of a touch-controlled third-person shooter scene. Awake places the character
 * and camera for the mission index held in the shared GlobalInfo.MainGameInfo object, and Start
 * sets the loadout and begins a briefing that times out or is skipped by a tap. After that, Update
 * reads touch input, fires rounds at whatever the screen-centre raycast hits, refreshes the ammo,
 * health and time labels, and about once a second checks for a win or a loss. Nearly all game
 * state lives in GlobalInfo.MainGameInfo, which the button handlers and the character scripts also
 * read and write, and pauseFlag stops play whenever it is set. A win runs LevelCleared and a loss
 * runs TimesUp or Death; the end-panel buttons then load another scene after one second.
 */
using UnityEngine;
using System.Collections;

public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set when a White_Eage round fires in OnShotReleased and cleared by WhiteEagleDelay one
	/// second later. While it is set, further fire releases spend no round.
	/// </summary>
	private bool whiteEagleActionFlag = false;
	/// <summary>
	/// Set only by LevelCleared after the last mission and reset in Start. OnReplayButtonPressed
	/// reads it to decide whether to step currentMission back.
	/// </summary>
	private bool finalMission = false;

	/// <summary>
	/// Grows on every unpaused frame, and nothing in this class resets it. After the first
	/// shot_Range seconds of play, readyToShot is set true on every frame.
	/// </summary>
	private float shotTimeCount;
	/// <summary>
	/// Paces automatic fire during a burst. Each time it reaches shot_Range it returns to zero and
	/// one round, or one reload, is processed. With the default 0.3 that is about 3.3 rounds per
	/// second.
	/// </summary>
	private float shotDelay_Time;
	/// <summary>
	/// Holds the win and loss checks to about once per second of unpaused play.
	/// </summary>
	private float checkLevelTime;
	/// <summary>
	/// Health clamped to 0..100, then scaled to 0..1 for both the health bar and the sprite fill.
	/// </summary>
	private float uiDisplayValue;
	/// <summary>
	/// Remaining time with negatives clamped to zero, used only for the time label.
	/// </summary>
	private float uiTimeValue;
	/// <summary>
	/// Set when CheckLevelObjectives accepts a win. OnReplayButtonPressed uses it to tell a replay
	/// after a win from a replay after a loss.
	/// </summary>
	private bool missionSuccess;

	/// <summary>
	/// Supplies every in-game axis and the fire button. Its GameObject is deactivated whenever play
	/// is paused, won or lost.
	/// </summary>
	public TouchController myTouchController;

	/// <summary>
	/// Receives commands through SendMessage with DontRequireReceiver, so a command with no
	/// matching method is dropped without error.
	/// </summary>
	public Transform mainCharacter;

	public GameObject typewriterEffect;

	public GameObject eagleBulletTrail;
	/// <summary>
	/// Shown on fire press when the weapon is M4. Hidden on release for any weapon except Aoc, and
	/// whenever aiming is toggled off.
	/// </summary>
	public GameObject bulletTrail;
	public GameObject bulletParticle;
	/// <summary>
	/// Shown on fire press for any weapon other than M4 that reaches the mission switch. Hidden on
	/// release only when the weapon is Aoc.
	/// </summary>
	public GameObject aocBulletTrail;
	public GameObject aocBulletParticle;

	public GameObject heliBulletTrail;
	public GameObject heliBulletParticle;

	/// <summary>
	/// Impact prefabs are picked by the tag of the hit collider: Sand uses the concrete prefab,
	/// Metal the metal one and Wood the wood one. Each is spawned 0.3 units above the hit point.
	/// </summary>
	public GameObject concreteImpactParticle;
	public GameObject metalImpactParticle;
	public GameObject woodImpactParticle;
	public GameObject railwaystationImpactParticle;

	public GameObject cameraHandler;

	/// <summary>
	/// One entry per mission index, and Start activates only the current one. A mission counts as
	/// complete once this object's transform has no children left.
	/// </summary>
	public GameObject[] levelMembers;
	public GameObject[] levelEnvironment;

	public GameObject miniMap;

	public GameObject aimSprite;

	/// <summary>
	/// Hidden by OnObjectiveLabelActionFinished.
	/// </summary>
	public GameObject objectiveCompleteLabel;

	/// <summary>
	/// mainUIPanel is the in-game HUD and is shown only while play runs. The other panels appear
	/// over backgroundPanel through TweenAlpha fades.
	/// </summary>
	public GameObject mainUIPanel;
	public GameObject pausePanel;
	public GameObject clearPanel;
	public GameObject failPanel;
	public GameObject backgroundPanel;
	public GameObject comingSoonPanel;

	public GameObject bottomRightPanel;

	/// <summary>
	/// Shows "Mission N", where N is the index plus one. For example, index 0 shows "Mission 1".
	/// </summary>
	public UILabel missionNumber;
	
	public UILabel bulletAmmo_Label;
	public UILabel time_Label;
	/// <summary>
	/// CheckLevelFailure shows one of these two labels, depending on whether health or time ran
	/// out.
	/// </summary>
	public UILabel level_Fails_no_Health;
	public UILabel level_Fails_no_Time;

	public UISlider healthBar;

	public GameObject switchWeaponButton;

	/// <summary>
	/// Shown from the moment a win is accepted until LevelCleared brings up the next panel.
	/// </summary>
	public GameObject blackPanel;

	/// <summary>
	/// Start replaces this with the scene object named ButtonSound and parents it to the main
	/// camera. The button handlers play its AudioSource.
	/// </summary>
	public GameObject buttonSoundObject;
	public GameObject finalMissionBriefingObject;

	public GameObject finalActionCamera;

	/// <summary>
	/// Spawn transforms indexed by mission. Awake copies both position and rotation from the
	/// current entry.
	/// </summary>
	public Transform[] initPos;

	public UIBasicSprite healthSprite;

	public GameObject aocAim;

	public GameObject actionCamera;

	/// <summary>
	/// One briefing camera and one briefing UI per mission index. Both are shown during the
	/// briefing and hidden when it ends or is skipped.
	/// </summary>
	public GameObject[] missionBriefingsCam;
	public GameObject[] missionBriefingsUI;

	public AudioClip human_m16_singleShot;
	public AudioClip human_Scope_singleShot;
	public AudioClip helicopterSound;
	public AudioClip human_greande_Attacking;

	public AudioClip human_running_Sound;

	public AudioClip human_meleeAttacking;

	public AudioClip human_reloading;

	public AudioClip human_Scope_reloading;

	public AudioClip levelSuccess;
	public AudioClip levelFailure;

	// Private Variables
	
	Ray tpCenterScreenRay;
	
	/// <summary>
	/// Latches a win so the win sequence in CheckLevelObjectives runs only once.
	/// </summary>
	bool levelFinished = false;
	
	/// <summary>
	/// Built in Start so that the aim raycast ignores layer 10.
	/// </summary>
	int layerMask;
	
	/// <summary>
	/// The latest aim raycast hit, reused in the same frame for impacts and enemy damage. It is not
	/// refreshed while sitting outside a burst.
	/// </summary>
	RaycastHit hitInfo;

	/// <summary>
	/// Tells the crosshair and impact code whether hitInfo belongs to a real hit from the current
	/// raycast.
	/// </summary>
	bool raycastFlag = false;

	Collider[] findColliders;
	
	/// <summary>
	/// Centre of the melee hit sphere, recomputed on every melee attack.
	/// </summary>
	Vector3 meleePos = Vector3.zero;
	
	/// <summary>
	/// False until the briefing ends or is skipped. While it is false and play is paused, Update
	/// only listens for a tap to skip.
	/// </summary>
	bool briefingFinishFlag = false;
	
	/// <summary>
	/// The AudioSource on the main camera. It carries the running loop, the shot and reload sounds
	/// and the result jingles, and is assigned in Start only if the camera has one.
	/// </summary>
	AudioSource mainAudioSource;


	// Mobile Interpolation Value
	
	public float touchInterpolation = 3.0f;
	
	// Shot Interval
	
	public float shot_Range = 0.3f;

	/// <summary>
	/// Camera rig start transforms indexed by mission, applied in Awake alongside initPos.
	/// </summary>
	public Transform[] cameraInitPos;
	public Transform mainCameraHandler;

	
	// Use this for initialization
	
	void Awake()
	{
		// Resets the kill count at the start of every mission.
		GlobalInfo.MainGameInfo.killedNumber = 0;

		// Both initPos and cameraInitPos need an entry for the current mission index. Otherwise
		// these lookups throw before Start runs.
		mainCharacter.position = initPos[GlobalInfo.MainGameInfo.currentMission].position;   
		mainCharacter.rotation = initPos[GlobalInfo.MainGameInfo.currentMission].rotation; 

		mainCameraHandler.position = cameraInitPos[GlobalInfo.MainGameInfo.currentMission].position;
		mainCameraHandler.rotation = cameraInitPos[GlobalInfo.MainGameInfo.currentMission].rotation;
	}

	IEnumerator Start()
	{
		// Setup is deferred by 0.05 s, so Update can run a few frames before the pause and
		// briefing state below are set.
		yield return new WaitForSeconds(0.05f);
		// An object named ButtonSound must exist in the scene. If it does not, Find returns null
		// and the parenting on the next line throws.
		buttonSoundObject = GameObject.Find("ButtonSound");
		buttonSoundObject.transform.parent = Camera.main.transform;

		finalMission = false;
	
		GlobalInfo.MainGameInfo.isInTrigger = false;

		mainUIPanel.SetActive(false);

		// While paused with the briefing unfinished, Update takes only the tap-to-skip branch.
		GlobalInfo.MainGameInfo.pauseFlag = true;

		myTouchController.gameObject.SetActive(false);

		actionCamera.SetActive(true);

		briefingFinishFlag = false;

		if(Camera.main.GetComponent<AudioSource>() != null)
		{
			mainAudioSource = Camera.main.GetComponent<AudioSource>();
		}

		// The global listener volume is either 1 or 0, which mutes or unmutes every AudioSource at
		// once.
		if(GlobalInfo.MainGameInfo.soundFlag)
		{
			AudioListener.volume = 1;
		}
		else
		{
			AudioListener.volume = 0;
		}



		// Each index from 0 to 6 gets an M4 with 30 rounds and 120 seconds; missions 2 and 6 get 3
		// grenades and the others get 2. Any other index sets no loadout and activates no enemies.
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;

				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);

				break;
			case 1:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;

				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);


				break;
			case 2:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 3;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;
	
				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);


				break;
			case 3:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;

				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);


				break;
			case 4:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;

				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);


				break;
			case 5:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 2;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;

				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);


				break;
			case 6:

				GlobalInfo.MainGameInfo.currentBulletCount = 30;
		    	GlobalInfo.MainGameInfo.currentGrenadeCount = 3;
		    	GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;
		    	GlobalInfo.MainGameInfo.gameTime = 120.00f;

				levelMembers[GlobalInfo.MainGameInfo.currentMission].SetActive(true);


				break;
			default:
				break;
		}

		StartCoroutine(MissionBriefing());

		// 1 << 10 is 1024, which sets only bit 10. The next line inverts it, so the raycast hits
		// every layer except layer 10.
		layerMask = 1 << 10;
		
		layerMask = ~layerMask;

		
	}

	/// <summary>
	/// Shows the current mission's briefing UI and camera for 10.5 seconds, then hands control to
	/// the player. OnSkip does the same handoff early.
	/// </summary>
	IEnumerator MissionBriefing()
	{		
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(true);
		
		typewriterEffect.SetActive(true);
		
		yield return new WaitForSeconds(10.5f);
		
		// After OnSkip has already handed over control, this check stops the handoff from running
		// a second time.
		if(skipFlag)
		{
			yield break;
		}

		typewriterEffect.SetActive(false);
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		miniMap.SetActive(true);
		
		
		// For missions 0 to 6, the character's movement controller and the camera rig are enabled
		// and the character is activated. Any other index gets no controls.
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 1:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 2:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 3:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 4:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 5:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 6:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			default:
				break;
		}

		actionCamera.SetActive(false);
		mainUIPanel.SetActive(true);
		
		myTouchController.gameObject.SetActive(true);

		// Clearing pauseFlag and setting briefingFinishFlag together let Update run the full
		// gameplay path.
		GlobalInfo.MainGameInfo.pauseFlag = false;
		
		briefingFinishFlag = true;
		
		missionNumber.gameObject.SetActive(true);
		
		missionNumber.text = "Mission " + (GlobalInfo.MainGameInfo.currentMission + 1).ToString();
	}
	
	// Update is called once per frame
	
	void Update()
	{
		// Before the briefing ends, a tap or click anywhere skips it, and nothing else in Update
		// runs.
		if(GlobalInfo.MainGameInfo.pauseFlag && !briefingFinishFlag)
		{
			if(Input.GetMouseButtonDown(0))
			{
				OnSkip();
			}
			
			return;
		}
	
		// Back Hardware Button for Mobile
		
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			// Escape is ignored once the mission is won or lost, so the end panels cannot be
			// paused over.
			if(GlobalInfo.MainGameInfo.levelComplete || GlobalInfo.MainGameInfo.levelFail)
			{
				return;
			}
			
			if(GlobalInfo.MainGameInfo.pauseFlag)
			{
				OnResumeButtonClicked();
				
			}else
			{
				OnPauseButtonClicked();

			}
		}
		
		// While paused, the scope overlay is hidden and the main source is muted. The timer,
		// firing and win and loss checks below all stop.
		if(GlobalInfo.MainGameInfo.pauseFlag)
		{
			aocAim.SetActive(false);

			if(mainAudioSource != null)
			{
				mainAudioSource.volume = 0;
			}

			return;
		}

		if(mainAudioSource != null)
		{
			mainAudioSource.volume = 1;
		}

		// With Aoc, aiming shows the scope overlay in place of the crosshair.
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc && GlobalInfo.MainGameInfo.aimFlag)
		{
			aocAim.SetActive(true);
			aimSprite.SetActive(false);
		}
		else
		{
			aocAim.SetActive(false);
		}
		
		shotTimeCount += Time.deltaTime;
		
		if(shotTimeCount > shot_Range)
		{
			GlobalInfo.MainGameInfo.readyToShot = true;
		}
		
		// Parsing with Mobile Control
		
		GlobalInfo.MainGameInfo.scrHor_Speed = myTouchController.GetAxis("Mouse X") * Time.deltaTime * touchInterpolation;
		// Look axes are scaled by frame time and touchInterpolation, and move axes are halved. For
		// example, a look axis of 10 at 60 fps gives 10 × 0.0167 × 3 ≈ 0.5, and a full Vertical
		// stick gives 0.5.
		GlobalInfo.MainGameInfo.scrVer_Speed = myTouchController.GetAxis("Mouse Y") * Time.deltaTime * touchInterpolation;
		GlobalInfo.MainGameInfo.chVer_Speed = myTouchController.GetAxis("Vertical") * 0.5f;
		GlobalInfo.MainGameInfo.chHor_Speed = myTouchController.GetAxis("Horizontal") * 0.5f;
		
		// The clamps keep a fast swipe or a slow frame from producing look speeds beyond ±1.
		GlobalInfo.MainGameInfo.scrHor_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.scrHor_Speed, -1.00f, 1.00f);
		GlobalInfo.MainGameInfo.scrVer_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.scrVer_Speed, -1.00f, 1.00f);

		GlobalInfo.MainGameInfo.chVer_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.chVer_Speed, -1.00f, 1.00f);
		GlobalInfo.MainGameInfo.chHor_Speed = Mathf.Clamp (GlobalInfo.MainGameInfo.chHor_Speed, -1.00f, 1.00f);
		
		// Each axis is tested, so equal and opposite inputs (0.5 and -0.5) still count as moving;
		// only a still stick pauses the running sound.
		if(GlobalInfo.MainGameInfo.chVer_Speed != 0.00f || GlobalInfo.MainGameInfo.chHor_Speed != 0.00f)
		{
			// The running clip starts only when the source is idle, so it is not restarted on
			// every frame.
			if(!mainAudioSource.isPlaying)
			{
				mainAudioSource.volume = 1.00f;
				mainAudioSource.clip = human_running_Sound;
				mainAudioSource.Play();
			}
		}
		else if(GlobalInfo.MainGameInfo.chVer_Speed == 0.00f && GlobalInfo.MainGameInfo.chHor_Speed == 0.00f && mainAudioSource != null)
		{
			// Pause, unlike Stop, keeps the clip position for the next time the character moves.
			mainAudioSource.Pause();
		}

		
		// Pressing fire starts a burst and releasing it ends the burst; White_Eage fires its round
		// on release.
		if(myTouchController.GetButtonDown("FireButton"))
		{
			OnShotPressed();
		}
		
		if(myTouchController.GetButtonUp("FireButton"))
		{
			OnShotReleased();
		}

		
		if(!GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.shotPeriod)
		{
			// While sitting the aim point is refreshed only during a burst, so shots never use a
			// stale hit.
			tpCenterScreenRay = Camera.main.ScreenPointToRay(new Vector3(Screen.width * 0.5f,Screen.height * 0.5f, 0));
			
			// The ray goes from the screen centre with unlimited range. On a hit, targetPos is the
			// hit point; on a miss, it is the point 300 units along the ray.
			if(Physics.Raycast(tpCenterScreenRay, out hitInfo, Mathf.Infinity, layerMask))
			{
				GlobalInfo.MainGameInfo.targetPos = hitInfo.point;
				
				raycastFlag = true;
				
			}else
			{
				GlobalInfo.MainGameInfo.targetPos = tpCenterScreenRay.GetPoint(300.00f);
				
				raycastFlag = false;
			}

			// aimedPos is always 300 units along the ray, whether or not anything was hit.
			GlobalInfo.MainGameInfo.aimedPos = tpCenterScreenRay.GetPoint(300.00f);
		
			if(raycastFlag)
			{
				// The crosshair turns red (0.8, 0.1, 0.1) over an AIPlayer collider and is white
				// otherwise.
				if(hitInfo.collider.CompareTag("AIPlayer"))
				{
					aimSprite.GetComponent<UISprite>().color = new Color(0.80f, 0.10f, 0.10f, 1.00f);
				}
				else
				{
					aimSprite.GetComponent<UISprite>().color = new Color(1.00f, 1.00f, 1.00f, 1.00f);
				}
				
			}else
			{
				aimSprite.GetComponent<UISprite>().color = new Color(1.00f, 1.00f, 1.00f, 1.00f);
			}
		}
		
		// No rounds are processed while reloading, even if the fire button is still held.
		if(GlobalInfo.MainGameInfo.shotPeriod && !GlobalInfo.MainGameInfo.reloading)
		{
			
			shotDelay_Time += Time.deltaTime;
			
			// The first round fires shot_Range seconds after the press, not on the press itself.
			// Because release does not reset the counter, time left over carries into the next
			// burst. For example, holding for 1 s fires at 0.3, 0.6 and 0.9, and the remaining 0.1
			// s carries over.
			if(shotDelay_Time >= shot_Range)
			{
				shotDelay_Time = 0.00f;
				
				// Only the four automatic types spend a round here. White_Eage rounds are spent in
				// OnShotReleased instead.
				if(GlobalInfo.MainGameInfo.currentBulletCount > 0)
				{
					if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Ak47 || 
					   GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4 || 
					   GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc || 
					   GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Gattling)
					{
						
						
						GlobalInfo.MainGameInfo.currentBulletCount--;
						
						// Use Sound
						mainAudioSource.volume = 1;
							
						if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
						{
							mainAudioSource.PlayOneShot(human_m16_singleShot);

						}else if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Gattling)
						{
							mainAudioSource.PlayOneShot(human_m16_singleShot);

						}else if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.Aoc)
						{
							mainAudioSource.PlayOneShot(human_Scope_singleShot);
						}
					}
					
				}else
				{

					// An empty magazine ends the burst and refills by weapon: M4 to 30, White_Eage
					// to 7, Ak47 to 35 and Aoc to 30, with Aoc also toggling aim. Any other type
					// gets no refill, but reloading is still set.
					OnShotReleased();

					GlobalInfo.MainGameInfo.shotPeriod = false;
					
					switch(GlobalInfo.MainGameInfo.currentWeaponType)
					{
						case GlobalInfo.WeaponType.M4 :
							GlobalInfo.MainGameInfo.currentBulletCount = 30;
							mainAudioSource.PlayOneShot(human_reloading);
							break;
							
						case GlobalInfo.WeaponType.White_Eage :
							GlobalInfo.MainGameInfo.currentBulletCount = 7;
							break;
							
						case GlobalInfo.WeaponType.Ak47 :
							mainAudioSource.PlayOneShot(human_reloading);
							GlobalInfo.MainGameInfo.currentBulletCount = 35;
							break;
							
						case GlobalInfo.WeaponType.Aoc :
							OnAimPressed();
							mainAudioSource.PlayOneShot(human_Scope_reloading);
							GlobalInfo.MainGameInfo.currentBulletCount = 30;
							break;
					}
					
					
					// While this flag is true, firing, reloading, sitting, grenades, melee and
					// weapon switching are all refused. Within this class, only
					// OnResumeButtonClicked clears it.
					GlobalInfo.MainGameInfo.reloading = true;
					
					mainCharacter.SendMessage("OnCharacterReload", SendMessageOptions.DontRequireReceiver);
				}
				
				
				// Impacts use the hit from this frame's aim raycast, so a shot lands on whatever
				// is under the screen centre right now. The reload tick fires no round and hits
				// nothing.
				if(raycastFlag && !GlobalInfo.MainGameInfo.reloading)
				{
					// A collider has only one tag, so at most one of these branches runs. AIPlayer
					// hits receive OnDamage with the hit point.
					if(hitInfo.collider.CompareTag("Sand"))
					{
						Instantiate(concreteImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3(0,0.30f,0), Quaternion.identity);
					}
					
					if(hitInfo.collider.CompareTag("Metal"))
					{
						Instantiate(metalImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3(0,0.30f,0), Quaternion.identity);					
					}
					
					if(hitInfo.collider.CompareTag("Wood"))
					{
						Instantiate(woodImpactParticle, GlobalInfo.MainGameInfo.targetPos + new Vector3(0,0.30f,0), Quaternion.identity);					
					}
					
					if(hitInfo.collider.CompareTag("AIPlayer"))
					{
						hitInfo.collider.gameObject.SendMessage("OnDamage", hitInfo.point, SendMessageOptions.DontRequireReceiver);
					}
				}
			}
		}
		
		// The label shows current rounds over a fixed capacity per weapon type, and any unlisted
		// type shows "/500". For example, 12 M4 rounds show "12/30".
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4 :
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/30";
				break;
				
			case GlobalInfo.WeaponType.White_Eage :
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/7";
				break;
				
			case GlobalInfo.WeaponType.Ak47 :
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/30";
				break;
				
			case GlobalInfo.WeaponType.Aoc :
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/30";
				break;
				
			default :
				bulletAmmo_Label.text = GlobalInfo.MainGameInfo.currentBulletCount.ToString() + "/500";
				break;
			
		}
		
		// Health is clamped before display. For example, 130 shows a full bar (1.0) and −5 shows
		// an empty one.
		uiDisplayValue = GlobalInfo.MainGameInfo.health;
		
		uiDisplayValue = Mathf.Clamp(uiDisplayValue, 0.00f, 100.00f);
		
		healthBar.value = uiDisplayValue / 100.00f;

		healthSprite.fillAmount = uiDisplayValue / 100.00f;
		
		// The clock runs only while unpaused. The clamp's upper bound is the value itself, so only
		// negative values change.
		GlobalInfo.MainGameInfo.gameTime -= Time.deltaTime;
		
		uiTimeValue = GlobalInfo.MainGameInfo.gameTime;
		
		uiTimeValue = Mathf.Clamp(uiTimeValue, 0.00f, uiTimeValue);
		
		// The label shows whole seconds rounded down, so 59.7 displays as "59".
		time_Label.text = Mathf.FloorToInt(uiTimeValue).ToString();
		
		checkLevelTime += Time.deltaTime;
		
		// The win is checked before the loss. Once a win is latched, CheckLevelFailure returns at
		// once.
		if(checkLevelTime > 1.00f)
		{
			CheckLevelObjectives();
			
			CheckLevelFailure();
			
			checkLevelTime = 0.00f;
		}
		
		// Every 120th frame forces a garbage collection and unloads unused assets.
		if(Time.frameCount % 120 == 0)
		{
			System.GC.Collect();  
			
			Resources.UnloadUnusedAssets();
		}
		
	}


	/// <summary>
	/// Toggles aiming. When aiming is turned off, any running burst ends.
	/// </summary>
	public void OnAimPressed()
	{
		// if not play the levelplay or animActions(switch, knockdown, sit, grenade Throw), 
		// cannot use aimming moving.
		
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.sitFlag)
		{
			return;
		}
		
		GlobalInfo.MainGameInfo.aimFlag = !GlobalInfo.MainGameInfo.aimFlag;
		
		if(GlobalInfo.MainGameInfo.aimFlag)
		{
			// Aoc uses the scope overlay shown in Update rather than this crosshair.
			if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
			{
				aimSprite.SetActive(true);
			}
		}
		else
		{
			// Dropping aim clears shotPeriod, so Update stops firing even while the fire button is
			// still held.
			aimSprite.SetActive(false);
			
			GlobalInfo.MainGameInfo.shotPeriod = false;
			
			bulletTrail.SetActive(false);
			bulletParticle.SetActive(false);
		}
	}

	private void OnShotPressed()
	{
		// To Prevent from shot when bullet count is 0
		
		if(GlobalInfo.MainGameInfo.currentBulletCount <= 0)
		{
			return;
		}
		
		// If reload has not finished yet, you cannot shot.
		if(GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.reloading)
		{
			return;
		}
		
		// Use for Mecanim's Action return
		GlobalInfo.MainGameInfo.fireLaunchedFlag = true;
		
		// Update picks up this flag on the next frame and starts pacing rounds.
		GlobalInfo.MainGameInfo.shotPeriod = true;
		
		// Firing raises aim automatically when the player is not already aiming.
		if(!GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed ();
		}
		
		
		// White_Eage returns here because it fires on release. M4, like any other type, continues
		// to the mission switch.
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{			
			case GlobalInfo.WeaponType.M4 :
				break;
			
			case GlobalInfo.WeaponType.White_Eage :
				return;
		}

		// Missions 0 to 6 behave the same: the character is told a shot began, and the M4 trail or
		// the other trail set is shown.
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			case 1:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			case 2:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			case 3:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			case 4:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			case 5:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			case 6:
				mainCharacter.SendMessage("OnCharacterShotPressed",SendMessageOptions.DontRequireReceiver);

				if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.M4)
				{
					bulletTrail.SetActive(true);
					bulletParticle.SetActive(true);
				}
				else
				{
					aocBulletParticle.SetActive(true);
					aocBulletTrail.SetActive(true);
				}
			
				break;

			default:
				break;
		}
		
		
	}

	/// <summary>
	/// Closes a White_Eage shot after one second by hiding its trail, telling the character the
	/// shot ended and allowing the next shot.
	/// </summary>
	private IEnumerator WhiteEagleDelay()
	{
		yield return new WaitForSeconds(1.00f);
		
		eagleBulletTrail.SetActive(false);
		
		mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
		
		whiteEagleActionFlag = false;
	}
	
	/// <summary>
	/// While an animation action runs, nothing happens here and a running burst keeps going.
	/// </summary>
	private void OnShotReleased()
	{
		if(GlobalInfo.MainGameInfo.animActionFlag)
		{
			return;
		}
		
		GlobalInfo.MainGameInfo.shotPeriod = false;
		
		// White_Eage fires one round on release. whiteEagleActionFlag blocks a second shot until
		// WhiteEagleDelay clears it one second later.
		if(GlobalInfo.MainGameInfo.currentWeaponType == GlobalInfo.WeaponType.White_Eage)
		{
			
			// An empty White_Eage fires nothing. A reload must first refill it to 7.
			if(GlobalInfo.MainGameInfo.currentBulletCount <= 0)
			{
				return;
			}		
			
			if(whiteEagleActionFlag)
			{
				return;
			}
			
			GlobalInfo.MainGameInfo.currentBulletCount--;
			
			mainCharacter.SendMessage("OnCharacterShotPressed", SendMessageOptions.DontRequireReceiver);
			
			eagleBulletTrail.SetActive(true);
			
			whiteEagleActionFlag = true;
			
			mainAudioSource.PlayOneShot(human_m16_singleShot);
			
			StartCoroutine(WhiteEagleDelay());
			
			return;
		}
		

		// For every weapon except White_Eage, the character is told the shot ended and the trail
		// set matching the weapon is hidden.
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;

			case 1:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;

			case 2:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;

			case 3:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;

			case 4:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;

			case 5:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;

			case 6:
				mainCharacter.SendMessage("OnCharacterShotReleased", SendMessageOptions.DontRequireReceiver);
				if(GlobalInfo.MainGameInfo.currentWeaponType != GlobalInfo.WeaponType.Aoc)
				{
					bulletTrail.SetActive(false);
					bulletParticle.SetActive(false);
				}
				else
				{
					aocBulletParticle.SetActive(false);
					aocBulletTrail.SetActive(false);
				}
			
				break;
			default:
				break;
		}
	}
	
	
	/// <summary>
	/// Drops aim and ends any burst, then asks the character to sit. Aim is dropped first because
	/// OnAimPressed does nothing while sitFlag is true.
	/// </summary>
	public void OnSitPressed()
	{
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.reloading)
		{
			return;
		}
		
		if(GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		
		OnShotReleased();
		
		mainCharacter.SendMessage("OnCharacterSitPressed", SendMessageOptions.DontRequireReceiver);
	}
	

	 
	/// <summary>
	/// Refills the magazine at once and marks a reload in progress. A magazine that is already full
	/// is left alone, and any unlisted weapon type cannot reload.
	/// </summary>
	public void OnReloadButtonPressed()
	{
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.reloading)
		{	
			return;
		}
		
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4 :
				
				if(GlobalInfo.MainGameInfo.currentBulletCount == 30)
				{
					return;
				}
				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
				
			case GlobalInfo.WeaponType.White_Eage :
			
				if(GlobalInfo.MainGameInfo.currentBulletCount == 7)
				{
					return;
				}
				
				GlobalInfo.MainGameInfo.currentBulletCount = 7;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
				
			case GlobalInfo.WeaponType.Ak47 :
			
				if(GlobalInfo.MainGameInfo.currentBulletCount == 35)
				{
					return;
				}
				
				GlobalInfo.MainGameInfo.currentBulletCount = 35;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
				
			case GlobalInfo.WeaponType.Aoc :
				
				// Aoc leaves aim before the fullness check, so pressing reload with a full Aoc
				// still lowers the scope.
				if(GlobalInfo.MainGameInfo.aimFlag)
				{
					OnAimPressed();
				}
				
				if(GlobalInfo.MainGameInfo.currentBulletCount == 30)
				{
					return;
				}
				
				GlobalInfo.MainGameInfo.currentBulletCount = 30;
				mainAudioSource.PlayOneShot(human_reloading);
				break;
			
			default :
				return;
		}
		
		// This flag blocks further actions until it is cleared.
		GlobalInfo.MainGameInfo.reloading = true;
		
		mainCharacter.SendMessage("OnCharacterReload", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Sends the throw to the character and spends one grenade. The throw is refused while sitting,
	/// firing, reloading or during another action.
	/// </summary>
	public void OnGrenadeThrow()
	{
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.sitFlag || GlobalInfo.MainGameInfo.reloading)
		{
			return;
		}
		
		// A count at or below zero is clamped to zero and no throw happens.
		if(GlobalInfo.MainGameInfo.currentGrenadeCount <= 0)
		{
			GlobalInfo.MainGameInfo.currentGrenadeCount = 0;
			return;
		}
		
		if(!GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		
		mainCharacter.SendMessage("OnCharacterGrenadeThrow", SendMessageOptions.DontRequireReceiver);
		
		GlobalInfo.MainGameInfo.currentGrenadeCount--;
	}
	
	public void OnMeleeAttacking()
	{
		if(GlobalInfo.MainGameInfo.pauseFlag 
			|| GlobalInfo.MainGameInfo.animActionFlag 
			|| GlobalInfo.MainGameInfo.shotPeriod 
			|| GlobalInfo.MainGameInfo.sitFlag 
			|| GlobalInfo.MainGameInfo.reloading 
			|| GlobalInfo.MainGameInfo.meleeAttackingFlag)
		{
			return;
		}
		
		if(!GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		
		
		// The sphere centre is 2.5 units above and 1 unit in front of the character, and the
		// radius is 5. Only the first AIPlayer found is struck.
		meleePos = mainCharacter.position + mainCharacter.up * 2.50f + mainCharacter.forward * 1.00f;
		
		findColliders = Physics.OverlapSphere(meleePos, 5.00f);
		
		foreach(Collider hitCollider in findColliders)
		{
			if(hitCollider.CompareTag("AIPlayer"))
			{
				hitCollider.SendMessage("OnMeleeAttacked", SendMessageOptions.DontRequireReceiver);
				
				// The hit sound plays only when an enemy was struck. The character's melee
				// animation message below is sent either way.
				mainAudioSource.PlayOneShot(human_meleeAttacking);
				break;
			}
		}
		
		mainCharacter.SendMessage("OnCharacterMeleeAttacking", SendMessageOptions.DontRequireReceiver);
	}
	
	
	
	/// <summary>
	/// Works in two phases. One call sets levelComplete when the current mission's enemy container
	/// is empty, and the next call, about a second later, runs the win sequence once.
	/// </summary>
	private void CheckLevelObjectives()
	{
		// A mission already marked as failed can no longer be won.
		if(GlobalInfo.MainGameInfo.levelComplete && !levelFinished && !GlobalInfo.MainGameInfo.levelFail)
		{
			levelFinished = true;
			
			missionSuccess = true;

			blackPanel.SetActive(true);

			mainUIPanel.SetActive(false);
			
			myTouchController.gameObject.SetActive(false);
			
			// Pausing stops Update's gameplay path, and clearing the move speeds stops the
			// character.
			GlobalInfo.MainGameInfo.pauseFlag = true;
			
			GlobalInfo.MainGameInfo.chHor_Speed = 0.00f;
			
			GlobalInfo.MainGameInfo.chVer_Speed = 0.00f;
			
			OnShotReleased();

			miniMap.SetActive(false);
			
			StartCoroutine(LevelCleared());
			
			mainAudioSource.PlayOneShot(levelSuccess);
			
			return;
		}
		
		if(GlobalInfo.MainGameInfo.levelComplete && levelFinished)
		{
			return;
		}
		
		
		// Missions 0 to 6 all use the same rule: the current entry of levelMembers must have no
		// children left.
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
					
				break;
			case 1:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
				
				break;
			case 2:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
						
				break;
			case 3:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
				
				break;
			case 4:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
						
				break;
			case 5:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
				
				break;
			case 6:
				
				if(levelMembers[GlobalInfo.MainGameInfo.currentMission].transform.childCount == 0)
				{
					GlobalInfo.MainGameInfo.levelComplete = true;
				}
					
				break;
			default:
				break;
		}
		
	}
	
	public void OnObjectiveLabelActionFinished()
	{
		objectiveCompleteLabel.SetActive(false);
	}
	
	/// <summary>
	/// Swaps M4 for Aoc, or any other weapon for M4, always with a fresh 30 rounds. The
	/// switchWeapon flag set here blocks further switches, and this class never clears it.
	/// </summary>
	public void OnSwitchWeapon()
	{
		if(GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.animActionFlag || GlobalInfo.MainGameInfo.shotPeriod || GlobalInfo.MainGameInfo.reloading || GlobalInfo.MainGameInfo.switchWeapon)
		{
			return;
		}
		
		if(GlobalInfo.MainGameInfo.aimFlag)
		{
			OnAimPressed();
		}
		
		GlobalInfo.MainGameInfo.switchWeapon = true;
		
		switch(GlobalInfo.MainGameInfo.currentWeaponType)
		{
			case GlobalInfo.WeaponType.M4 :
				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.Aoc;

				GlobalInfo.MainGameInfo.currentBulletCount = 30;

				// Both branches set WeaponNumber to 0.
				mainCharacter.GetComponent<Animator>().SetFloat("WeaponNumber", 0.00f);

				break;
				
			default :

				GlobalInfo.MainGameInfo.currentWeaponType = GlobalInfo.WeaponType.M4;

				GlobalInfo.MainGameInfo.currentBulletCount = 30;

				mainCharacter.GetComponent<Animator>().SetFloat("WeaponNumber", 0.00f);

				break;			
		}
		
		// The character receives two messages: one to change the model and one to play the switch
		// action.
		mainCharacter.SendMessage("ChangeWeapon", SendMessageOptions.DontRequireReceiver);
		mainCharacter.SendMessage("OnCharacterSwitchWeapon", SendMessageOptions.DontRequireReceiver);
	}
	
	
	/// <summary>
	/// After 3 seconds, advances the mission index. It then shows either the clear panel or, after
	/// the last mission, a final briefing followed by the coming-soon panel.
	/// </summary>
	private IEnumerator LevelCleared()
	{
		yield return new WaitForSeconds(3f);
		
		mainAudioSource.volume = 0;

		GlobalInfo.MainGameInfo.currentMission++;

		// Clearing index 5 gives 6, which takes the final path. Clearing index 2 gives 3, which
		// shows the clear panel.
		if(GlobalInfo.MainGameInfo.currentMission > 5)
		{
			blackPanel.SetActive(false);

			finalActionCamera.SetActive(true);

			finalMissionBriefingObject.SetActive(true);
			
			yield return new WaitForSeconds(10f);
			
			// The index is set back to 5 and finalMission is set, so replay after this plays
			// mission index 5 again.
			GlobalInfo.MainGameInfo.currentMission = 5;
			finalMission = true;

			comingSoonPanel.SetActive(true);
			comingSoonPanel.GetComponent<TweenAlpha>().PlayForward();
			
			backgroundPanel.SetActive(true);
			backgroundPanel.GetComponent<TweenAlpha>().PlayForward();

			blackPanel.SetActive(false);
		}else
		{
			clearPanel.SetActive(true);
			clearPanel.GetComponent<TweenAlpha>().PlayForward();
			
			backgroundPanel.SetActive(true);
			backgroundPanel.GetComponent<TweenAlpha>().PlayForward();

			blackPanel.SetActive(false);
		}
		
		// Keeps Update paused behind the result panels.
		GlobalInfo.MainGameInfo.pauseFlag = true;
	}
	
	
	/// <summary>
	/// Checks time before health, and returns after the first loss found, so only one loss sequence
	/// starts.
	/// </summary>
	private void CheckLevelFailure()
	{
		if(GlobalInfo.MainGameInfo.levelComplete && levelFinished)
		{
			return;
		}
		
		if(GlobalInfo.MainGameInfo.levelFail)
		{
			return;
		}
		
		
		// Time counts as out at or below 1 second. Since this runs about once per second, the
		// label may read 1 or 0 when the mission fails.
		if (GlobalInfo.MainGameInfo.gameTime <= 1.00f)
			{
				mainAudioSource.volume = 0;

				miniMap.SetActive(false);

				OnShotReleased();
				
				// Disabling the Animator freezes the character's pose.
				if(mainCharacter.GetComponent<Animator>() != null)
				{
					mainCharacter.GetComponent<Animator>().enabled = false;
				}
				
				GlobalInfo.MainGameInfo.levelFail = true;
				
				myTouchController.gameObject.SetActive(false);
				
				mainUIPanel.SetActive(false);
				
				level_Fails_no_Time.gameObject.SetActive(true);

				mainAudioSource.PlayOneShot(levelFailure);

				StartCoroutine(TimesUp());

				return;
			}
			
			if(GlobalInfo.MainGameInfo.health <= 0)
			{
				mainAudioSource.volume = 0;

				miniMap.SetActive(false);

				OnShotReleased();
				
				if(mainCharacter.GetComponent<Animator>() != null)
				{
					mainCharacter.GetComponent<Animator>().enabled = false;					
				}
				
				GlobalInfo.MainGameInfo.levelFail = true;
				
				myTouchController.gameObject.SetActive(false);
				
				mainUIPanel.SetActive(false);
				
				level_Fails_no_Health.gameObject.SetActive(true);

				mainAudioSource.PlayOneShot(levelFailure);

				StartCoroutine(Death());
				
				return;
			}
	}
	
	/// <summary>
	/// Pauses play at once, then fades in the fail panel after 3 seconds.
	/// </summary>
	IEnumerator TimesUp()
	{
		GlobalInfo.MainGameInfo.pauseFlag = true;
		
		yield return new WaitForSeconds(3f);
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();
		
	}
	
	/// <summary>
	/// Hides the character at once, but only if it has an Animator. After 3 seconds it pauses and
	/// fades in the fail panel.
	/// </summary>
	IEnumerator Death()
	{
		if(mainCharacter.GetComponent<Animator>() != null)
		{
			mainCharacter.gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(3f);
		
		GlobalInfo.MainGameInfo.pauseFlag = true;
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		failPanel.SetActive(true);
		failPanel.GetComponent<TweenAlpha>().PlayForward();	
	}
	
	
	void OnGUI()
	{
		if(GlobalInfo.MainGameInfo.pauseFlag)
		{
			return;
		}
	}
	

	/// <summary>
	/// Mutes the main source, hides the HUD and input, and fades in the pause panel.
	/// </summary>
	public void OnPauseButtonClicked()
	{
		mainAudioSource.volume = 0;

		miniMap.SetActive(false);

		GlobalInfo.MainGameInfo.pauseFlag = true;
		
		mainUIPanel.SetActive(false);
		
		myTouchController.gameObject.SetActive(false);
		
		backgroundPanel.SetActive(true);
		backgroundPanel.GetComponent<TweenAlpha>().PlayForward();
		
		pausePanel.SetActive(true);
		pausePanel.GetComponent<TweenAlpha>().PlayForward();
	}
	
	/// <summary>
	/// Also clears reloading and animActionFlag, so a reload or action interrupted by the pause no
	/// longer blocks input after resuming.
	/// </summary>
	public void OnResumeButtonClicked()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();

		mainAudioSource.volume = 1;

		GlobalInfo.MainGameInfo.reloading = false;

		GlobalInfo.MainGameInfo.animActionFlag = false;

		miniMap.SetActive(true);
		
		pausePanel.GetComponent<TweenAlpha>().PlayReverse();
		backgroundPanel.GetComponent<TweenAlpha>().PlayReverse();
		
		// pauseFlag stays true for 0.5 seconds while the fades reverse.
		StartCoroutine(OnResumeAction());
	}
	
	IEnumerator OnResumeAction()
	{
		yield return new WaitForSeconds(0.50f);
		
		GlobalInfo.MainGameInfo.pauseFlag = false;
		
		myTouchController.gameObject.SetActive(true);

		mainUIPanel.SetActive(true);
		
		pausePanel.SetActive(false);
		
		backgroundPanel.SetActive(false);
	}
	
	/// <summary>
	/// Leaves the minimap active but deactivates all its children, hides the HUD, records progress
	/// and loads scene 1 after one second.
	/// </summary>
	public void OnMainMenuButtonPressed()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();

		miniMap.SetActive(true);

		foreach(Transform map in miniMap.transform)
		{
			map.gameObject.SetActive(false);
		}

		mainUIPanel.SetActive(false);
		
		myTouchController.gameObject.SetActive(false);
	
		// MaxLevels holds the highest mission index reached. After a win the index has already
		// advanced, so clearing index 2 stores 3.
		int highLevel = PlayerPrefs.GetInt("MaxLevels");
		
		if(GlobalInfo.MainGameInfo.currentMission > highLevel)
		{
			PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
	
		StartCoroutine(SceneRestart());
	}
	
	IEnumerator SceneRestart()
	{
		yield return new WaitForSeconds(1f);
		
		Application.LoadLevel(1);
	}
	
	/// <summary>
	/// Records progress before any change to the index, then loads scene 3. After a normal win, the
	/// index is stepped back so the cleared mission loads again; for example, clearing 2 advances
	/// it to 3, and this returns it to 2.
	/// </summary>
	public void OnReplayButtonPressed()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();

		miniMap.SetActive(true);
		
		foreach(Transform map in miniMap.transform)
		{
			map.gameObject.SetActive(false);
		}
		
		mainUIPanel.SetActive(false);
		
		myTouchController.gameObject.SetActive(false);
		
		int highLevel = PlayerPrefs.GetInt("MaxLevels");
		
		if(GlobalInfo.MainGameInfo.currentMission > highLevel)
		{
			PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		
		if(missionSuccess)
		{
			if(!finalMission)
			{
				GlobalInfo.MainGameInfo.currentMission--;
				
				StartCoroutine(SceneMenu());
			}else
			{
				// After the last mission LevelCleared held the index at 5 and set finalMission, so
				// currentMission is left unchanged and the same mission is replayed.
				StartCoroutine(SceneMenu());
			}

		}else
		{
			StartCoroutine(SceneMenu());
		}
	}
	
	/// <summary>
	/// Loads scene 3 after a one-second wait.
	/// </summary>
	IEnumerator SceneMenu()
	{
		yield return new WaitForSeconds(1f);

		Application.LoadLevel(3);
	}
	
	
	/// <summary>
	/// LevelCleared has already advanced the index, so scene 3 loads with the next mission's index.
	/// </summary>
	public void OnNextLevelPressed()
	{
		buttonSoundObject.GetComponent<AudioSource>().Play();

		miniMap.SetActive(true);

		foreach(Transform map in miniMap.transform)
		{
			map.gameObject.SetActive(false);
		}

		int highLevel = PlayerPrefs.GetInt("MaxLevels");
		
		if(GlobalInfo.MainGameInfo.currentMission > highLevel)
		{
			PlayerPrefs.SetInt("MaxLevels", GlobalInfo.MainGameInfo.currentMission);
		}
		
		mainUIPanel.SetActive(false);

		myTouchController.gameObject.SetActive(false);

		StartCoroutine(SceneMenu());
	}
	
	public void OnFinishText()
	{
		typewriterEffect.SetActive(false);
	}
	
	/// <summary>
	/// Set by OnSkip and read by MissionBriefing after its wait.
	/// </summary>
	private bool skipFlag =false;
	
	/// <summary>
	/// Ends the briefing at once, doing the same handoff as the end of MissionBriefing. skipFlag
	/// stops that coroutine from repeating the handoff.
	/// </summary>
	public void OnSkip()
	{
		typewriterEffect.SetActive(false);
		
		skipFlag = true;
		
		miniMap.SetActive(true);
		
		missionBriefingsUI[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		missionBriefingsCam[GlobalInfo.MainGameInfo.currentMission].SetActive(false);
		
		switch(GlobalInfo.MainGameInfo.currentMission)
		{
			case 0:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 1:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 2:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 3:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 4:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 5:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			case 6:
				mainCharacter.GetComponent<com.ootii.AI.Controllers.AdventureController>().enabled = true;
				cameraHandler.GetComponent<com.ootii.Cameras.AdventureRig>().enabled = true;
				mainCharacter.gameObject.SetActive(true);
				break;
			default:
				break;
		}

		actionCamera.SetActive(false);
		mainUIPanel.SetActive(true);
		
		myTouchController.gameObject.SetActive(true);

		GlobalInfo.MainGameInfo.pauseFlag = false;
		
		briefingFinishFlag = true;
		
		StopCoroutine(MissionBriefing());
		
		missionNumber.gameObject.SetActive(true);
		
		// Shows the same "Mission N" text as the end of MissionBriefing.
		missionNumber.text = "Mission " + (GlobalInfo.MainGameInfo.currentMission + 1).ToString();
	}


	public void OnMissionBriefTextFinished()
	{
		typewriterEffect.SetActive(false);
	}
}
