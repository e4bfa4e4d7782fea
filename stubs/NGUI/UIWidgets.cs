// Stand-in for NGUI's widgets (UIRect, UIWidget, UILabel, UISprite, UITexture, UIAtlas, UIPanel):
// plain components that keep the values the game sets (text, sprite name, size, colour/alpha, fill). No drawing.
using System;
using UnityEngine;

public class UIRect : MonoBehaviour
{
	float mAlpha = 1f;

	// The UIRect of the nearest parent object that has one.
	public UIRect parent
	{
		get
		{
			for (Transform t = transform.parent; t != null; t = t.parent)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null)
					return r;
			}
			return null;
		}
	}

	public virtual float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UIWidget : UIRect
{
	public enum AspectRatioSource { Free, BasedOnHeight = 2 }

	public Color color = Color.white;
	public int depth;
	public bool autoResizeBoxCollider;
	float aspectRatio = 1f;
	int mWidth = 100;
	int mHeight = 100;
	AspectRatioSource mKeep = AspectRatioSource.Free;

	public override float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	public int width
	{
		get { return mWidth; }
		set { mWidth = value; }
	}

	public int height
	{
		get { return mHeight; }
		set
		{
			mHeight = value;
			if (mKeep == AspectRatioSource.BasedOnHeight)
				mWidth = (int)Math.Round(mHeight * aspectRatio);
		}
	}

	// Switching away from Free records the current width/height ratio, which later size changes keep.
	public AspectRatioSource keepAspectRatio
	{
		get { return mKeep; }
		set
		{
			if (value != AspectRatioSource.Free && mHeight != 0)
				aspectRatio = (float)mWidth / mHeight;
			mKeep = value;
		}
	}

	// There are no source images, so the size set in the scene stands as the native size.
	public virtual void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text { get { return mText; } set { mText = value ?? ""; } }
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;
	float mFill = 1f;

	public float fillAmount { get { return mFill; } set { mFill = Math.Clamp(value, 0f, 1f); } }
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UIAtlas : MonoBehaviour
{
}

public class UIPanel : UIRect
{
	public Vector4 baseClipRegion;
}
