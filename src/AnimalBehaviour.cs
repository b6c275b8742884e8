/*
 * Chases the player with a NavMeshAgent once within 20 units, stops and bites within 4, and sends
 * OnDamage to the player about every second. OnDamage on this animal takes 20 health per hit, and
 * its death path counts the kill and releases energyObject.
 */
using UnityEngine;

public class AnimalBehaviour : MonoBehaviour {
	public Transform mainPlayer;
	NavMeshAgent navAgent;
	Animation animation;
	bool findPlayerFlag=false;
	public float health=100;
    public float attackValue = 10;
    public GameObject energyObject;
	void Start () {
		navAgent=GetComponent<NavMeshAgent>();
		animation=GetComponent<Animation>();
		animation.Play("idleLookAround");
	}

	bool inRange=false;
	float attackTimeCounter=0;
	void Update () {
        // Health below zero also ends up here, so a dead animal keeps its agent off while the
        // death animation plays.
        if (GlobalInfo.MainGameInfo.pauseFlag || GlobalInfo.MainGameInfo.levelComplete || GlobalInfo.MainGameInfo.levelFail || health < 0)
        {
            navAgent.enabled = false;
            return;
        }
		// findPlayerFlag is never reset, so pursuit continues after the player leaves the 20-unit
		// radius.
		if(Vector3.Distance(transform.position, mainPlayer.position)<20){
			findPlayerFlag=true;
			
			if(Vector3.Distance(transform.position,mainPlayer.position)<4){
				inRange=true;
				animation.CrossFade("standBite");
			}
			else{
				inRange=false;
				animation.CrossFade("run");
			}
		}
		
		if(findPlayerFlag){
			if(!inRange)
			{
				navAgent.enabled=true;
				if(!GetComponent<NavMeshAgent>().enabled)
				{
					GetComponent<NavMeshAgent>().enabled=true;
				}
				navAgent.SetDestination(mainPlayer.position);
			}
			else{
				navAgent.enabled=false;
				Vector3 playerPos=new Vector3(mainPlayer.position.x,transform.position.y,mainPlayer.position.z);
				transform.rotation=Quaternion.Slerp(transform.rotation,Quaternion.LookRotation(playerPos-transform.position),1);
				attackTimeCounter+=Time.deltaTime;
				// A bite lands after more than one second of in-range time, and the counter is not
				// reset when the player leaves range.
				if(attackTimeCounter>1){
					mainPlayer.SendMessage("OnDamage",attackValue,SendMessageOptions.DontRequireReceiver);
					attackTimeCounter=0;
				}
			}
		}
	}
	
	public void OnDamage(Vector3 pt){
		if(health<0){
			return;
		}
		// From 100 health, the sixth hit gives -20, the first value below zero, and triggers
		// death.
		health-=20;
		
		if(health<0){
            GlobalInfo.MainGameInfo.killedNumber++;
            energyObject.SetActive(true);
            energyObject.transform.parent = null;

			navAgent.enabled=false;
			animation.CrossFade("death");
			GetComponent<CapsuleCollider>().enabled=false;
			Destroy(gameObject,5);
		}
	}
}
