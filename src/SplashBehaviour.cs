using UnityEngine;

public class SplashBehaviour : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
		// Moves straight on to scene 1, the main menu, on the first frame.
		Application.LoadLevel(1);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
