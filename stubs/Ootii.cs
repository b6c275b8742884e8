// A plain replacement for ootii's Adventure character controller and camera rig (outside code that no
// registry serves): components that the mission scene enables. Moving the character and the camera
// is the asset's own work, outside this game, so they do nothing here.
namespace com.ootii.AI.Controllers
{
	public class AdventureController : UnityEngine.MonoBehaviour
	{
	}
}

namespace com.ootii.Cameras
{
	public class AdventureRig : UnityEngine.MonoBehaviour
	{
	}
}
