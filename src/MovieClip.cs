using System;
using UnityEngine;
using GAFInternal.Core;

/// <summary>
/// The game's player of a GAF animation: while its clip plays, the timeline goes on a frame each engine
/// frame. The art's data gives the timeline: labels open sequences (a sequence runs up to the next label
/// or the end, and the clip stops on its last frame), and events on frames are heard through Listen.
/// </summary>
public class MovieClip : MonoBehaviour {
	[Serializable]
	public struct Mark {
		public string name;
		public int frame;
	}

	public GAFBaseClip clip;
	public Mark[] labels = new Mark[0];
	public Mark[] events = new Mark[0];
	public int frames;
	public int currentFrame;
	Caller caller = new Caller();

	public void Listen(string id, Action action) {
		caller.Listen(id, action);
	}

	public void Stop() {
		clip.stop();
	}

	public void Play() {
		clip.play();
	}

	public void gotoAndPlay(string label) {
		foreach (Mark m in labels) if (m.name == label) currentFrame = m.frame;
		clip.play();
	}

	// The frame shown now sends its events; the clip moves on, or stops at its sequence's end.
	void Update() {
		if (!clip.isPlaying) return;
		int frame = currentFrame, end = frames;
		foreach (Mark m in labels) if (m.frame > frame && m.frame < end) end = m.frame;
		if (frame + 1 < end) currentFrame++;
		else clip.stop();
		foreach (Mark m in events) if (m.frame == frame) caller.Call(m.name);
	}
}
