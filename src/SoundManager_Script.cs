using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the music and the button clicks, and keeps the volume and music volume with their
/// sliders; one instance is kept across scenes.
/// </summary>
public class SoundManager_Script : MonoBehaviour {
	public static SoundManager_Script _instance;

	public Slider volumeSilder;

	public Slider musicSilder;

	public AudioClip mmSound;

	public AudioClip clickSound;

	public AudioSource musicSource;

	public AudioSource effectsSource;

	void Awake()
	{
		if (_instance == null)
		{
			_instance = this;

			DontDestroyOnLoad(gameObject);
		}
		else if (_instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void playMusic_Sound(AudioClip clip)
	{
		musicSource.clip = clip;

		musicSource.Play();
	}

	public void set_AudioListinerVolume(float volume)
	{
		AudioListener.volume = volume;

		volumeSilder.value = volume;

		PlayerPrefs.SetFloat("savedVolume", volume);
	}

	public void set_AudioListinerMusic(float volume)
	{
		musicSource.volume = volume;

		musicSilder.value = volume;

		PlayerPrefs.SetFloat("savedMusicVolume", volume);
	}

	public void buttonClickSound()
	{
		effectsSource.PlayOneShot(clickSound);
	}
}
