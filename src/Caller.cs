using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class Caller {
	public void Listen(string id, Action action) { }
	public void CancelListen(string id, Action action) { }
	public void CancelListen(string id) { }
	public void Call(string id) { }
	public void Call<T>(string id, T param) { }
	public bool Echo(string id) { return default(bool); }
	public IEnumerable<T> Echo<T>(string id) { return default(IEnumerable<T>); }
	public void ListenEcho<T>(string id, Func<T> echo) { }
	public void CancelListenEcho<T>(string id, Func<T> echo) { }
}
