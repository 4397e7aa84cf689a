using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class Puppet : MonoBehaviour {
	public static GameObject instantiate(string path, Vector3 position = default(Vector3), Transform parent = null) { return default(GameObject); }
	public void Tween(string id, params Tween[] tweens) { }
	public void WaitToDo(Action action, int frames, string id = null, UpdatePhase phase = UpdatePhase.Update, int unknownInt = 0) { }
	public void SetUpdate(Action update, string id = null, UpdatePhase phase = UpdatePhase.Update, int unknownInt = 0) { }
	public void CancelUpdate(string id) { }
	public void CancelWaitToDo(string id) { }
	public void CancelTween(string id) { }
	public void CancelEverything() { }
	public Delay GetWaitToDo(string id) { return default(Delay); }
	public void Pool() { }
	public void Listen(string id, Action action) { }
	public void CancelListen(string id, Action action) { }
	public void RegisterControl(InputPhase phase, ControllerButton button, Action action, string id, int unknownInt1, int unknownInt2) { }
	public void UnRegisterControl(string id) { }
}
