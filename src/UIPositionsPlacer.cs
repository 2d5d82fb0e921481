/*
 * Lays out the slots of a tactic scheme on a pitch drawn in perspective. Each scheme coordinate is
 * scaled so that far rows are narrower and closer together, and gets a draw depth that puts nearer
 * rows on top. With a prefab, each slot is a UIFootballerPosition carrying a UIToggle whose
 * changes reach OnSelectionChange, which forwards the chosen slot through SelectionChanged.
 * Reposition must run before Positions is read.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using System;
using Random = UnityEngine.Random;

public class UIPositionsPlacer : MonoBehaviour
{
    /// <summary>
    /// Action to resend on SelectionChanged signal
    /// </summary>
    public Action<UIFootballerPosition> SelectionChanged;

    /// <summary>
    /// Horizontal scale at the far end of the pitch; Size.x is used at the near end.
    /// </summary>
    public float FarWidth = 1;
    /// <summary>
    /// Vertical scale factor at the far end; at the near end the factor is 1.
    /// </summary>
    public float IsoCorrection = 0.8f;

    /// <summary>
    /// Scale
    /// </summary>
    public Vector2 Size;

    /// <summary>
    /// Тактическая схема в соответствии с которой будет расставляться.
    /// </summary>
    public TacticScheme Scheme;
    public UIAtlas Atlas;
    public Font Font;
    public GameObject Prefab;
    public int Depth = 1;


    /// <summary>
    /// Ui Positions on Field
    /// </summary>
    [System.NonSerialized]
    public UIFootballerPosition[] Positions;

    Vector2[] _vecs;
    FootballerPositions[] _pos;
    Transform _t;


    void Awake()
    {
    }

    void Start()
    {
    }


    /// <summary>
    /// With UseDataClubScheme, the club's current scheme replaces Scheme before layout. Positions
    /// is allocated only while it is null, so later calls reuse the existing slot objects by index.
    /// </summary>
    public void Reposition(bool UseDataClubScheme = true)
    {
        TacticScheme backupscheme = Scheme;
        Vector2[] backup = backupscheme.GetCoordinates();
        _t = transform;

        if (UseDataClubScheme)
            Scheme = DataClub.instance.Scheme;

        _vecs = Scheme.GetCoordinates();
        _pos = Scheme.GetPositions();

        if (Positions == null)
            Positions = new UIFootballerPosition[_vecs.Length];

        for (int i = 0; i < _vecs.Length; i++)
        {
            Vector2 v = _vecs[i];

            // Maps scheme y from -1..1 to 0..1, where 0 is nearest and 1 farthest; for example y
            // 0.6 gives 0.8.
            float y = Mathf.Clamp01((_vecs[i].y + 1)*0.5f);

            // With Size.x 400, the default FarWidth 1 and depth 0.8, x is multiplied by 400 + (1 -
            // 400) * 0.8 = 80.8.
            v.x *= Mathf.Lerp(Size.x, FarWidth, y);
            // With IsoCorrection 0.8 and depth 0.8, y is scaled by Size.y * 0.84. The depth
            // computed next is 10 - 8 + Depth, which is 3 with the default Depth 1; the nearest
            // row gets 11.
            v.y *= Size.y*Mathf.Lerp(1, IsoCorrection, y) ;
            // чем дальше, тем меньше
            int depth = 10 - Mathf.RoundToInt(y*10) + Depth;


            // Without a prefab, each call builds a new labelled rectangle for the slot and
            // Positions is not filled, so these slots raise no selection events.
            if (Prefab == null)
                CreateSprite(_pos[i], v);
            else
            {
                if (Positions[i] == null)
                    Positions[i] = Instantiate(Prefab).GetComponent<UIFootballerPosition>();

                Transform t = Positions[i].transform;

                t.parent = _t;
                t.localScale = Vector3.one;
                t.localPosition = v;

                UIFootballerPosition pos = t.GetComponent<UIFootballerPosition>();
                pos.Position = _pos[i];

                UIToggle toggle = t.GetComponent<UIToggle>();
                // Only the first slot is marked to start active, which makes it the initial
                // selection.
                if (i == 0)
                    toggle.startsActive = true;

                // The handler is added only once, however often Reposition runs.
                EventDelegate.Add(toggle.onChange, OnSelectionChange);

                pos.Depth = depth;

                pos.Repaint();
            }
        }
    }

    void Update()
    {
    }


    /// <summary>
    /// Builds a 100x80 sliced white sprite on layer 8 under this object, tinted with the position's
    /// colour. A white label with the position's text sits one depth above it.
    /// </summary>
    void CreateSprite(FootballerPositions p, Vector2 v)
    {
        var go = new GameObject("p");
        go.layer = 8;
        Transform t = go.transform;

        UISprite s = go.AddComponent<UISprite>();
        s.atlas = Atlas;
        s.spriteName = "RectWhite";
        s.type = UIBasicSprite.Type.Sliced;
        s.width = 100;
        s.height = 80;

        s.color = p.GetColor();
        s.depth = 2;

        GameObject subtext = new GameObject("l");
        subtext.layer = 8;
        subtext.transform.parent = t;
        UILabel l = subtext.AddComponent<UILabel>();
        l.depth = s.depth + 1;
        l.text = p.GetString();
        l.color = Color.white;
        l.width = s.width;
        l.height = s.height;
        l.trueTypeFont = Font;
        l.fontSize = 50;



        t.parent = _t;
        t.localScale = Vector3.one;
        t.localPosition = v;
    }

    /// <summary>
    /// Registered as each slot toggle's onChange handler; UIToggle.current is the toggle that
    /// changed.
    /// </summary>
    void OnSelectionChange()
    {
        // During a match the click is refused and the match alert redraws to restore the earlier
        // state, except on the in-match tactics page, whose slots are picked for substitutions.
        if (FootballManager.IsMatchTime && !(SelectionChanged != null && SelectionChanged.Target is UIPageTournamentPageMatchTactics))
        {
            if(FootballManager.Instance.LockedForMatchAlert!=null)
                FootballManager.Instance.LockedForMatchAlert.Show();
            UICurrentMatchAlert.instance.MatchNextRedraw();
            return;
        }


        // A toggle fires both when it switches on and when it switches off; only the one switching
        // on is reported.
        if (!UIToggle.current.value) return;


        if (SelectionChanged == null)
            return;

        Debug.LogWarning("OnSelectionChanged");

        UIFootballerPosition p = UIToggle.current.GetComponent<UIFootballerPosition>();
        // Only toggles that belong to this placer's Positions are forwarded.
        int i = Array.IndexOf(Positions, p);
        if (i > -1) SelectionChanged(p);
    }
}
