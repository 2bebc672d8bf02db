using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music theme and the sounds by clip name, at the volumes set in the options.
/// </summary>
public class AudioControl : MonoBehaviour {
	public List<AudioClip> clips;
	public AudioSource music;
	public AudioSource sound;

	private static AudioControl _instance;

	public static AudioControl getInstance {
		get {
			return _instance;
		}
	}

	void Awake() {
		_instance = this;
	}

	// The music follows a volume change in the options at once.
	void Update() {
		music.volume = OptionsManager.getInstnce.musicVolume;
	}

	public void PlayMusicTheme(string name) {
		music.clip = clips.Find(t => t.name == name);
		music.loop = true;
		music.volume = OptionsManager.getInstnce.musicVolume;
		music.Play();
	}

	public void PlaySound(string name) {
		sound.PlayOneShot(clips.Find(t => t.name == name), OptionsManager.getInstnce.soundVolume);
	}
}
