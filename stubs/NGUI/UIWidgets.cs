// Stand-in for the NGUI toolkit (Tasharen Entertainment): the widgets – UIRect, UIWidget,
// UIBasicSprite, UISprite, UITexture, UILabel, UIPanel, UIAtlas, UIButton, UIGrid. They hold
// their values; nothing is drawn.
using System.Reflection;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public abstract float alpha { get; set; }
}

public class UIWidget : UIRect
{
	[SerializeField] protected Color mColor = Color.white;
	public Color color { get { return mColor; } set { mColor = value; } }
	public override float alpha { get { return mColor.a; } set { mColor.a = value; } }

	// NGUI snaps the widget to whole pixels.
	public virtual void MakePixelPerfect()
	{
		Vector3 p = transform.localPosition;
		transform.localPosition = new Vector3(Mathf.RoundToInt(p.x), Mathf.RoundToInt(p.y), Mathf.RoundToInt(p.z));
	}
}

public class UIBasicSprite : UIWidget
{
	[SerializeField] protected float mFillAmount = 1f;
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
}

public class UISprite : UIBasicSprite
{
	[SerializeField] string mSpriteName = "";
	[SerializeField] UIAtlas mAtlas;
	public string spriteName { get { return mSpriteName; } set { mSpriteName = value ?? ""; } }
	public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
}

public class UITexture : UIBasicSprite
{
	[SerializeField] Texture mTexture;
	public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
}

public class UIAtlas : MonoBehaviour { }

public class UILabel : UIWidget
{
	[SerializeField] string mText = "";
	[SerializeField] string mFormat = "";
	[SerializeField] string mKey;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; mFormat = mText; }
	}
	/// <summary>Host helper: the key given to SetKey (null if none).</summary>
	public string key { get { return mKey; } }

	// Project add-on: shows the localised text of a key (through the game's ExLocalization when
	// there is one, else the key itself); SetParam fills its {0}, {1}... with the arguments.
	public void SetKey(string key)
	{
		mKey = key;
		text = Localize(key);
	}
	public void SetParam(params object[] args)
	{
		try { mText = args == null || args.Length == 0 ? mFormat : string.Format(mFormat, args); }
		catch (System.FormatException) { mText = mFormat; }
	}

	static MethodInfo s_getString;
	static PropertyInfo s_instance;
	static bool s_searched;
	static string Localize(string key)
	{
		if (key == null) return "";
		if (!s_searched)
		{
			s_searched = true;
			foreach (Assembly a in System.AppDomain.CurrentDomain.GetAssemblies())
			{
				System.Type t = a.GetType("ExLocalization", false);
				if (t == null) continue;
				s_instance = t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
				s_getString = t.GetMethod("GetString", new[] { typeof(string) });
				break;
			}
		}
		object inst = s_instance == null || s_getString == null ? null : s_instance.GetValue(null);
		return inst == null ? key : s_getString.Invoke(inst, new object[] { key }) as string ?? key;
	}
}

public class UIPanel : UIRect
{
	[SerializeField] float mAlpha = 1f;
	[SerializeField] int mDepth;
	public override float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public int depth { get { return mDepth; } set { mDepth = value; } }
	/// <summary>Host helper: how many times SetDirty was called (NGUI rebuilds the panel's draw calls).</summary>
	public int dirtyCount { get; private set; }
	public void SetDirty() { dirtyCount++; }
}

public class UIWidgetContainer : MonoBehaviour { }
public class UIButtonColor : UIWidgetContainer { }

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
}

public class UIGrid : UIWidgetContainer
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f;
	public float cellHeight = 200f;

	protected virtual void Start() { Reposition(); }

	// Lays the active children out in order, in a row to the right (Horizontal) or a column
	// downwards (Vertical), one cell apart.
	public virtual void Reposition()
	{
		int i = 0;
		for (int c = 0; c < transform.childCount; c++)
		{
			Transform t = transform.GetChild(c);
			if (!t.gameObject.activeSelf) continue;
			float z = t.localPosition.z;
			t.localPosition = arrangement == Arrangement.Vertical ? new Vector3(0f, -cellHeight * i, z) : new Vector3(cellWidth * i, 0f, z);
			i++;
		}
	}
}
