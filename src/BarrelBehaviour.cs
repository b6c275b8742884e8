using UnityEngine;

public class BarrelBehaviour : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// A grenade hit is treated like any damage at the barrel's own position.
    /// </summary>
    public void OnGrenadeAttacked()
    {
        OnDamage(transform.position);
    }

	public void OnDamage(float val)
    {
        OnDamage(transform.position);
    }

    /// <summary>
    /// The hit point is ignored; the barrel needs a parent, and that parent may lack an OnExplosion
    /// receiver.
    /// </summary>
    public void OnDamage(Vector3 pt)
    {
        transform.parent.SendMessage("OnExplosion", SendMessageOptions.DontRequireReceiver);
    }
}
