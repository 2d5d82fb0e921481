// Stand-in for the Unity engine: assets and plain components (Texture, Material, Font, AudioClip/AudioSource, Animator, Animation, Camera, colliders, IMGUI, TouchScreenKeyboard).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Font : Object { }
    public class GUISkin : Object { }
    public class Camera : Behaviour { }
    public class Collider2D : Behaviour { }
    public class BoxCollider2D : Collider2D { }

    // Nothing is rendered, so a material's colours and textures are not kept.
    public class Material : Object
    {
        public void SetColor(string name, Color value) { }
        public void SetTexture(string name, Texture value) { }
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; }
    }

    // Plain playback state; time runs with game time while playing and a clip of known length ends unless looped.
    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;
        float offset;
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        float Elapsed => offset + (float)(EngineLoop.time - startedAt);
        float Length => clip is null ? 0f : clip.length;
        public bool isPlaying => playing && isActiveAndEnabled && (loop || Length <= 0f || Elapsed < Length);
        public float time
        {
            get { return !playing ? offset : loop && Length > 0f ? Elapsed % Length : Elapsed; }
            set { offset = value; startedAt = EngineLoop.time; }
        }
        // As in Unity, a source on an inactive object (or disabled) does not play. There is no audio: a play is logged.
        public void Play()
        {
            if (!isActiveAndEnabled) return;
            playing = true; offset = 0f; startedAt = EngineLoop.time;
            if (clip is not null) Debug.Log("Sound: " + name + " plays " + clip.name);
        }
        public void Stop() { playing = false; offset = 0f; }
    }

    /// <summary>Records the trigger and floats it was told.</summary>
    public class Animator : Behaviour
    {
        public string lastTrigger;
        public Dictionary<string, float> floats = new Dictionary<string, float>();
        public void Play(string stateName, int layer, float normalizedTime) { }
        public void Rebind() { }
        public void SetBool(string name, bool value) { }
        public void SetFloat(string name, float value) => floats[name] = value;
        public void SetTrigger(string name) => lastTrigger = name;
    }

    public class Animation : Behaviour
    {
        public bool Play(string animation) => true;
    }

    // Immediate-mode GUI: a window runs its function; Press(text) clicks the button with that text in the next OnGUI.
    public sealed class GUI
    {
        static string pressed;
        public delegate void WindowFunction(int id);
        public static GUISkin skin { get; set; }
        public static void Press(string text) => pressed = text;
        public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
        public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
        {
            int i = Array.IndexOf(texts, pressed);
            if (i < 0) return selected;
            pressed = null;
            return i;
        }
    }

    public sealed class TouchScreenKeyboard
    {
        public static TouchScreenKeyboard Open(string text) => new TouchScreenKeyboard();
    }
}
