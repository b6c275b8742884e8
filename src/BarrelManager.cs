/*
 * OnExplosion runs once: it shows the flame, spawns an explosion effect that lasts three seconds
 * and sends OnGrenadeAttacked to every AIPlayer-tagged collider within 10 units.
 */
using UnityEngine;

public class BarrelManager : MonoBehaviour {
	bool exploded=false;
	public GameObject flame;
	public GameObject explosion;
	void Start () {
	}
	
	void Update () {
	}
	
	public void OnExplosion(){
		if(exploded){
			return;
		}
		exploded=true;
		flame.SetActive(true);
		transform.parent=null;
		Collider[] hit=Physics.OverlapSphere(transform.position,10);
		GameObject explosionClone=(GameObject)Instantiate(explosion,transform.position,Quaternion.identity);
		Destroy(explosionClone,3);
		foreach(Collider col in hit){
			if(col.gameObject.CompareTag("AIPlayer")){
				col.gameObject.SendMessage("OnGrenadeAttacked",SendMessageOptions.DontRequireReceiver);
			}
		}
		// Disabling stops Update only; the exploded flag is what blocks repeat calls.
		enabled=false;

	}
}
