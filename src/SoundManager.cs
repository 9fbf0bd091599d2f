/*
 * Keeps one SoundManager alive across scenes: later copies destroy themselves in Awake, and the
 * static playMusic and playSound calls forward to the surviving instance, doing nothing when there
 * is none. Background music runs on the object's own AudioSource and is changed by a coroutine
 * that fades the old clip out and a clip loaded from Resources under "music/" in. Short effects
 * borrow pooled AudioSource components on the same object, are tracked in playingSoundList while
 * they play, and go back to the pool afterwards. Volume and on/off settings come from PlayerPrefs
 * through refresh, and the volume setters write them back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Key strings shared by SoundManager's PlayerPrefs reads and writes.
/// </summary>
public class PlayerPrefabNames{
	public const string musicVol="musicVol";
	public const string soundVol="soundVol";
	public const string soundOn ="soundOn";
	public const string FBScore = "FBScore";
}


public class SoundManager : MonoBehaviour {

	private static SoundManager _instance;

	public AudioClip btnClickSound;
	public AudioClip kickBallSound;
	public AudioClip bodyHitBallSound;
	public AudioClip barHitBallSound;
	public AudioClip keeperHitBallSound;
	public AudioClip modelHitBallSound;
	public AudioClip groundHitBallSound;
	public AudioClip netHitBallSound;
	public AudioClip cheerSound;
	public AudioClip disappointSound;
	public AudioClip hitBullEye;
	public AudioClip perfect;
	public AudioClip star;
	public AudioClip getBall;
	public AudioClip newRecord;
	public AudioClip btnClick;
	public AudioClip slide;
	public AudioClip clickBall;
	public AudioClip matchStartSound;
	public AudioClip firstHalfEndSound;
	public AudioClip secondHalfEndSound;
	public AudioClip addPointSound;
	public AudioClip academyGoalSound;
	public AudioClip academyLoseSound;
	public AudioClip matchRender;
	public AudioClip levelUp;
	public AudioClip loading;
	public AudioClip dribble;
	public AudioClip goalAttemptFly;
	public AudioClip goalAttemptActive;
	public AudioClip goalAttemptUse;

    /// <summary>
    /// Idle effect sources; getAudioSource takes from the end of the list and recycleAudioSource
    /// puts sources back.
    /// </summary>
    List<AudioSource> pool = new List<AudioSource>();


	private AudioSource musicAudioSource;
	private AudioClip _musicClip;
	/// <summary>
	/// Defaults for when PlayerPrefs has no saved value; refresh overwrites each one whose key
	/// exists.
	/// </summary>
	private float _musicVolumeScale = 1;
	private float _soundVolumeScale = 1;
	private bool _soundOn =true;
	/// <summary>
	/// Handle of the running crossFadeMusic coroutine, kept so a new track or an app pause can stop
	/// it first.
	/// </summary>
	private Coroutine _cor;

    /// <summary>
    /// Sources now playing an effect; playTheSound refuses new effects while this holds more than
    /// 15.
    /// </summary>
    public List<AudioSource> playingSoundList = new List<AudioSource>();

	void Awake(){
		// Only the first instance survives; later ones destroy their GameObject and skip the rest
		// of setup, including the sceneLoaded subscription.
		if (_instance != null) {
			Destroy (this.gameObject);
			return;
		}
		// refresh runs before musicAudioSource is assigned, so here it only loads the settings and
		// skips its play/pause step.
		refresh ();
		_instance = this;
		GameObject.DontDestroyOnLoad (this.gameObject);
		musicAudioSource = base.GetComponent<AudioSource> ();
        SceneManager.sceneLoaded += onSceneLoaded;
    }
	
	/// <summary>
	/// A key that is missing leaves the current value; soundOn is stored as an int where 1 means
	/// on. Turning sound off pauses the music but leaves its volume alone.
	/// </summary>
	public void refresh(){
        if (PlayerPrefs.HasKey (PlayerPrefabNames.musicVol)) {
			_musicVolumeScale = PlayerPrefs.GetFloat (PlayerPrefabNames.musicVol);
		}
		if (PlayerPrefs.HasKey (PlayerPrefabNames.soundVol)) {
			_soundVolumeScale = PlayerPrefs.GetFloat (PlayerPrefabNames.soundVol);
		}

		if (PlayerPrefs.HasKey (PlayerPrefabNames.soundOn)) {
			_soundOn = PlayerPrefs.GetInt (PlayerPrefabNames.soundOn)==1?true:false ;
		}
		if (musicAudioSource != null) {
			if(musicAudioSource.clip!=null){
				if(_soundOn){
					musicAudioSource.Play();
				}else{
					musicAudioSource.Pause();
				}
			}
		}
    }

	public static SoundManager instance{
		get{
			return _instance;
		}
	}
	// Use this for initialization
	void Start () {
        if (SceneManager.GetActiveScene().name == "StartScene")
        {
            // Starts the track only when no clip, or a clip with another name, is loaded.
            if (musicAudioSource.clip == null || musicAudioSource.clip.name != bgMusicName)
            {
                playMusic(bgMusicName);
            }
        }
    }
    string bgMusicName="bg";

	public float  musicVolumeScale{
		get{
			return _musicVolumeScale;
		}
		// The value is saved and applied only while a music clip is loaded; otherwise just the
		// field changes, and the next fade-in ramps up to it.
		set{
			_musicVolumeScale = value;
			if(musicAudioSource.clip!=null){
				PlayerPrefs.SetFloat (PlayerPrefabNames.musicVol, value);
				musicAudioSource.volume = _musicVolumeScale;
				// A volume of 0 pauses the music, and it starts again when the volume goes back
				// up while the sound is on.
				if(_musicVolumeScale==0){
					musicAudioSource.Pause();
				}else{
					if(!musicAudioSource.isPlaying && _soundOn)
					{
						musicAudioSource.Play ();
					}
				}
            }
		}
	}
	/// <summary>
	/// When the load yields null, as for a name with no matching clip, the crossfade only fades out
	/// the current clip and leaves no music.
	/// </summary>
	public static void playMusic(string clipName){
		if(instance!=null){
			instance.playTheMusic (clipName);
		}
	}
	
	protected void playTheMusic(string clipName){
		_musicClip = Resources.Load<AudioClip>("music/"+clipName);
		// Stopping the earlier fade keeps two coroutines from writing the volume at once; the new
		// fade starts from whatever volume the old one left.
		if(_cor!=null){
			StopCoroutine(_cor);
		}
		_cor = StartCoroutine (crossFadeMusic());
	}
	private IEnumerator crossFadeMusic(){
		// Each fade takes 21 steps (0 through 20) of 0.03 s, about 0.63 s; fading out from 0.8,
		// step 10 sets 0.4.
		int fadeFrame = 20;
		if (musicAudioSource.clip != null) {
			int  step =0;
			float  vol = musicAudioSource.volume;
			while(step<=fadeFrame){
				musicAudioSource.volume = Mathf.Lerp(vol, 0, (step*1f)/fadeFrame);
				yield return new WaitForSeconds(0.03f);
				step ++;
			}
			musicAudioSource.clip = null;
		}
		
		if (_musicClip != null) {
			musicAudioSource.clip = _musicClip;
			musicAudioSource.loop= true;
			// The source stays paused while its volume ramps from 0 to musicVolumeScale, so the
			// new track is heard only once the ramp ends, and only if volume is above 0 and sound
			// is on.
			musicAudioSource.Pause();
			int  step =0;
			while(step<=fadeFrame){
				musicAudioSource.volume = Mathf.Lerp(0, musicVolumeScale, (step*1f)/fadeFrame);
				yield return new WaitForSeconds(0.03f);
				step ++;
			}
			if (_musicVolumeScale > 0 && _soundOn) {
				musicAudioSource.Play((ulong)0);
			}
		}
	}
	
	public float  soundVolumeScale{
		get{
			return _soundVolumeScale;
		}
		// Effects started later use the new value; effects already playing keep the volume they
		// started with.
		set{
			_soundVolumeScale = value;
			PlayerPrefs.SetFloat (PlayerPrefabNames.soundVol, value);
		}
	}
	
	/// <summary>
	/// volScale multiplies the global effect volume: 0.5 with soundVolumeScale 0.8 plays at 0.4.
	/// </summary>
	public static void playSound(AudioClip clip, float delay=0, float  volScale= 1, float pitch = 1){
		if (instance != null) {
			instance.playTheSound (clip, delay, volScale, pitch);
		}
	}
	protected void playTheSound(AudioClip clip, float delay =0 , float volScale = 1, float pitch = 1){
		if (!_soundOn) {
			return;
		}
		if (soundVolumeScale <= 0) {
			return;
		}
		if (clip == null) {
			return;
		}

        // At most 16 effects play together; further requests are dropped, not queued.
        if (playingSoundList.Count>15)
        {
            return;
        }
		StartCoroutine (playOneShotSound(clip,delay,volScale,pitch));
	}
    private IEnumerator playOneShotSound(AudioClip clip, float delay = 0, float volScale = 1f, float pitch = 1f)
    {
        AudioSource source = getAudioSource();
        if (source == null)
        {
            yield break;
        }
        playingSoundList.Add(source);
        source.clip = clip;
        source.volume = soundVolumeScale * volScale;
        source.loop = false;
        source.pitch = pitch;
        source.PlayDelayed(delay);
        yield return null;
        // The source is held for one frame plus delay plus clip length: a 1.2 s clip with a 0.5 s
        // delay frees it after about 1.7 s.
        yield return new WaitForSeconds(clip.length + delay);
        recycleAudioSource(source);

    }

	/// <summary>
	/// Disabling the source stops it; the Contains check keeps a source from entering the pool
	/// twice.
	/// </summary>
	void recycleAudioSource(AudioSource  source){
		source.enabled = false;
		source.clip = null;
		playingSoundList.Remove(source);
		if(!pool.Contains(source)){
			pool.Add (source);
		}
	}
    /// <summary>
    /// Last in, first out; when the pool is empty a new AudioSource component is added to this
    /// GameObject, so the number of components grows to the peak number of effects playing at once.
    /// </summary>
    AudioSource getAudioSource()
    {
        if (pool.Count == 0)
        {
			pool.Add (gameObject.AddComponent<AudioSource>());
		}
        int idx = pool.Count;
        AudioSource source = pool[idx-1];
        pool.RemoveAt(idx-1);
        source.enabled = true;
		return source;
	}

    void onSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // StartScene and ReplayScene keep or start the "bg" track; any other scene fades the music
        // to silence through an empty name.
        if(scene.name == "StartScene" || scene.name == "ReplayScene")
        {
            if (musicAudioSource == null)
            {
                musicAudioSource = base.GetComponent<AudioSource>();
            }
            if (musicAudioSource.clip == null || musicAudioSource.clip.name != bgMusicName)
            {
                playMusic(bgMusicName);
            }
        }
        else {
            playMusic(string.Empty);
        }
    }

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            // Pausing stops the fade and drops the clip; on resume crossFadeMusic skips the
            // fade-out, since no clip is loaded, and fades _musicClip, the last loaded track, back
            // in.
            if (_cor != null)
            {
                StopCoroutine(_cor);
            }
            if (musicAudioSource != null)
            {
                musicAudioSource.clip = null;
            }
        }
        else
        {
            _cor = StartCoroutine(crossFadeMusic());
        }
    }
}
