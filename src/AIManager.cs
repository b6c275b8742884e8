/*
 * Each frame, activates secondPhase once the global kill count exceeds three.
 */
using UnityEngine;

public class AIManager : MonoBehaviour {
    public Transform secondPhase;
	void Start () {
	}
	
	void Update () {
        if (GlobalInfo.MainGameInfo.killedNumber>3 && secondPhase != null)
        {
            secondPhase.gameObject.SetActive(true);
        }
	}
}
