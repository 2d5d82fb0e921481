/*
 * Places a scheme's players on a cup match field. Each Reposition destroys the previous slot
 * objects and instantiates one UIFootballerFieldPos from Prefab per scheme coordinate, tagged with
 * its position. When teamOwn is false, the layout is mirrored horizontally.
 */
using UnityEngine;
using Object = UnityEngine.Object;
using System;
using Random = UnityEngine.Random;

public class UIPositionsPlacerCup : MonoBehaviour
{
    /// <summary>
    /// Action to resend on SelectionChanged signal
    /// </summary>
    public Action<UIFootballerPosition> SelectionChanged;

    /// <summary>
    /// Scale
    /// </summary>
    public Vector2 Size;

    /// <summary>
    /// Тактическая схема в соответствии с которой будет расставляться.
    /// </summary>
    public TacticScheme Scheme;
    public GameObject Prefab;

    /// <summary>
    /// Ui Positions on Field
    /// </summary>
    [System.NonSerialized]
    public UIFootballerFieldPos[] Positions;
    /// <summary>
    /// When false, x is negated, so the side is mirrored.
    /// </summary>
    public bool teamOwn=true;

    Vector2[] _vecs;
    FootballerPositions[] _pos;
    Transform _t;
    
    void Awake()
    {
    }

    void Start()
    {
    }


    public void Reposition()
    {
        // With no scheme, nothing changes and the old slots stay in place.
        if (Scheme == TacticScheme.None)
            return;
        
        _t = transform;

        _vecs = Scheme.GetCoordinates();
        _pos = Scheme.GetPositions();

        // The old slots are destroyed and the array is rebuilt, so each call yields exactly one
        // slot per coordinate.
        if (Positions != null)
        {
            foreach (var position in Positions)
            {
                NGUITools.Destroy(position.gameObject);
            }
        }

        Positions = new UIFootballerFieldPos[_vecs.Length];

        int turnby = 1;
        if (!teamOwn) turnby = -1;
        for (int i = 0; i < _vecs.Length; i++)
        {
            Vector2 v = _vecs[i];
            
            // Subtracts 1 and halves: x 1 becomes 0 and x -1 becomes -1. Example with Size.x 300
            // and teamOwn false: x -1 becomes -1, then -1 * -1 * 300 = 300.
            v.x = (v.x - 1)*0.5f;

            v.x *= turnby * Size.x;
            v.y *= Size.y;

            var go = Object.Instantiate(Prefab);
            var tr = go.transform;
            tr.parent = _t;
            tr.localScale = Vector3.one;
            tr.localPosition = v;

            var panel = go.GetComponent<UIFootballerFieldPos>();
            panel.Position = _pos[i];
            Positions[i] = panel;

        }
    }

    void Update()
    {
    }
}
