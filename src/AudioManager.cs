using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the background music and the effects. The Settings screen's two switches, canPlaySound and
/// canPlayFX, are kept in PlayerPrefs, so they hold after a restart.
/// </summary>
public class AudioManager : MonoBehaviour 
{
	public static AudioManager instance { get{ 
			if(mInstance == null){
				mInstance = FindObjectOfType(typeof(AudioManager)) as AudioManager;
				
				if(mInstance == null){
					mInstance = new GameObject("AudioManager").AddComponent<AudioManager>();
				}
			}
			
			return mInstance;
		}}
	
	private static AudioManager mInstance = null;
	
	// Indexed by Sound and by SoundEffect.
	public AudioClip[] music;
	public AudioClip[] effects;
	
	AudioSource musicSource;
	AudioSource effectSource;
	
	bool _canPlaySound = true;
	bool _canPlayFX = true;
	
	public bool canPlaySound
	{
		get{
			return _canPlaySound;
		}
		set{
			_canPlaySound = value;
			PlayerPrefs.SetInt("sound", value ? 1 : 0);
			
			// Turning music back on resumes the current track.
			if(_canPlaySound)
				musicSource.Play();
			else
				musicSource.Stop();
		}
	}
	
	public bool canPlayFX
	{
		get{
			return _canPlayFX;
		}
		set{
			_canPlayFX = value;
			PlayerPrefs.SetInt("soundFX", value ? 1 : 0);
		}
	}
	
	void Awake()
	{
		musicSource = gameObject.AddComponent<AudioSource>();
		musicSource.loop = true;
		effectSource = gameObject.AddComponent<AudioSource>();
		
		_canPlaySound = PlayerPrefs.GetInt("sound", 1) == 1;
		_canPlayFX = PlayerPrefs.GetInt("soundFX", 1) == 1;
	}
	
	/// <summary>
	/// The music pauses with the game and goes on when it resumes. Only the pause event is taken:
	/// Quit plays the menu music before it stops the game.
	/// </summary>
	public void Register()
	{
		GameManager.instance.OnGamePaused += OnGamePause;
	}
	
	void OnGamePause(bool pause)
	{
		if(pause)
			musicSource.Pause();
		else if(_canPlaySound)
			musicSource.Play();
	}
	
	public void PlayBackgroundMusic(Sound sound)
	{
		AudioClip clip = music[(int)sound];
		
		// Asking for the track already playing keeps it going.
		if(musicSource.clip == clip && musicSource.isPlaying)
			return;
		
		musicSource.clip = clip;
		
		if(_canPlaySound)
			musicSource.Play();
	}
	
	public void PlayEffect(SoundEffect effect)
	{
		if(_canPlayFX)
			effectSource.PlayOneShot(effects[(int)effect]);
	}
	
	/// <summary>
	/// The player's plane blowing up: the crash is heard over the music.
	/// </summary>
	public void ExplodePlane()
	{
		if(_canPlayFX)
			effectSource.PlayOneShot(music[(int)Sound.JetCrash]);
	}
}
