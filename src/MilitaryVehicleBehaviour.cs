/*
 * Shows the vehicle's explosion on a grenade hit and detaches the vehicle from its parent.
 */
using UnityEngine;

public class MilitaryVehicleBehaviour : MonoBehaviour 
{
	private bool destroyed = false;
	
	public Transform explosion;
	
	void Start () 
	{
	}
	
	void Update () 
	{
	}
	
	public void OnGrenadeAttacked()
	{
		destroyed = true;
		
		explosion.gameObject.SetActive(true);
		
		transform.parent = null;
	}
} 
