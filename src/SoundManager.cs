/*
 * Central audio service. It owns the music AudioSource, plays effects at given positions from
 * prefabs indexed by SoundList, and keeps the start countdown and power-choice sounds as reused
 * children. Music changes are per-frame fades: each fade method sets its own flag, and Update
 * keeps calling the active one. Update checks fade-in, fade-out, down and up in that order, so
 * only one runs per frame. A fade-out ends by switching to in-game or end-game music and starting
 * a fade-in; Pause forwards to the driving and registered motor sounds and lowers or restores the
 * music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	/// <summary>
	/// Values double as indices into soundPrefabs, so this order must match the assignments in
	/// Awake.
	/// </summary>
	public enum SoundList
	{
		POWER_EXPLODE = 0,
		POWER_SLUSHEEDRIP_HIT = 1,
		POWER_MISSILE_LAUNCH = 2,
		POWER_PICKUP = 3,
		POWER_SLUSHEEDRIP_LAUNCH = 4,
		POWER_BOMB_LAUNCH = 5,
		POWER_STICKY = 6,
		SKIDS_START = 7,
		HIT_WALL = 8,
		HIT_CAR = 9,
		POWER_PICKUP_MISSILE = 10,
		POWER_PICKUP_BOOST = 11,
		POWER_PICKUP_STICKY = 12,
		POWER_PICKUP_SLIPPERY = 13,
		POWER_PICKUP_BOMB = 14
	}

	private static SoundManager instance;
	public AudioClip menuIntro;
	public AudioClip endGame;
	public AudioClip[] inGameMusic;
	public GameObject hitWallSoundPrefab;
	public GameObject hitCarSoundPrefab;
	public GameObject powerExplodeSoundPrefab;
	public GameObject powerSlushHitSoundPrefab;
	public GameObject powerMissileLaunchSoundPrefab;
	public GameObject powerPickupPrefab;
	public GameObject powerPickupMissilePrefab;
	public GameObject powerPickupBoostPrefab;
	public GameObject powerPickupStickyPrefab;
	public GameObject powerPickupSlipperyPrefab;
	public GameObject powerPickupBombPrefab;
	public GameObject powerSlushLaunchSoundPrefab;
	public GameObject powerSlushStickyHitPrefab;
	public GameObject powerBombLaunchSoundPrefab;
	public GameObject skidsStartSoundPrefab;
	public GameObject startCooldownSoundPrefab;
	private GameObject startCooldownSound;
	public GameObject lastStartCooldownSoundPrefab;
	private GameObject lastStartCooldownSound;
	public GameObject choosingPowerSoundPrefab;
	private GameObject choosingPowerSound;
	public GameObject skidsLoopSoundPrefab;
	public GameObject speedSoundPrefab;
	public GameObject missileLoopSoundPrefab;
	public AudioClip SoundMotor;
	public AudioClip brakeSound;
	private float musicVolume = 1f;
	private float sfxVolume = 1f;
	/// <summary>
	/// Size of soundPrefabs; Awake writes indices 0 to 14, so it must be at least 15.
	/// </summary>
	public int nbrSounds = 15;
	public float fadeDownVolume = 0.2f;
	public float fadeSpeed = 1f;
	public float fadeUpDwnSpeed = 0.6f;
	private AudioSource audioMusic;
	private GameObject[] soundPrefabs;
	private Transform selfTransform;
	private bool sfxPlaying = true;
	private bool musicPlaying = true;
	private bool IsFadingOutMusic;
	private bool IsFadingInMusic;
	private bool IsFadingDownMusic;
	private bool IsFadingUpMusic;
	/// <summary>
	/// Remembers the argument of the FadeOutMusic call that began the fade, so the repeat calls
	/// from Update switch to the same music.
	/// </summary>
	private bool fadeOutPiece;
	private List<MotorSoundManager> motorSounds = new List<MotorSoundManager>();
	private System.DateTime lastTime;

	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = (SoundManager)FindObjectOfType(typeof(SoundManager));
			}
			return instance;
		}
	}

	public bool MusicPlaying
	{
		get
		{
			return musicPlaying;
		}
		set
		{
			musicPlaying = value;
			if (musicPlaying)
			{
				audioMusic.Play();
			}
			else
			{
				audioMusic.Pause();
			}
		}
	}

	public bool SFXPlaying
	{
		get
		{
			return sfxPlaying;
		}
		set
		{
			sfxPlaying = value;
		}
	}

	private void Awake()
	{
		if (instance != null)
		{
			Object.Destroy(base.gameObject);
		}
		audioMusic = GetComponent<AudioSource>();
		selfTransform = base.transform;
		// Slot i holds the prefab for SoundList value i, e.g. POWER_STICKY (6) plays
		// powerSlushStickyHitPrefab; the order of the assignments does not matter.
		soundPrefabs = new GameObject[nbrSounds];
		soundPrefabs[0] = powerExplodeSoundPrefab;
		soundPrefabs[1] = powerSlushHitSoundPrefab;
		soundPrefabs[2] = powerMissileLaunchSoundPrefab;
		soundPrefabs[3] = powerPickupPrefab;
		soundPrefabs[4] = powerSlushLaunchSoundPrefab;
		soundPrefabs[6] = powerSlushStickyHitPrefab;
		soundPrefabs[5] = powerBombLaunchSoundPrefab;
		soundPrefabs[7] = skidsStartSoundPrefab;
		soundPrefabs[8] = hitWallSoundPrefab;
		soundPrefabs[9] = hitCarSoundPrefab;
		soundPrefabs[10] = powerPickupMissilePrefab;
		soundPrefabs[11] = powerPickupBoostPrefab;
		soundPrefabs[12] = powerPickupStickyPrefab;
		soundPrefabs[13] = powerPickupSlipperyPrefab;
		soundPrefabs[14] = powerPickupBombPrefab;
		// These three are instantiated once and replayed, unlike soundPrefabs entries, which are
		// copied on every play.
		startCooldownSound = (GameObject)Object.Instantiate(startCooldownSoundPrefab);
		startCooldownSound.transform.parent = selfTransform;
		lastStartCooldownSound = (GameObject)Object.Instantiate(lastStartCooldownSoundPrefab);
		lastStartCooldownSound.transform.parent = selfTransform;
		choosingPowerSound = (GameObject)Object.Instantiate(choosingPowerSoundPrefab);
		choosingPowerSound.transform.parent = selfTransform;
	}

	private void Update()
	{
		lastTime = System.DateTime.Now;
		if (IsFadingInMusic)
		{
			FadeInMusic();
		}
		else if (IsFadingOutMusic)
		{
			FadeOutMusic(fadeOutPiece);
		}
		else if (IsFadingDownMusic)
		{
			FadeDownMusic();
		}
		else if (IsFadingUpMusic)
		{
			FadeUpMusic();
		}
	}

	public float GetMusicVolume()
	{
		return musicVolume;
	}

	/// <summary>
	/// Applies at once to the music source, while SetSFXVolume only affects effects started
	/// afterwards.
	/// </summary>
	public void SetMusicVolume(float percent)
	{
		musicVolume = percent;
		InitMusicVolume();
	}

	public void InitMusicVolume()
	{
		audioMusic.volume = musicVolume;
	}

	public float GetSFXVolume()
	{
		return sfxVolume;
	}

	public void SetSFXVolume(float percent)
	{
		sfxVolume = percent;
	}

	private IEnumerator PlaySoundThreaded(SoundList soundType, Vector3 position)
	{
		if (SFXPlaying)
		{
			// Each call creates a new copy under this manager at the given position, set to the
			// current SFX volume.
			GameObject sound = (GameObject)Object.Instantiate(soundPrefabs[(int)soundType]);
			sound.transform.parent = selfTransform;
			sound.transform.position = position;
			sound.audio.volume = sfxVolume;
			sound.audio.Play();
		}
		yield return 0;
	}

	private IEnumerator PlaySoundThreaded(GameObject sound, Vector3 position)
	{
		if (SFXPlaying)
		{
			// This overload moves and plays the caller's own object instead of copying a prefab.
			sound.transform.position = position;
			sound.audio.volume = sfxVolume;
			sound.audio.Play();
		}
		yield return 0;
	}

	public void PlaySound(SoundList soundType, Vector3 position)
	{
		StartCoroutine(PlaySoundThreaded(soundType, position));
	}

	public void PlaySound(GameObject sound, Vector3 position)
	{
		StartCoroutine(PlaySoundThreaded(sound, position));
	}

	public IEnumerator PlayStartCooldownSoundThreaded()
	{
		if (SFXPlaying)
		{
			startCooldownSound.audio.volume = sfxVolume;
			startCooldownSound.audio.Play();
		}
		yield return 0;
	}

	public IEnumerator PlayLastStartCooldownSoundThreaded()
	{
		if (SFXPlaying)
		{
			lastStartCooldownSound.audio.volume = sfxVolume;
			lastStartCooldownSound.audio.Play();
		}
		yield return 0;
	}

	/// <summary>
	/// Cancels every fade and drops registered motor sounds before starting the looping menu track
	/// at full music volume.
	/// </summary>
	public IEnumerator PlayMenuIntroSound()
	{
		motorSounds.Clear();
		IsFadingDownMusic = false;
		IsFadingUpMusic = false;
		IsFadingInMusic = false;
		IsFadingOutMusic = false;
		audioMusic.clip = menuIntro;
		audioMusic.loop = true;
		audioMusic.volume = musicVolume;
		audioMusic.Play();
		yield return 0;
	}

	public IEnumerator PlayEndGameSound()
	{
		audioMusic.clip = endGame;
		audioMusic.loop = true;
		audioMusic.volume = musicVolume;
		audioMusic.Play();
		motorSounds.Clear();
		yield return 0;
	}

	public IEnumerator PlayInGameMusic()
	{
		// Championship IDs are 1-based: ChampionshipID 1 plays inGameMusic[0]. Time trials group
		// tracks in threes, so TrackID 5 plays inGameMusic[1] and anything above 9 plays
		// inGameMusic[3]. Other modes keep the current clip.
		switch ((RaceCreatorData.RACE_MODE)GameManager.Instance.ModeID)
		{
		case RaceCreatorData.RACE_MODE.CHAMPIONCHIP:
			audioMusic.clip = inGameMusic[GameManager.Instance.ChampionshipID - 1];
			break;
		case RaceCreatorData.RACE_MODE.TIME_TRIAL:
			if (GameManager.Instance.TrackID <= 3)
			{
				audioMusic.clip = inGameMusic[0];
			}
			else if (GameManager.Instance.TrackID <= 6)
			{
				audioMusic.clip = inGameMusic[1];
			}
			else if (GameManager.Instance.TrackID <= 9)
			{
				audioMusic.clip = inGameMusic[2];
			}
			else
			{
				audioMusic.clip = inGameMusic[3];
			}
			break;
		}
		audioMusic.loop = true;
		// Starts silent so that a following FadeInMusic can ramp it up to musicVolume.
		audioMusic.volume = 0f;
		audioMusic.Play();
		yield return 0;
	}

	public IEnumerator PlayChoosingPowerUpSound()
	{
		yield return 0;
	}

	public void StopChoosingPowerUpSound()
	{
		choosingPowerSound.audio.Stop();
	}

	public void FadeOutMusic(bool inGameMusic)
	{
		fadeOutPiece = inGameMusic;
		IsFadingInMusic = false;
		// Lowers the volume by fadeSpeed per second, so with the defaults a volume of 1 reaches 0
		// after about one second of frames.
		audioMusic.volume -= Time.deltaTime * fadeSpeed;
		audioMusic.volume = Mathf.Clamp(audioMusic.volume, 0f, musicVolume);
		if (audioMusic.volume == 0f)
		{
			IsFadingOutMusic = false;
			// StartCoroutine runs the chosen music method up to its first yield, so the new clip
			// is already playing when FadeInMusic takes its first step. After PlayEndGameSound the
			// volume already equals musicVolume, so the fade-in ends at once.
			if (inGameMusic)
			{
				StartCoroutine(PlayInGameMusic());
			}
			else
			{
				StartCoroutine(PlayEndGameSound());
			}
			FadeInMusic();
		}
		else
		{
			IsFadingOutMusic = true;
		}
	}

	public void FadeInMusic()
	{
		// Does nothing while a fade-out is still under way; the clamp makes the exact equality
		// reachable, which clears the flag.
		if (!IsFadingOutMusic)
		{
			audioMusic.volume += Time.deltaTime * fadeSpeed;
			audioMusic.volume = Mathf.Clamp(audioMusic.volume, 0f, musicVolume);
			if (audioMusic.volume == musicVolume)
			{
				IsFadingInMusic = false;
			}
			else
			{
				IsFadingInMusic = true;
			}
		}
	}

	private void FadeDownMusic()
	{
		// Jumps straight to fadeDownVolume, or to 0 if already below it, so it normally finishes
		// in one call: 1.0 becomes 0.2 and the flag ends false.
		audioMusic.volume = (audioMusic.volume < fadeDownVolume) ? 0f : fadeDownVolume;
		audioMusic.volume = Mathf.Clamp(audioMusic.volume, (audioMusic.volume < fadeDownVolume) ? 0f : fadeDownVolume, musicVolume);
		if (audioMusic.volume <= fadeDownVolume)
		{
			IsFadingDownMusic = false;
		}
		else
		{
			IsFadingDownMusic = true;
		}
	}

	private void FadeUpMusic()
	{
		IsFadingDownMusic = false;
		// Rises by fadeUpDwnSpeed per second; with the defaults, going from 0.2 back to 1.0 takes
		// about 1.3 seconds.
		audioMusic.volume += Time.deltaTime * fadeUpDwnSpeed;
		audioMusic.volume = Mathf.Clamp(audioMusic.volume, 0f, musicVolume);
		if (audioMusic.volume == musicVolume)
		{
			IsFadingUpMusic = false;
		}
		else
		{
			IsFadingUpMusic = true;
		}
	}

	/// <summary>
	/// true lowers the music and pauses engine sounds; false starts raising the music again. The
	/// cast-and-call expects a NewDriving object in the scene.
	/// </summary>
	public void Pause(bool state)
	{
		((NewDriving)FindObjectOfType(typeof(NewDriving))).PauseSounds(state);
		for (int i = 0; i < motorSounds.Count; i++)
		{
			motorSounds[i].Pause(state);
		}
		if (state)
		{
			FadeDownMusic();
		}
		else
		{
			FadeUpMusic();
		}
	}

	/// <summary>
	/// Registered sounds are paused by Pause and dropped when menu-intro or end-game music starts.
	/// </summary>
	public void AddMotorSound(MotorSoundManager motorSound)
	{
		motorSounds.Add(motorSound);
	}
}
