// Stand-in for NGUI's controls (UIButton, UIButtonScale, UIGrid, UIScrollView, UIProgressBar): they keep their values.
// Clicks are delivered by the host calling the public handler directly.
using System;
using UnityEngine;

public class UIButton : MonoBehaviour
{
}

public class UIButtonScale : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;
	public float cellHeight = 200f;
}

public class UIScrollView : MonoBehaviour
{
	// Nothing scrolls in the stand-in, so the view is always at its start.
	public void ResetPosition() { }
}

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Math.Clamp(value, 0f, 1f); } }
}
