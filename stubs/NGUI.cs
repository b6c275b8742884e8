// A small working replacement for the NGUI widgets and tween that the scripts use (the real asset is
// outside code that no registry serves).
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

public class UIBasicSprite : MonoBehaviour
{
	public float fillAmount = 1f;
}

public class UISprite : UIBasicSprite
{
	public Color color = new Color(1f, 1f, 1f, 1f);
}

/// <summary>
/// While enabled, runs value from `from` to `to` over duration seconds, then stops.
/// </summary>
public class TweenAlpha : MonoBehaviour
{
	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	public float value;
	float factor;
	float direction = 1f;

	void Update()
	{
		factor = Mathf.Clamp(factor + direction * Time.deltaTime / duration, 0f, 1f);
		value = from + (to - from) * factor;
		if(factor == (direction > 0f ? 1f : 0f))
		{
			enabled = false;
		}
	}

	public void PlayForward()
	{
		direction = 1f;
		enabled = true;
	}

	public void PlayReverse()
	{
		direction = -1f;
		enabled = true;
	}
}
