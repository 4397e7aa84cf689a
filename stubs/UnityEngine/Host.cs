// Not part of Unity: the engine's own loop, driven by the example and the tests (nothing in src/ calls it).
// Frame(n) runs n frames of 1/60 s in Unity's order; the host presses the mouse, taps objects, provides
// the prefabs that Resources.Load returns and the content of scenes, and sends application pauses.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine {
public static class Host {
	public static List<string> errors = new List<string>();
	static int pressAt = -1, releaseAt = -1;
	static readonly RenderTexture frameImage = new RenderTexture(), screen = new RenderTexture { name = "screen" };

	public static RenderTexture Screen { get { return screen; } }
	public static int UnloadCount { get { return Resources.unloads; } }

	public static void Frame(int n = 1) {
		for (int i = 0; i < n; i++) OneFrame();
	}

	static void OneFrame() {
		Time.frameCount++;
		Time.time += Time.deltaTime;
		Input.down = Input.up = false;
		if (pressAt == Time.frameCount) Input.down = true;
		if (releaseAt == Time.frameCount) Input.up = true;
		foreach (MonoBehaviour mb in Engine.LiveBehaviours())
			if (!mb.started && Live(mb)) { mb.started = true; Engine.Send(mb, "Start"); }
		Phase("FixedUpdate");
		Phase("Update");
		Engine.RunCoroutines(false);
		DG.Tweening.DOTween.ManualUpdate(Time.deltaTime, Time.deltaTime);
		Phase("LateUpdate");
		frameImage.content = "frame " + Time.frameCount;
		foreach (GameObject go in Engine.LiveObjects())
			if (go.GetComponent<Camera>() != null)
				foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) Engine.Send(mb, "OnRenderImage", new object[] { frameImage, screen });
		Engine.RunCoroutines(true);
		Engine.RunPendingDestroys();
		SceneManager.Complete();
	}

	static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb.enabled && mb.go.live; }

	static void Phase(string message) {
		foreach (MonoBehaviour mb in Engine.LiveBehaviours())
			if (mb.started && Live(mb)) Engine.Send(mb, message);
	}

	// The mouse button: a tap is pressed on the next frame and released on the one after.
	public static void Tap() { Press(); releaseAt = pressAt + 1; }
	public static void Press() { pressAt = Time.frameCount + 1; }
	public static void Release() { releaseAt = Time.frameCount + 1; }
	// A tap on an object's collider: Unity sends it OnMouseDown, then OnMouseUpAsButton.
	public static void TapOn(GameObject target) {
		target.SendMessage("OnMouseDown");
		target.SendMessage("OnMouseUpAsButton");
	}

	// Builds an object outside the scene (a prefab, an asset); Prefab makes Resources.Load(path) return it.
	public static T Offstage<T>(Func<T> make) { return Engine.Offstage(make); }
	public static GameObject Prefab(string path, Func<GameObject> build) {
		GameObject go = Engine.Offstage(build);
		Resources.provided[path] = go;
		return go;
	}
	// What a scene holds, built when SceneManager.LoadScene(name) completes.
	public static void Scene(string name, Action build) { SceneManager.builders[name] = build; }
	public static void ApplicationPause(bool paused) { Engine.SendToAll("OnApplicationPause", paused); }

	// Empties the scene, the resources and the clock (the game's statics stay, as in one Unity process).
	public static void Reset() {
		foreach (GameObject root in Engine.roots.ToArray()) Engine.DestroyNow(root);
		Engine.pendingDestroy.Clear();
		Engine.coroutines.Clear();
		Resources.provided.Clear();
		Resources.unloads = 0;
		SceneManager.Reset();
		DG.Tweening.DOTween.KillAll();
		Time.time = 0;
		Time.frameCount = 0;
		pressAt = releaseAt = -1;
		Input.down = Input.up = false;
		errors.Clear();
	}

	// An exception inside a message is reported and the frame goes on, as in Unity.
	internal static void Report(string where, Exception e) {
		errors.Add(where + ": " + e.GetType().Name + ": " + e.Message);
		Console.Error.WriteLine("exception in " + where + ": " + e);
	}
}
}
