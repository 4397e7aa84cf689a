// Stand-in for the audio toolkit (AudioController, AudioObject): nothing is heard; playing a
// sound or a music records its id and returns an AudioObject, outside the scene, whose pitch and
// volume can be set and which fades in, fades out or stops. Category volumes are kept.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AudioObject : MonoBehaviour {
	// The id it plays, whether it is still playing, and the last fades asked (0: none).
	public string audioID;
	public bool isPlaying;
	public float fadeInTime;
	public float fadeOutTime;

	float _pitch = 1f;
	float _volume = 1f;

	public float pitch {
		get { return _pitch; }
		set { _pitch = value; }
	}
	public float volume {
		get { return _volume; }
		set { _volume = value; }
	}
	public void FadeIn(float fadeInTime) {
		this.fadeInTime = fadeInTime;
		isPlaying = true;
	}
	// Fading out ends the sound.
	public void FadeOut(float fadeOutLength) {
		fadeOutTime = fadeOutLength;
		isPlaying = false;
	}
	public void Stop() {
		isPlaying = false;
	}
}

public static class AudioController {
	// Every sound id played, in order.
	public static List<string> played = new List<string>();
	// The music playing (null before any) and its object.
	public static string currentMusic;
	public static AudioObject music;
	// category -> volume, as last set
	public static Dictionary<string, float> categoryVolumes = new Dictionary<string, float>();

	public static AudioObject Play(string audioID) {
		return Play(audioID, 1f);
	}
	public static AudioObject Play(string audioID, float volume) {
		played.Add(audioID);
		AudioObject aud = Make(audioID);
		aud.volume = volume;
		return aud;
	}
	// A new music replaces the one playing.
	public static AudioObject PlayMusic(string audioID) {
		if (music != null) {
			music.Stop();
		}
		currentMusic = audioID;
		music = Make(audioID);
		return music;
	}
	public static void SetCategoryVolume(string name, float volume) {
		categoryVolumes[name] = volume;
	}

	static AudioObject Make(string audioID) {
		GameObject go = Engine.Offstage(() => {
			GameObject g = new GameObject();
			g.name = "AudioObject " + audioID;
			return g;
		});
		AudioObject aud = go.AddComponent<AudioObject>();
		aud.audioID = audioID;
		aud.isPlaying = true;
		return aud;
	}
}
