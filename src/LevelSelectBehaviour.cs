/*
 * Mission-select screen. It reads the highest unlocked level from PlayerPrefs and shows lock
 * images on missions beyond it. A mission button stores a zero-based index in
 * MainGameInfo.currentMission and loads scene 3. Escape or the return button goes back to scene 1
 * after a short delay.
 */
using UnityEngine;
using System.Collections;

public class LevelSelectBehaviour : MonoBehaviour
{	
	private int currentMaxLevelNo;
	public GameObject[] lock_Img;
	
	public AudioSource butSound;
	public AudioClip butClip;
	
	void Start()
	{
		// A missing key gives 0, so only the first mission is playable.
		currentMaxLevelNo = PlayerPrefs.GetInt("MaxLevels");
		
		// Locks indices above the unlocked level, up to index 5. With MaxLevels 2, images 3, 4 and
		// 5 are shown.
		for(int i = currentMaxLevelNo + 1; i < 6; i++)
		{
			lock_Img[i].SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			OnReturnToMain();
		}
	}
	
	public void OnMission_1()
	{
		butSound.Play();
		
		print("Mission_1");
		GlobalInfo.MainGameInfo.currentMission = 0;
		Application.LoadLevel(3);
	}
	
	public void OnMission_2()
	{
		// The click plays before the unlock check, so a locked button still sounds. Mission 2
		// needs MaxLevels of at least 1, and each later mission needs one more.
		butSound.Play();
		
		if(currentMaxLevelNo < 1)
			return;
		
		print("Mission_2");
		GlobalInfo.MainGameInfo.currentMission = 1;
		Application.LoadLevel(3);
	}
	
	public void OnMission_3()
	{
		butSound.Play();
		
		if(currentMaxLevelNo < 2)
			return;
		
		print("Mission_3");
		GlobalInfo.MainGameInfo.currentMission = 2;
		Application.LoadLevel(3);
	}
	
	public void OnMission_4()
	{
		butSound.Play();
		
		if(currentMaxLevelNo < 3)
			return;
		
		print("Mission_4");
		GlobalInfo.MainGameInfo.currentMission = 3;
		Application.LoadLevel(3);
	}
	
	public void OnMission_5()
	{
		butSound.Play();
		
		if(currentMaxLevelNo < 4)
			return;
		
		print("Mission_5");
		GlobalInfo.MainGameInfo.currentMission = 4;
		Application.LoadLevel(3);
	}
	
	public void OnMission_6()
	{
		butSound.Play();
		
		if(currentMaxLevelNo < 5)
			return;
		
		print("Mission_6");
		GlobalInfo.MainGameInfo.currentMission = 5;
		Application.LoadLevel(3);
	}
	
	public void OnMission_7()
	{
		butSound.Play();
		
		if(currentMaxLevelNo < 6)
			return;
		
		print("Mission_7");
		GlobalInfo.MainGameInfo.currentMission = 6;
		Application.LoadLevel(3);
	}
	
	public void OnReturnToMain()
	{
		butSound.PlayOneShot(butClip);
		StartCoroutine(ReturnToMain());
	}
	
	IEnumerator ReturnToMain()
	{
		// The delay lets the clip started in OnReturnToMain play before scene 1 replaces this one.
		yield return new WaitForSeconds(0.5f);
		
		Application.LoadLevel(1);
	}
}
