/*
 * Owns the music, the UI sound effects and the in-game engine and skid loops, and sets volumes
 * through an audio mixer whose mute state is stored in player prefs. The constructor loads clips,
 * creates persistent music and sound sources and restores the mute settings. OnSceneStart picks
 * the music track for the scene and, in the Game scene, finds the engine and skid sources.
 * OnUpdate then fades those sources each frame toward targets read from the car. OnUpdate needs
 * OnSceneStart to have run in the Game scene first, since it uses the sources found there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

public class AudioManager : Manager, ISceneStart, IUpdate {

	private AudioSource _audioEngine;
	private AudioSource _audioSkid;
	private float _volumeEngine;
	private float _volumeSkid;

	private AudioSource _music;
	private AudioMixer _mixer;

    #region General Sounds
    private AudioSource _sound;

	private AudioClip _musicMenu;
	private AudioClip _musicGame;
    private AudioClip _soundSelect;
    private AudioClip _soundSwipe;
    private AudioClip _soundGarage;

    #endregion

    private float _defaultMusicVolume;
	private float _defaultSoundVolume;

	private float _startTime;

	public AudioManager()
	{
		_mixer = Resources.Load<AudioMixer>("Audio/Mixer");

		// Defaults are read before any muting below, so they hold the mixer's authored levels and
		// SetMusic(true) or SetSound(true) can restore them.
		_mixer.GetFloat("MusicVolume", out _defaultMusicVolume);
		_mixer.GetFloat("SoundVolume", out _defaultSoundVolume);

		if(GameManager.Instance.Stats.GetPlayerPrefBool ("MusicMuted"))
		{
			SetMusic(false);
		}

		if(GameManager.Instance.Stats.GetPlayerPrefBool ("SoundMuted"))
		{
			SetSound(false);
		}

		_musicMenu 	= Resources.Load<AudioClip>("Audio/Music/Drifty-Maintrack-Menu");
		_musicGame 	= Resources.Load<AudioClip>("Audio/Music/Drifty-Maintrack-Racing");
		_soundSelect = Resources.Load<AudioClip>("Audio/FX/Select");
        _soundSwipe =  Resources.Load<AudioClip>("Audio/FX/Swipe");
        _soundGarage = Resources.Load<AudioClip>("Audio/FX/Garage");

        GameObject musicGo = Object.Instantiate(Resources.Load<GameObject>("Audio/Music"), Vector3.zero, Quaternion.identity);
		// Kept across scene loads so music continues and the sources this manager holds stay
		// valid.
		Object.DontDestroyOnLoad(musicGo);

		GameObject soundGo = Object.Instantiate(Resources.Load<GameObject>("Audio/Sound"), Vector3.zero, Quaternion.identity);
		Object.DontDestroyOnLoad(soundGo);
						
		_music = musicGo.GetComponent<AudioSource>();
		_sound = soundGo.GetComponent<AudioSource>();

		_startTime = Time.time;
	}

	public void SetMusic(bool on)
	{
		if(on)
		{
			_mixer.SetFloat("MusicVolume", _defaultMusicVolume);
		}
		else
		{
			// -80 dB is the mixer's floor, which silences the group; the flag is saved inverted,
			// as muted.
			_mixer.SetFloat("MusicVolume", -80f);
		}

		GameManager.Instance.Stats.SetPlayerPref("MusicMuted", !on);
	}

	public void SetSound(bool on)
	{
		if(on)
		{
			_mixer.SetFloat("SoundVolume", _defaultSoundVolume);
		}
		else
		{
			_mixer.SetFloat("SoundVolume", -80f);
		}

		GameManager.Instance.Stats.SetPlayerPref("SoundMuted", !on);
	}

	public void PlaySound(Enums.Sound sound)
	{
		if(sound == Enums.Sound.Select)
		{
			_sound.PlayOneShot(_soundSelect);
		}

        if(sound == Enums.Sound.Swipe)
        {
            _sound.PlayOneShot(_soundSwipe);
        }

        if(sound == Enums.Sound.Garage)
        {
            _sound.PlayOneShot(_soundGarage);
        }
    }

	public void OnSceneStart()
	{
		//Set Ingame Music
		if(SceneManager.GetActiveScene().name == "Game")
		{
			// Swapping only when the clip differs lets music keep playing without a restart across
			// successive Game scene loads.
			if(_music.clip != _musicGame)
			{
				_music.Stop();
				_music.clip = _musicGame;
				_music.Play();
			}

			GameObject audio = GameObject.Find ("Audio");
			_audioEngine = audio.transform.Find ("Engine").GetComponent<AudioSource> ();
			_audioSkid = audio.transform.Find ("Skid").GetComponent<AudioSource> ();

			_audioEngine.volume = 0.0f;
			_audioSkid.volume = 0.0f;


		}
		//Set Menu Music
		else
		{
			if(_music.clip != _musicMenu)
			{
				_music.Stop();
				_music.clip = _musicMenu;
				_music.Play();
			}				
		}
	}

	public void OnUpdate()
	{
		if(SceneManager.GetActiveScene().name == "Game")
		{
			if(Singleton<GameManager>.Instance.Car.CarControl.Drifting)
			{
				_volumeSkid = 1.0f;

			}
			else
			{
				_volumeSkid = 0.0f;
			}

			if(Singleton<GameManager>.Instance.Car.CarControl.Driving)
			{
				_volumeEngine = 1.0f;
			}
			else
			{
				_volumeEngine = 0.0f;
			}


			// Moves 10% of the remaining gap each frame: starting at 0 with target 1, the volume
			// goes 0.1, 0.19, 0.271, so fade speed depends on frame rate.
			_audioEngine.volume = Mathf.Lerp(_audioEngine.volume,_volumeEngine,0.1f);
			_audioSkid.volume = Mathf.Lerp(_audioSkid.volume,_volumeSkid,0.1f);
		}

		// Restarts the music if it has stopped, but only once a second has passed since
		// construction.
		if(!_music.isPlaying && Time.time > _startTime + 1)
		{
			_music.Play();
		}
	}

}
