using System;
using UnityEngine;
using GAFInternal.Core;

public class MovieClip : MonoBehaviour {
	public GAFBaseClip clip;
	public void Listen(string id, Action action) { }
	public void Stop() { }
	public void Play() { }
	public void gotoAndPlay(string label) { }
}
