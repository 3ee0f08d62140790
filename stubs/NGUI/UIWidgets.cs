// Stand-in for the NGUI toolkit (Tasharen Entertainment): the widgets – UIRect, UIWidget,
// UIBasicSprite, UISprite, UITexture, UILabel, UIPanel, UIAtlas, UIButton, UIGrid. They hold
// their values; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected int mDepth;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected Pivot mPivot = Pivot.Center;

	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int width { get { return mWidth; } set { mWidth = value; } }
	public int height { get { return mHeight; } set { mHeight = value; } }
	public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
	public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
	public void SetDimensions(int w, int h) { mWidth = w; mHeight = h; }

	// NGUI snaps the widget to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.Round(p.x), Mathf.Round(p.y), Mathf.Round(p.z));
	}
}

public class UIBasicSprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
	public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

	[SerializeField] protected float mFillAmount = 1f;
	public Type type { get; set; }
	public FillDirection fillDirection { get; set; }
	public bool invert { get; set; }
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] UIAtlas mAtlas;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
	public bool isValid { get { return mAtlas != null && !string.IsNullOrEmpty(mSpriteName); } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIAtlas : MonoBehaviour
{
	/// <summary>Names of the sprites the atlas holds (the host may fill it).</summary>
	public List<string> spriteNames = new List<string>();
	public Texture texture;
	public List<string> GetListOfSprites() { return new List<string>(spriteNames); }
}

public class UILabel : UIWidget
{
	/// <summary>Localisation lookup used by SetKey (host may set it). When null, a game class
	/// "ExLocalization" with a static Instance and GetString(string) is used if there is one;
	/// without either, the key itself is shown.</summary>
	public static Func<string, string> localize;

	[SerializeField] string mText = "";
	[SerializeField] string mFormat = "";
	[SerializeField] string mKey;
	public int fontSize { get; set; } = 20;
	public Color effectColor { get; set; } = Color.black;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; mFormat = mText; }
	}
	/// <summary>The key given to SetKey (null if none).</summary>
	public string key { get { return mKey; } }

	// Project add-on: the text of a localisation key; SetParam fills its {0}, {1}... placeholders.
	public void SetKey(string key)
	{
		mKey = key;
		text = Localize(key);
	}
	public void SetParam(params object[] args)
	{
		if (args == null || args.Length == 0) { mText = mFormat; return; }
		try { mText = string.Format(mFormat, args); }
		catch (FormatException) { mText = mFormat; }
	}

	static MethodInfo s_getString;
	static PropertyInfo s_instance;
	static bool s_searched;
	static string Localize(string key)
	{
		if (key == null) return "";
		if (localize != null) return localize(key) ?? key;
		if (!s_searched)
		{
			s_searched = true;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type t = a.GetType("ExLocalization", false);
				if (t == null) continue;
				s_instance = t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
				s_getString = t.GetMethod("GetString", new[] { typeof(string) });
				break;
			}
		}
		if (s_instance == null || s_getString == null) return key;
		object inst = s_instance.GetValue(null);
		if (inst == null) return key;
		return s_getString.Invoke(inst, new object[] { key }) as string ?? key;
	}
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	/// <summary>Host helper: how many times SetDirty was called.</summary>
	[NonSerialized] public int dirtyCount;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	public int sortingOrder { get; set; }
	public void SetDirty() { dirtyCount++; }
	public void Refresh() { dirtyCount++; }
}

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
	public GameObject tweenTarget;
	public Color defaultColor = Color.white;
}

public class UIButton : UIButtonColor
{
	[SerializeField] bool mIsEnabled = true;
	// NGUI: a button is enabled when its collider is; the collider follows the flag.
	public bool isEnabled
	{
		get { return mIsEnabled; }
		set
		{
			mIsEnabled = value;
			Collider2D c = GetComponent<Collider2D>();
			if (c != null) c.enabled = value;
		}
	}
	public string normalSprite { get; set; }
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical, CellSnap }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow = false;
	public Action onReposition;

	protected virtual void Start() { Reposition(); }
	protected virtual void Update()
	{
		if (repositionNow) { repositionNow = false; Reposition(); }
	}

	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (!hideInactive || t.gameObject.activeSelf) list.Add(t);
		}
		return list;
	}

	// Lays the (active) children out in order: rows of maxPerLine (0 = one row/column) going
	// right and down by cellWidth / cellHeight.
	public virtual void Reposition()
	{
		int x = 0, y = 0;
		foreach (Transform t in GetChildList())
		{
			float z = t.localPosition.z;
			Vector3 pos = arrangement == Arrangement.Vertical
				? new Vector3(cellWidth * y, -cellHeight * x, z)
				: new Vector3(cellWidth * x, -cellHeight * y, z);
			t.localPosition = pos;
			if (++x >= maxPerLine && maxPerLine > 0) { x = 0; ++y; }
		}
		if (onReposition != null) onReposition();
	}
}
