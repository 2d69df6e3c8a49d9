using UnityEngine;
using System.Collections;

public class SoundManager : MonoBehaviour {

	static public SoundManager _soundManager = null;
	public AudioSource _audioSource;
	public AudioClip[] _audioClip = new AudioClip[0]; 
	public UIToggle soundToggleControl; // public var of toggle radio button UI!
	public static bool soundEnabler;// public static variable for for enabled/disabled music
	
	void Awake() {
	}

	void Start () {

		// The first instance survives scene loads. A copy that comes from a reloaded scene
		// destroys itself.
		if (_soundManager != null) {
			Destroy (this.gameObject);
			return;
		}
		DontDestroyOnLoad (this);
		_soundManager = this;

		_audioSource = GetComponent<AudioSource> ();
		if (! PlayerPrefs.HasKey ("music")) {
			PlayerPrefs.SetInt ("music", 1);
		}

		// "music" is 1 for on and 0 for off, and defaults to on.
		soundEnabler = (PlayerPrefs.GetInt ("music") == 1);

		soundToggleControl.value = soundEnabler; // get our checkbox value on starting

		 StartCoroutine (Reinitialize ());
		StartCoroutine (PlayRandomMusic ());
				
	}

	IEnumerator Reinitialize(){

			
		if (_audioSource !=null) { // check if Audiosource is exist or not? 
			
			
			// The toggle belongs to the scene, so it is found again by the "sound" tag after every
			// load through OnLevelWasLoaded.
			soundToggleControl = GameObject.FindGameObjectWithTag("sound").GetComponent<UIToggle>(); // search a toggle control in scene!
			soundToggleControl.value = soundEnabler; // get our checkbox value on starting
			
			SetCheckbox (); //set initial values to source volume
			yield return new WaitForSeconds (0.02f);
			EventDelegate.Add(soundToggleControl.onChange, SwitchMusicButton);			
			
		}
	}

	void OnLevelWasLoaded(int level){
		StartCoroutine (Reinitialize ());
	}
	
	void SetCheckbox (){
		if(soundToggleControl.value){ // audio on!
			// Muting only sets the volume to 0, so the track keeps playing.
			_audioSource.volume = 0.4f;
		}else{ // audio off!
			_audioSource.volume = 0.0f;	
		}
	}
	
	public void SwitchMusicButton(){
		if(soundToggleControl.value){ 
			_audioSource.volume = 0.4f;
			soundEnabler = true;
			PlayerPrefs.SetInt ("music", 1);
			
		}else{
			_audioSource.volume = 0.0f;
			soundEnabler = false;
			PlayerPrefs.SetInt ("music", 0);
		}
	}
	
	public IEnumerator PlayRandomMusic(){
		
		// After each clip ends, this picks a different random track. With a single clip it repeats
		// that clip.
		int currentTrack = Random.Range(0, _audioClip.Length);
		int oldTrack = currentTrack;
		
		GetComponent<AudioSource>().clip = _audioClip[currentTrack];
		GetComponent<AudioSource>().Play();
		
		while(true){
			yield return new WaitForSeconds(GetComponent<AudioSource>().clip.length);
			while (currentTrack == oldTrack && _audioClip.Length > 1){
				currentTrack = Random.Range(0, _audioClip.Length);
			}
			
			oldTrack = currentTrack;
			GetComponent<AudioSource>().clip = _audioClip[currentTrack];
			GetComponent<AudioSource>().Play();
		}
	}
}
