// Stand-in for NGUI's widgets and panels (UIRect, UIWidget, UILabel, UISprite, UITexture, UIPanel, UIRoot): they keep what is set on them; nothing is drawn.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
}

public class UIWidget : UIRect
{
	/// <summary>
	/// Holds two of NGUI's nine pivots, so their numbers differ: NGUI gives Center 4 and Bottom 7,
	/// while this stub gives them 0 and 1.
	/// </summary>
	public enum Pivot
	{
		Center,
		Bottom,
	}

	Color mColor = Color.white;
	Pivot mPivot = Pivot.Center;
	internal int width = 100;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}
}

public class UILabel : UIWidget
{
	string mText = "";

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}
}

public class UISprite : UIWidget
{
	float mFillAmount = 1f;
	string mSpriteName;

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	public string spriteName
	{
		get { return mSpriteName; }
		set { mSpriteName = value; }
	}
}

public class UITexture : UIWidget
{
	Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}
}

public class UIPanel : UIRect
{
	int mDepth;

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}
}

public class UIRoot : MonoBehaviour
{
}
