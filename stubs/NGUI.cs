// Stand-in for the NGUI widgets that the scripts use: the state that they set and the host shows.
using System;
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public float barSize;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

// Moves its alpha value from `from` to `to` over `duration` seconds.
public class TweenAlpha : MonoBehaviour
{
	public float from = 1;
	public float to = 1;
	public float duration = 1;
	public float value;
	float elapsed;

	void Update()
	{
		elapsed += Time.deltaTime;
		value = from + (to - from) * Math.Min(1, elapsed / duration);
	}
}
