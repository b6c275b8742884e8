// A small working replacement for Control Freak's TouchController (outside code that no registry
// serves): named axes and buttons that the on-screen stick and buttons set from the host side.
using System.Collections.Generic;
using UnityEngine;

public class TouchController : MonoBehaviour
{
	readonly Dictionary<string, float> axes = new Dictionary<string, float>();
	readonly Dictionary<string, int> downFrame = new Dictionary<string, int>();
	readonly Dictionary<string, int> upFrame = new Dictionary<string, int>();

	public float GetAxis(string name)
	{
		float value;
		return axes.TryGetValue(name, out value) ? value : 0f;
	}

	/// <summary>
	/// True on the frame that button went down.
	/// </summary>
	public bool GetButtonDown(string name)
	{
		int f;
		return downFrame.TryGetValue(name, out f) && f == Time.frameCount;
	}

	public bool GetButtonUp(string name)
	{
		int f;
		return upFrame.TryGetValue(name, out f) && f == Time.frameCount;
	}

	public void SetAxis(string name, float value)
	{
		axes[name] = value;
	}

	/// <summary>
	/// Presses the button on the next frame, as a touch of the on-screen button does.
	/// </summary>
	public void PressButton(string name)
	{
		downFrame[name] = Time.frameCount;
	}

	public void ReleaseButton(string name)
	{
		upFrame[name] = Time.frameCount;
	}
}
