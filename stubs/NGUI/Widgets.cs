// Stand-in for the NGUI UI library: rects, widgets (label, sprite, texture), panel, atlas and BetterList.
using System.Collections.Generic;
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
    [System.Serializable]
    public class AnchorPoint
    {
        public int absolute;
    }

    public AnchorPoint bottomAnchor = new AnchorPoint();

    public Transform cachedTransform { get { return transform; } }

    // There is no layout engine here: anchors keep their numbers and nothing is moved by them.
    public void ResetAnchors() { }
    public void UpdateAnchors() { }
    public void Update() { }
}

public class UIWidget : UIRect
{
    public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    [System.NonSerialized] public UIPanel panel;

    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected Pivot mPivot = Pivot.Center;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth;
    protected Vector4 mDrawRegion = new Vector4(0f, 0f, 1f, 1f);

    public Color color { get { return mColor; } set { mColor = value; } }
    public Pivot pivot { get { return mPivot; } set { mPivot = value; } }
    public int width { get { return mWidth; } set { mWidth = value; } }
    public int height { get { return mHeight; } set { mHeight = value; } }
    public int depth { get { return mDepth; } set { mDepth = value; } }
    public Vector4 drawRegion { get { return mDrawRegion; } set { mDrawRegion = value; } }
    public Vector2 localSize { get { return new Vector2(mWidth, mHeight); } }
    public virtual Vector4 border { get { return new Vector4(0f, 0f, 0f, 0f); } set { } }

    // Fraction of the size that lies left of / below the pivot: (0, 1) for TopLeft, (0.5, 0.5) for Center.
    internal Vector2 pivotOffset { get { int p = (int)mPivot; return new Vector2(p % 3 * 0.5f, 1f - p / 3 * 0.5f); } }

    // Bottom-left, top-left, top-right, bottom-right, in local space.
    public Vector3[] localCorners
    {
        get
        {
            Vector2 o = pivotOffset;
            float x0 = -o.x * mWidth, y0 = -o.y * mHeight, x1 = x0 + mWidth, y1 = y0 + mHeight;
            return new[] { new Vector3(x0, y0, 0f), new Vector3(x0, y1, 0f), new Vector3(x1, y1, 0f), new Vector3(x1, y0, 0f) };
        }
    }

    /// <summary>
    /// Does nothing here; NGUI snaps the widget's position and size to whole pixels.
    /// </summary>
    public void MakePixelPerfect() { }
}

public class UILabel : UIWidget
{
    public enum Crispness { Never, OnDesktop, Always }

    public Crispness keepCrispWhenShrunk = Crispness.OnDesktop;
    [SerializeField] string mText = "";
    [SerializeField] int mFontSize = 16;
    [SerializeField] Font mTrueTypeFont;

    public string text { get { return mText; } set { mText = value ?? ""; } }
    public int fontSize { get { return mFontSize; } set { mFontSize = value; } }
    public Font trueTypeFont { get { return mTrueTypeFont; } set { mTrueTypeFont = value; } }
}

public abstract class UIBasicSprite : UIWidget
{
    public enum Type { Simple, Sliced, Tiled, Filled, Advanced }
    public enum FillDirection { Horizontal, Vertical, Radial90, Radial180, Radial360 }

    [SerializeField] protected Type mType = Type.Simple;
    [SerializeField] protected FillDirection mFillDirection = FillDirection.Radial360;
    [SerializeField] protected float mFillAmount = 1f;
    [SerializeField] protected bool mInvert;

    public virtual Type type { get { return mType; } set { mType = value; } }
    public FillDirection fillDirection { get { return mFillDirection; } set { mFillDirection = value; } }
    public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }
    public bool invert { get { return mInvert; } set { mInvert = value; } }
}

/// <summary>
/// border stays zero here; NGUI's UISprite returns the atlas sprite's border.
/// </summary>
public class UISprite : UIBasicSprite
{
    [SerializeField] UIAtlas mAtlas;
    [SerializeField] string mSpriteName;

    public UIAtlas atlas { get { return mAtlas; } set { mAtlas = value; } }
    public string spriteName { get { return mSpriteName; } set { mSpriteName = value; } }
}

public class UITexture : UIBasicSprite
{
    [SerializeField] Texture mTexture;
    [SerializeField] Material mMat;

    public Texture mainTexture { get { return mTexture; } set { mTexture = value; } }
    public Material material { get { return mMat; } set { mMat = value; } }
}

public class UIPanel : UIRect
{
    [SerializeField] Vector2 mClipOffset;
    [SerializeField] Vector4 mClipRange = new Vector4(0f, 0f, 300f, 200f);

    public Vector2 clipOffset { get { return mClipOffset; } set { mClipOffset = value; } }
    public Vector4 baseClipRegion { get { return mClipRange; } set { mClipRange = value; } }
    public float width { get { return mClipRange.z; } }

    /// <summary>
    /// Does nothing here; NGUI rebuilds the panel's draw calls.
    /// </summary>
    public void Refresh() { }
}

// The art is not here: an atlas knows only the sprite names the scene gives it, in the atlas's order.
public class UIAtlas : MonoBehaviour
{
    public List<string> spriteNames = new List<string>();

    public BetterList<string> GetListOfSprites() { BetterList<string> list = new BetterList<string>(); foreach (string s in spriteNames) list.Add(s); return list; }
}

public class BetterList<T>
{
    readonly List<T> mList = new List<T>();

    public int size { get { return mList.Count; } }
    public T this[int i] { get { return mList[i]; } set { mList[i] = value; } }
    public void Add(T item) { mList.Add(item); }
}
