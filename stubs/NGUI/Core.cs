// Stand-in for the NGUI UI library: event delegates, localization, colour text and helper functions.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    readonly Callback mCallback;
    readonly MonoBehaviour mTarget;
    readonly string mMethodName;

    public EventDelegate(Callback call) { mCallback = call; }

    // Calls the named method of target by reflection (parameters, if any, get default values).
    public EventDelegate(MonoBehaviour target, string methodName)
    {
        mTarget = target;
        mMethodName = methodName;
    }

    bool isValid { get { return mCallback != null || (mTarget != null && !string.IsNullOrEmpty(mMethodName)); } }

    bool Same(EventDelegate other)
    {
        return other == this || (other != null && (mCallback != null ? mCallback.Equals(other.mCallback)
            : other.mCallback == null && ReferenceEquals(mTarget, other.mTarget) && mMethodName == other.mMethodName));
    }

    public bool Execute()
    {
        if (mCallback != null) { mCallback(); return true; }
        if (!isValid) return false;
        const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = System.Array.Find(t.GetMethods(flags), x => x.Name == mMethodName);
            if (m == null) continue;
            ParameterInfo[] ps = m.GetParameters();
            object[] args = new object[ps.Length];
            for (int i = 0; i < ps.Length; i++)
                if (ps[i].ParameterType.IsValueType) args[i] = System.Activator.CreateInstance(ps[i].ParameterType);
            try { m.Invoke(mTarget, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            return true;
        }
        Debug.LogError("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType());
        return false;
    }

    public static EventDelegate Add(List<EventDelegate> list, Callback callback)
    {
        if (list == null) { Debug.LogWarning("Attempting to add a callback to a list that's null"); return null; }
        EventDelegate ed = new EventDelegate(callback);
        return AddUnique(list, ed);
    }

    internal static EventDelegate AddUnique(List<EventDelegate> list, EventDelegate ed)
    {
        foreach (EventDelegate del in list) if (del != null && del.Same(ed)) return del;
        list.Add(ed);
        return ed;
    }

    public static bool IsValid(List<EventDelegate> list)
    {
        if (list != null) foreach (EventDelegate del in list) if (del != null && del.isValid) return true;
        return false;
    }

    // Runs each delegate in order; an exception is logged and the rest still run (as in NGUI).
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        for (int i = 0; i < list.Count; i++)
        {
            EventDelegate del = list[i];
            if (del == null) continue;
            try { del.Execute(); }
            catch (System.Exception ex) { Debug.LogException(ex, del.mTarget); }
        }
    }
}

// Texts come from the game's text table; a key it lacks is given back as it is.
public static class Localization
{
    static string mLanguage = "English";
    static Dictionary<string, string> mTexts;

    public static string language { get { return mLanguage; } set { mLanguage = value; mTexts = null; } }

    // The game's text table ("KEY,English,..." lines, as NGUI's Localization asset); a language it lacks shows the keys.
    public static string Get(string key)
    {
        if (string.IsNullOrEmpty(key)) return null;
        if (mTexts == null)
        {
            mTexts = new Dictionary<string, string>();
            using (var reader = new System.IO.StreamReader(typeof(Localization).Assembly.GetManifestResourceStream("Localization.csv")))
            {
                int column = System.Array.IndexOf(reader.ReadLine().Split(','), mLanguage);
                for (string line; column == 1 && (line = reader.ReadLine()) != null; )
                    if (line.IndexOf(',') > 0) mTexts[line.Substring(0, line.IndexOf(','))] = line.Substring(line.IndexOf(',') + 1);
            }
        }
        return mTexts.TryGetValue(key, out string text) ? text : key;
    }
}

public static class NGUIText
{
    static int Hex(char ch)
    {
        if (ch >= '0' && ch <= '9') return ch - '0';
        if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
        if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
        return 0xF;
    }

    static float Byte(string text, int offset) { return ((Hex(text[offset]) << 4) | Hex(text[offset + 1])) / 255f; }

    // "RRGGBB" at offset.
    public static Color ParseColor(string text, int offset = 0)
    {
        return new Color(Byte(text, offset), Byte(text, offset + 2), Byte(text, offset + 4));
    }

    // "RRGGBBAA" at offset.
    public static Color ParseColor32(string text, int offset)
    {
        return new Color(Byte(text, offset), Byte(text, offset + 2), Byte(text, offset + 4), Byte(text, offset + 6));
    }

    static int ColorToInt(Color c)
    {
        return (Mathf.RoundToInt(c.r * 255f) << 24) | (Mathf.RoundToInt(c.g * 255f) << 16)
            | (Mathf.RoundToInt(c.b * 255f) << 8) | Mathf.RoundToInt(c.a * 255f);
    }

    public static string EncodeColor(Color c) { return ((ColorToInt(c) >> 8) & 0xFFFFFF).ToString("X6"); }

    public static string EncodeColor32(Color c) { return ColorToInt(c).ToString("X8"); }
}

public static class NGUITools
{
    // There is no audio here.
    public static AudioSource PlaySound(AudioClip clip, float volume, float pitch) { return null; }

    public static void AddWidgetCollider(GameObject go)
    {
        if (go != null && go.GetComponent<BoxCollider2D>() == null) go.AddComponent<BoxCollider2D>();
    }

    public static void UpdateWidgetCollider(BoxCollider2D box, bool considerInactive) { }

    // As in NGUI, a game object is taken off its parent at once (so a grid repositioned in the same
    // frame no longer counts it) and destroyed at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj == null) return;
        GameObject go = obj is Transform ? ((Transform)obj).gameObject : obj as GameObject;
        if (go != null)
        {
            go.transform.parent = null;
            Object.Destroy(go);
        }
        else Object.Destroy(obj);
    }

    public static void SetActive(GameObject go, bool state)
    {
        if (go != null) go.SetActive(state);
    }
}
