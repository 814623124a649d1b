using UnityEngine;

/// <summary>
/// Lives on an object of the first scene and is kept across scene loads. Sound effects: 1 button
/// click, 2 slice or power-up, 3 bomb. Music: 0.
/// </summary>
public class SoundManager : MonoBehaviour {

	public static bool isBGSound = true;
	public static bool isSFXSound = true;
	public AudioSource BGSource;
	public AudioSource SFXSource;
	public AudioClip[] BGClips;
	public AudioClip[] SFXClips;

	static SoundManager instance;

	void Awake ()
	{
		instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public static void PlaySound(int index, float volume)
	{
		if(isSFXSound)
		{
			instance.SFXSource.PlayOneShot(instance.SFXClips[index], volume);
		}
	}

	public static void PlayBGSound(int index, float volume)
	{
		instance.BGSource.clip = instance.BGClips[index];
		instance.BGSource.loop = true;
		instance.BGSource.volume = volume;
		if(isBGSound && !instance.BGSource.isPlaying)
		{
			instance.BGSource.Play();
		}
	}

	// 1 pauses the music; any other value resumes it while the music is on.
	public static void bgSoundOnPause(int state)
	{
		if(state == 1)
		{
			instance.BGSource.Pause();
		}
		else if(isBGSound)
		{
			instance.BGSource.Play();
		}
	}

	public static void SetBGSound()
	{
		if(isBGSound)
		{
			instance.BGSource.Play();
		}
		else
		{
			instance.BGSource.Stop();
		}
	}
}
