/*
 * Main-menu screen that switches between a menu panel and an exit-confirmation panel. menuState
 * tracks which one is showing, 0 for the menu and 1 for the exit prompt, and Escape toggles
 * between them. Play shows a loading object and loads scene 2 after 2.5 seconds. The sound button
 * flips the shared MainGameInfo.soundFlag and mutes or restores all audio through
 * AudioListener.volume. Other buttons open store or policy pages, or quit.
 */
using UnityEngine;
using System.Collections;

public class MainMenuBehaviour : MonoBehaviour 
{
	private int menuState;
	
	// sprite
	public Sprite sound_on;
	public Sprite sound_off;
	
	// ui
	public UnityEngine.UI.Button soundImg;
	
	public AudioSource butAudioSource;
	public AudioClip butSound;
	
	// panel
	public GameObject menuPanel;
	public GameObject exitPanel;
	
	public GameObject loading;
	
	// ID
	public string AppFireWorks;
	public string AppAD;
	public string AppAudio;
	
	void Start () 
	{
		// Reapplies the shared flag on every menu load, so a mute chosen earlier in the session
		// holds across scenes. The flag is static and is not written to PlayerPrefs here.
		if(GlobalInfo.MainGameInfo.soundFlag)
		{
			AudioListener.volume = 1f;
			soundImg.GetComponent<UnityEngine.UI.Image>().sprite = sound_on;
		}
		else
		{
			AudioListener.volume = 0f;
			soundImg.GetComponent<UnityEngine.UI.Image>().sprite = sound_off;
		}
		
		menuState = 0;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			if(menuState == 0)
			{
				print("Go to Exit Panel");
				menuState = 1;
				// OnExitButtonPressed also sets menuState to 1, so the on-screen button and Escape
				// leave the same state.
				OnExitButtonPressed();
			}
			else if(menuState == 1)
			{
				print("Go to main menu");
				menuState = 0;
				OnNoExitButtonPressed();
			}
		}
	}
	
	public void OnPlayButtonPressed()
	{
		butAudioSource.PlayOneShot(butSound);
			
		StartCoroutine(GoToLevelSelect());
	}
	
	IEnumerator GoToLevelSelect()
	{
		loading.SetActive(true);
		// The wait keeps the loading object on screen before scene 2 replaces the menu.
		yield return new WaitForSeconds(2.5f);
		Application.LoadLevel(2);
	}
	
	public void OnMoreButtonPressed()
	{
		butAudioSource.PlayOneShot(butSound);
		
		Application.OpenURL("https://play.google.com/store/apps/dev?id=0000000000000000000");
	}
	
	public void OnPrivacyButtonPressed()
	{
		butAudioSource.PlayOneShot(butSound);
		
		Application.OpenURL("http://www.studio.example/privacy-policy.php");
	}
	
	public void OnRateButtonPressed()
	{
		butAudioSource.PlayOneShot(butSound);
		
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.shootergame");
	}
	
	public void OnSoundButtonPressed()
	{
		GlobalInfo.MainGameInfo.soundFlag = !GlobalInfo.MainGameInfo.soundFlag;
		
		if(GlobalInfo.MainGameInfo.soundFlag)
		{
			AudioListener.volume = 1f;
			soundImg.GetComponent<UnityEngine.UI.Image>().sprite = sound_on;
		}
		else
		{
			AudioListener.volume = 0f;
			soundImg.GetComponent<UnityEngine.UI.Image>().sprite = sound_off;
		}
			
		// The click plays after the volume change, so switching sound off is silent and switching
		// it on is heard.
		butAudioSource.PlayOneShot(butSound);
	}
	
	public void OnExitButtonPressed()
	{
		menuState = 1;
		
		butAudioSource.PlayOneShot(butSound);
		
		menuPanel.SetActive(false);
		exitPanel.SetActive(true);
	}
	
	public void OnYesExitButtonPressed()
	{
		butAudioSource.PlayOneShot(butSound);
		
		Application.Quit();
	}
	
	public void OnNoExitButtonPressed()
	{
		menuState = 0;
		butAudioSource.PlayOneShot(butSound);
		
		exitPanel.SetActive(false);
		menuPanel.SetActive(true);
	}
}
