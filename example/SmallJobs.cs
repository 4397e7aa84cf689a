using System;
using System.Collections.Generic;
using UnityEngine;
using GAFInternal.Core;
using I2.Loc;

// Jobs of the small behaviours: scripts that the engine runs on their own object.
public static partial class Program {
	// FlashOnOff blinks its renderer: upTime frames on, downTime frames off. disable=N turns the
	// component off at frame N, which ends the loop.
	[Job("flashonoff")]
	static void FlashOnOffJob(Options o) {
		int frames = o.Int("frames", 120), disableAt = o.Int("disable", -1);
		FlashOnOff flash = null;
		GameObject go = Build("blinker", g => {
			flash = g.GetComponent<FlashOnOff>();
			flash.upTime = o.Int("upTime", 45);
			flash.downTime = o.Int("downTime", 15);
		}, typeof(MeshRenderer), typeof(FlashOnOff));
		Renderer rend = go.GetComponent<Renderer>();
		List<string> runs = new List<string>();
		bool last = rend.enabled;
		int count = 0, on = 0;
		// The state each frame starts with, then the frame runs.
		for (int f = 1; f <= frames; f++) {
			if (f == disableAt) flash.enabled = false;
			if (rend.enabled) on++;
			if (rend.enabled != last) {
				runs.Add((last ? "on " : "off ") + count);
				count = 0;
				last = rend.enabled;
			}
			count++;
			Host.Frame();
		}
		runs.Add((last ? "on " : "off ") + count);
		Print("frames", frames);
		Print("on", on);
		Print("off", frames - on);
		Print("runs", string.Join(", ", runs));
	}

	// AddToLeft pins its object just outside its parent's renderer, offset to the left (or the right).
	// grow=N widens the parent by N: the child is at the old edge until the next frame.
	[Job("addtoleft")]
	static void AddToLeftJob(Options o) {
		GameObject label = Build("label", g => {
			Size(g, o.Float("width", 200));
			AddToLeft add = Obj(g, "icon", typeof(AddToLeft)).GetComponent<AddToLeft>();
			add.toRightInstead = o.Str("side", "left") == "right";
			add.offset = o.Float("offset", 50);
		}, typeof(MeshRenderer));
		Transform icon = label.transform.Find("icon");
		Host.Frame();
		Bounds b = label.GetComponent<Renderer>().bounds;
		Print("parent bounds", b.min.x + " to " + b.max.x);
		Print("child x", icon.position.x);
		if (o.Float("grow", 0) != 0) {
			Size(label, o.Float("width", 200) + o.Float("grow", 0));
			Print("child x once the parent grew", icon.position.x);
			Host.Frame();
			Print("child x a frame later", icon.position.x);
		}
	}

	// Gives the renderer of go that width (the art's size), 20 high.
	static void Size(GameObject go, float width) {
		go.GetComponent<Renderer>().localBounds = new Bounds(Vector3.zero, new Vector3(width, 20, 0));
	}

	// AlignMe on a text whose length changes (anchored as anchor= says): the chosen edge (or the centre)
	// stays where it was at Awake; a DoNotAlign badge under it is left out. lerp=0: the text
	// doesn't move.
	[Job("alignme")]
	static void AlignMeJob(Options o) {
		GameObject text = null;
		Build("panel", g => {
			text = Obj(g, "score", typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(AlignMe));
			text.transform.localPosition = new Vector3(o.Float("x", 100), 0, 0);
			text.GetComponent<tk2dTextMesh>().anchor = (TextAnchor)Enum.Parse(typeof(TextAnchor), o.Str("anchor", "MiddleCenter"));
			text.GetComponent<tk2dTextMesh>().text = o.Str("old", "Score");
			AlignMe align = text.GetComponent<AlignMe>();
			align.alignment = (Align)Enum.Parse(typeof(Align), o.Str("align", "Left"));
			align.lerpPercent = o.Float("lerp", 1);
			Size(Obj(text, "badge", typeof(MeshRenderer), typeof(DoNotAlign)), 500);
		});
		Host.Frame(2);
		Print("before", Edges(text));
		text.GetComponent<tk2dTextMesh>().text = o.Str("new", "Score 12 345");
		Host.Frame(2);
		Print("after", Edges(text));
	}

	static string Edges(GameObject text) {
		Bounds b = text.GetComponent<Renderer>().bounds;
		return "'" + text.GetComponent<tk2dTextMesh>().text + "' at x " + text.transform.position.x + ": left " + b.min.x + ", centre " + b.center.x + ", right " + b.max.x;
	}

	// LeftenMe keeps the left edge of its children's renderers at its original x, whatever their widths.
	// grow=N widens the first child. spin=N also turns the row N degrees that frame: no
	// adjustment until the next frame.
	[Job("leftenme")]
	static void LeftenMeJob(Options o) {
		List<float> widths = new List<float>();
		foreach (string w in o.Str("widths", "40,60,30").Split(',')) widths.Add(float.Parse(w));
		GameObject row = Build("row", g => {
			g.transform.localPosition = new Vector3(o.Float("x", -200), 0, 0);
			float total = 0, x = 0;
			foreach (float w in widths) total += w;
			for (int i = 0; i < widths.Count; i++) {
				GameObject item = Obj(g, "item" + i, typeof(MeshRenderer));
				Size(item, widths[i]);
				item.transform.localPosition = new Vector3(x - total / 2 + widths[i] / 2, 0, 0);
				x += widths[i];
			}
		}, typeof(LeftenMe));
		Host.Frame(2);
		Print("left edge", LeftEdge(row) + " (row x " + row.transform.position.x + ")");
		Size(row.transform.Find("item0").gameObject, widths[0] + o.Float("grow", 50));
		row.transform.Rotate(new Vector3(0, 0, o.Float("spin", 0)));
		Host.Frame();
		Print("left edge once grown", LeftEdge(row) + " (row x " + row.transform.position.x + ")");
		Host.Frame();
		Print("left edge a frame later", LeftEdge(row) + " (row x " + row.transform.position.x + ")");
	}

	static float LeftEdge(GameObject row) {
		float min = float.MaxValue;
		foreach (Renderer r in row.GetComponentsInChildren<Renderer>()) min = Mathf.Min(min, r.bounds.min.x);
		return min;
	}

	// The level's helper with its camera, as the level scene holds them.
	static GameHelper Level(bool reverseScreen) {
		Build("level", g => {
			g.GetComponent<GameHelper>().camera = Obj(g, "camera", typeof(Camera)).GetComponent<Camera>();
			g.GetComponent<GameHelper>().reverseScreen = reverseScreen;
		}, typeof(GameHelper));
		return GameHelper.instance;
	}

	// FollowCam keeps its object on the level's camera in x and y; its own z stays.
	[Job("followcam")]
	static void FollowCamJob(Options o) {
		Transform cam = Level(false).camera.transform;
		GameObject sky = Build("sky", g => g.transform.position = new Vector3(0, 0, o.Float("z", 500)), typeof(FollowCam));
		Vector3 step = new Vector3(o.Float("dx", 12), o.Float("dy", -3), 1);
		for (int f = 0; f < o.Int("frames", 10); f++) {
			cam.position += step;
			Host.Frame();
		}
		Print("camera", cam.position);
		Print("object", sky.transform.position);
	}

	// FlipOnEnable turns its object upside down, in its place, when the level's screen is reversed.
	[Job("fliponenable")]
	static void FlipOnEnableJob(Options o) {
		Level(o.Str("reverse", "true") == "true");
		GameObject hud = Build("hud", g => g.transform.localPosition = new Vector3(10, 20, 30), typeof(FlipOnEnable));
		Print("scale", hud.transform.localScale);
		Print("position", hud.transform.localPosition);
	}

	// Rotate spins its sprite each frame; under a GAF clip the sprite takes the clip's colour.
	// noGaf: without a GAF parent the colour is left alone.
	[Job("rotate")]
	static void RotateJob(Options o) {
		GameObject clip = Build("clip", g => {
			Obj(g, "star", typeof(tk2dSprite), typeof(Rotate)).GetComponent<Rotate>().rotateSpeed = o.Float("speed", 2);
		}, o.Flag("noGaf") ? new Type[0] : new[] { typeof(GAFTransform) });
		string[] c = o.Str("colour", "1,0.5,0.25,0.8").Split(',');
		if (clip.GetComponent<GAFTransform>() != null)
			clip.GetComponent<GAFTransform>().localColorData = new KeyValuePair<Color, Color>(new Color(ParseFloat(c[0]), ParseFloat(c[1]), ParseFloat(c[2]), ParseFloat(c[3])), new Color(0, 0, 0, 0));
		Transform star = clip.transform.Find("star");
		int frames = o.Int("frames", 30);
		Host.Frame(frames);
		Print("z rotation after " + frames + " frames", star.localEulerAngles.z);
		Print("sprite colour", star.GetComponent<tk2dSprite>().color);
	}

	static float ParseFloat(string s) { return float.Parse(s, System.Globalization.CultureInfo.InvariantCulture); }

	// RotateTween turns its object by angle (in 2/3 s, after 1/3 s), again and again while it is enabled.
	// disable=N turns the component off after N turns: no more turns.
	[Job("rotatetween")]
	static void RotateTweenJob(Options o) {
		GameObject wheel = Build("wheel", g => g.GetComponent<RotateTween>().angle = o.Float("angle", 90), typeof(RotateTween));
		List<string> angles = new List<string>();
		// Each turn ends every 60 frames; the angle is read in the stop that follows.
		Host.Frame(10);
		for (int t = 0; t < o.Int("turns", 4); t++) {
			if (t == o.Int("disable", -1)) wheel.GetComponent<RotateTween>().enabled = false;
			Host.Frame(60);
			angles.Add(wheel.transform.localEulerAngles.z.ToString("0"));
		}
		Print("z rotation after each turn", string.Join(", ", angles));
	}

	// ScaleUpWhenBig: an object whose local x is under 200 grows 1.5 times and moves, once.
	// x=200 or more: untouched.
	[Job("scaleupwhenbig")]
	static void ScaleUpWhenBigJob(Options o) {
		GameObject sign = Build("sign", g => g.transform.localPosition = new Vector3(o.Float("x", 100), 0, 0), typeof(MeshRenderer), typeof(ScaleUpWhenBig));
		Host.Frame(o.Int("frames", 10));
		Print("scale", sign.transform.localScale);
		Print("position", sign.transform.localPosition);
	}

	// ScaleWithCamera scales its object for the shape of the interface camera's screen: 1 at 16:9,
	// larger on squarer screens. The game's start finds that camera under the boot object.
	[Job("scalewithcamera")]
	static void ScaleWithCameraJob(Options o) {
		string[] size = o.Str("screen", "1024x768").Split('x');
		Build("boot", g => {
			Camera cam = Obj(g, "ui/camera", typeof(Camera)).GetComponent<Camera>();
			cam.pixelWidth = int.Parse(size[0]);
			cam.pixelHeight = int.Parse(size[1]);
		}, typeof(FPI));
		GameObject frame = Build("frame", g => g.GetComponent<ScaleWithCamera>().myCompensation = o.Float("compensation", 1), typeof(ScaleWithCamera));
		Host.Frame();
		Print("ratio", ScaleWithCamera.ratio.ToString("0.###"));
		Print("scale", frame.transform.localScale);
	}

	// CameraPostEffectShader: each frame the camera renders is drawn onto the screen through its
	// material. material= (none): a plain copy.
	[Job("camerapost")]
	static void CameraPostJob(Options o) {
		string mat = o.Str("material", "crt");
		Build("camera", g => g.GetComponent<CameraPostEffectShader>().material = mat == "" ? null : new Material { name = mat }, typeof(Camera), typeof(CameraPostEffectShader));
		List<string> blits = new List<string>();
		for (int f = 0; f < o.Int("frames", 3); f++) {
			Host.Frame();
			blits.Add(Host.Screen.content + (Host.Screen.drawnWith == null ? " (plain copy)" : " through " + Host.Screen.drawnWith.name));
		}
		Print("screen", string.Join(", ", blits));
	}

	// ReloadWhenReturn: when the application pauses the object goes off, and on again a frame later.
	// pause=false (the return itself): nothing happens.
	[Job("reloadwhenreturn")]
	static void ReloadWhenReturnJob(Options o) {
		GameObject go = Build("shopButton", g => { }, typeof(ReloadWhenReturn));
		Host.Frame();
		Host.ApplicationPause(o.Str("pause", "true") == "true");
		List<string> states = new List<string> { "paused " + (go.activeSelf ? "on" : "off") };
		for (int f = 1; f <= 2; f++) {
			Host.Frame();
			states.Add("frame " + f + " " + (go.activeSelf ? "on" : "off"));
		}
		Print("object", string.Join(", ", states));
	}

	// RemoveIfFalse removes its object at Awake when the named Progress flag of the save is false.
	// field= (empty): the object is kept.
	[Job("removeiffalse")]
	static void RemoveIfFalseJob(Options o) {
		string field = o.Str("field", "flashUnlocked");
		if (field != "") typeof(Progress).GetField(field).SetValue(SaveObject.Get<Progress>(), o.Str("value", "false") == "true");
		GameObject go = Build("flashButton", g => g.GetComponent<RemoveIfFalse>().availableVariable = field, typeof(RemoveIfFalse));
		Host.Frame();
		Print("object", go == null ? "removed" : "kept");
	}

	// LoadAudioController, in two scenes' loaders: the first makes the audio controller from its
	// prefab; every loader removes itself. stubbing: no controller is made.
	[Job("loadaudio")]
	static void LoadAudioJob(Options o) {
		LoadAudioController.stubbing = o.Flag("stubbing");
		for (int i = 1; i <= 2; i++) {
			new GameObject("audioLoader").AddComponent<LoadAudioController>();
			Host.Frame();
			Print("after loader " + i, Count("AudioController(Clone)") + " audio controller, " + Count("audioLoader") + " loader");
		}
	}

	static int Count(string name) {
		int n = 0;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) if (t.name == name) n++;
		return n;
	}

	// LocalizedTextMesh: in a language the bitmap fonts can't show, the 2D Toolkit text gives way to a
	// Unity TextMesh in Arial, limited in width; back in English the 2D Toolkit text and its materials
	// return. foreignColour=r,g,b,a adds a CustomColorIfForeign. second=Russian (another
	// such language) before English: no second swap.
	[Job("localizedtext")]
	static void LocalizedTextJob(Options o) {
		GameObject go = Build("title", g => {
			tk2dTextMesh t = g.GetComponent<tk2dTextMesh>();
			t.text = o.Str("text", "Play again");
			t.anchor = TextAnchor.MiddleCenter;
			t.wordWrapWidth = o.Int("wrap", 150);
			t.color = new Color(1, 0.8f, 0, 1);
			t.font = Host.Offstage(() => new GameObject(o.Str("font", "basic_font")).AddComponent<tk2dFontData>());
			g.GetComponent<MeshRenderer>().materials = new[] { new Material { name = "basic_font material" } };
			string[] c = o.Str("foreignColour", "").Split(',');
			if (c.Length == 4) g.AddComponent<CustomColorIfForeign>().color = new Color(ParseFloat(c[0]), ParseFloat(c[1]), ParseFloat(c[2]), ParseFloat(c[3]));
		}, typeof(MeshFilter), typeof(MeshRenderer), typeof(tk2dTextMesh), typeof(LocalizedTextMesh));
		Host.Frame();
		Print("English", TextShown(go));
		LocalizationManager.CurrentLanguage = o.Str("language", "Japanese");
		Host.Frame();
		Print(LocalizationManager.CurrentLanguage, TextShown(go));
		go.GetComponent<tk2dTextMesh>().text = o.Str("newText", "Play again with friends");
		Host.Frame();
		Print("text changed", TextShown(go));
		if (o.Str("second", "") != "") {
			LocalizationManager.CurrentLanguage = o.Str("second", "");
			Host.Frame();
			Print(LocalizationManager.CurrentLanguage, TextShown(go));
		}
		LocalizationManager.CurrentLanguage = "English";
		Host.Frame();
		Print("English again", TextShown(go));
	}

	static string TextShown(GameObject go) {
		TextMesh tm = go.GetComponent<TextMesh>();
		tk2dTextMesh tk = go.GetComponent<tk2dTextMesh>();
		MeshFilter filter = go.GetComponent<MeshFilter>();
		string s = tm == null ? "2D Toolkit '" + tk.text + "'" : go.GetComponents<TextMesh>().Length + " TextMesh '" + tm.text + "' in " + tm.font.name + ", size "
			+ tm.characterSize.ToString("0.##") + " (limit " + go.GetComponent<TextWidthLimiter>().myWidth + "), " + tm.alignment + ", " + tm.color;
		s += "; mesh filter " + (filter == null ? "none" : tk.meshFilter == filter && filter.sharedMesh == tk.mesh ? "with the 2D Toolkit mesh" : "yes");
		List<string> mats = new List<string>();
		foreach (Material m in go.GetComponent<MeshRenderer>().materials) mats.Add(m == null ? "none" : m.name);
		return s + "; materials " + string.Join(", ", mats);
	}

	// ListOfMods lays out one entry per mod, 115 apart downward, each showing its mod's name.
	// mods= (none): an empty list.
	[Job("listofmods")]
	static void ListOfModsJob(Options o) {
		foreach (string name in o.Str("mods", "Big heads,Low gravity,Turbo").Split(','))
			if (name != "") Mod.mods.Add(new Mod { name = name });
		GameObject entry = Host.Offstage(() => Obj(null, "modEntry/name", typeof(tk2dTextMesh)).transform.parent.gameObject);
		entry.AddComponent<ModEntry>();
		GameObject list = Build("mods", g => g.GetComponent<ListOfMods>().modPrefab = entry, typeof(ListOfMods));
		List<string> rows = new List<string>();
		foreach (ModEntry e in list.GetComponentsInChildren<ModEntry>())
			rows.Add(e.GetComponentInChildren<tk2dTextMesh>().text + " at y " + e.transform.localPosition.y);
		Print("entries", rows.Count + (rows.Count > 0 ? ": " + string.Join(", ", rows) : ""));
	}
}
