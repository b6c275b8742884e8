// The scenes of the build, made in code as their Unity scenes would hold them, with blank placeholder
// assets. Build indexes: 0 splash, 1 main menu, 2 level select, 3 loading, 4 mission.
using UnityEngine;

public static partial class Scenes
{
	public static void Register()
	{
		Host.Register(0, Splash);
		Host.Register(1, MainMenu);
		Host.Register(2, LevelSelect);
		Host.Register(3, Loading);
		Host.Register(4, Mission);
	}

	/// <summary>
	/// A new object, placed in the world under an optional parent.
	/// </summary>
	public static GameObject Make(string name, Transform parent = null, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.SetActive(active);
		return go;
	}

	static void Splash()
	{
		Make("Splash").AddComponent<SplashBehaviour>();
	}

	static void MainMenu()
	{
		GameObject root = Make("MainMenu");
		MainMenuBehaviour menu = root.AddComponent<MainMenuBehaviour>();
		menu.sound_on = new Sprite("sound_on");
		menu.sound_off = new Sprite("sound_off");
		menu.butAudioSource = root.AddComponent<AudioSource>();
		menu.butSound = new AudioClip("click");
		menu.menuPanel = Make("MenuPanel");
		GameObject sound = Make("SoundButton", menu.menuPanel.transform);
		menu.soundImg = sound.AddComponent<UnityEngine.UI.Button>();
		sound.AddComponent<UnityEngine.UI.Image>();
		menu.exitPanel = Make("ExitPanel", null, false);
		menu.loading = Make("LoadingOverlay", null, false);
	}

	static void LevelSelect()
	{
		GameObject root = Make("LevelSelect");
		LevelSelectBehaviour select = root.AddComponent<LevelSelectBehaviour>();
		select.butSound = root.AddComponent<AudioSource>();
		select.butClip = new AudioClip("click");
		select.butSound.clip = select.butClip;
		select.lock_Img = new GameObject[6];
		for(int i = 0; i < 6; i++)
		{
			select.lock_Img[i] = Make("Lock" + (i + 1), null, false);
		}
	}

	static void Loading()
	{
		Make("Loading").AddComponent<LoadingBehaviour>();
	}
}
