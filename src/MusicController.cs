using UnityEngine;
using System.Collections.Generic;

public class MusicController : MonoBehaviour
{
	[System.Serializable]
	public struct GameSound
	{
		public string name;
		public AudioClip clip;
	}

	public static MusicController instance;

	public AudioSource musicStart;
	public AudioSource musicLoop;

	public AudioSource fadeSource;

	public AudioSource sfxSource;

	[Range(0,1)]
	public float minMusicVolume = 0.1f;

	[Range(0,1)]
	public float maxMusicVolume = 0.7f;
	public float fadeSpeed = 1f;
	private float fadeOutTime;
	public GameSound[] sounds;
	[SerializeField] GameObject SpriteSoundOff;
	private Dictionary<string,AudioClip> sfx = new Dictionary<string,AudioClip> ();

	void Awake()
	{
		instance = this;
		musicStart.volume = maxMusicVolume;
		musicLoop.volume = maxMusicVolume;

		foreach (var s in sounds)
		{
			sfx [s.name] = s.clip;
		}
	}

	// Use this for initialization
	void Start ()
	{
		fadeSource.volume = 0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!musicStart.isPlaying && !musicLoop.isPlaying)
		{
			musicLoop.Play ();
		}

		if (fadeSource.isPlaying)
		{
			// Zero or less marks a looped clip, which stays at full volume: once faded in, it does
			// not fade in again when the clip wraps to its start.
			if (fadeSource.time < fadeOutTime || fadeOutTime <= 0)
			{
				if (!fadeSource.loop || fadeSource.volume < 1f)
					fadeSource.volume = Mathf.Lerp (0f, 1f, fadeSource.time * fadeSpeed);
			}
			else
			{
				fadeSource.volume = Mathf.Lerp (1f, 0f, (fadeSource.time - fadeOutTime) * fadeSpeed);
				
				if (fadeSource.volume == 0)
				{
					fadeSource.Stop();
				}
			}
		}
		else
		{
			fadeSource.volume = 0f;
		}

		// Music ducks as the fade source rises: at a fade volume of 0.5, with 0.7 and 0.1, the
		// loop plays at 0.4.
		musicLoop.volume = Mathf.Lerp (maxMusicVolume, minMusicVolume, fadeSource.volume);
	}

	public void FadePlay (string name, float time = 0)
	{
		AudioClip clip = sfx [name];
		if (clip != null)
		{
			if (fadeSource.isPlaying)
			{
				fadeSource.Stop();
			}

			fadeSource.loop = false;
			fadeSource.clip = clip;
			fadeSource.Play();

			if (time <= 0f)
			{
				time = clip.length;
			}

			// Fade-out starts 1/fadeSpeed seconds before the end, so the volume reaches zero on
			// time: a 5 s clip at fadeSpeed 1 fades from 4 s. A result at or below zero means no
			// fade-out.
			fadeOutTime = time - 1f/fadeSpeed;
		}
	}

	public void FadeLoop (string name)
	{
		AudioClip clip = sfx [name];
		if (clip != null)
		{
			if (fadeSource.isPlaying)
			{
				fadeSource.Stop();
			}
			
			fadeSource.loop = true;
			fadeSource.clip = clip;
			fadeSource.volume = 0f;
			fadeSource.Play();

			fadeOutTime = 0;
		}
	}

	public void FadeStop ()
	{
		if (fadeSource.isPlaying)
		{
			fadeOutTime = fadeSource.time;
		}
	}

	public void Play (string name)
	{
		AudioClip clip = sfx [name];
		if (clip != null)
		{
			if (sfxSource.isPlaying)
			{
				sfxSource.Stop();
			}

			sfxSource.clip = clip;
			sfxSource.Play();
		}
	}

	public void SwitchPlay()
	{
		// The sprite shows when sound is turned off, so it takes the state from before the toggle.
		if (SpriteSoundOff!=null)
			SpriteSoundOff.SetActive (gameObject.activeSelf);

		gameObject.SetActive (!(gameObject.activeSelf) );
	}
}
