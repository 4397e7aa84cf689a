/*
 * Checks small behaviour scripts one at a time, mostly through scripted jobs whose named results
 * are compared as text. A few tests build objects by hand with Make, which creates an inactive
 * child with a renderer of a given width and the requested components. Everything is therefore in
 * place before the object is activated and its scripts wake. These tests then run frames and read
 * renderer bounds to check that AlignMe holds an edge, that LeftenMe waits out a rotating frame,
 * and that ScaleUpWhenBig changes scale and position once.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SmallJobTests {
	public SmallJobTests() { Host.Reset(); }

	[Fact]
	public void FlashOnOffBlinksUpThenDownAndStopsWhenDisabled() {
		// 120 frames cover exactly two cycles of 45 up and 15 down.
		var run = JobRunner.Run("flashonoff", "upTime=45", "downTime=15", "frames=120");
		Assert.Equal("on 45, off 15, on 45, off 15", run["runs"]);
		var stopped = JobRunner.Run("flashonoff", "upTime=10", "downTime=5", "frames=60", "disable=20");
		Assert.Equal("on 10, off 5, on 45", stopped["runs"]);
	}

	[Fact]
	public void AddToLeftSitsOutsideItsParentAndFollowsItsGrowthAFrameLater() {
		// The expected values fit x = ±(parent width / 2 + offset): a width of 200 gives 110 on
		// the right with offset 10. Width 200 with offset 50 gives -150, and -200 only one frame
		// after the width grows to 300.
		Assert.Equal("110", JobRunner.Run("addtoleft", "side=right", "offset=10")["child x"]);
		var grown = JobRunner.Run("addtoleft", "width=200", "offset=50", "grow=100");
		Assert.Equal("-150", grown["child x once the parent grew"]);
		Assert.Equal("-200", grown["child x a frame later"]);
	}

	[Fact]
	public void AlignMeKeepsTheLeftEdgeUnlessItsLerpIsZero() {
		// With lerp 0 the text stays at x 100, leaving its left edge at -20. Otherwise it moves to
		// 170, which puts the left edge at 50.
		Assert.Equal("'Score 12 345' at x 170: left 50, centre 170, right 290", JobRunner.Run("alignme", "align=Left")["after"]);
		Assert.Equal("'Score 12 345' at x 100: left -20, centre 100, right 220", JobRunner.Run("alignme", "align=Left", "lerp=0")["after"]);
	}

	[Fact]
	public void LeftenMeHoldsTheLeftEdgeWhenAChildGrows() {
		// The row x sits at left edge plus half the total width. Widths 40+60+30 = 130 give -200 +
		// 65 = -135; growing by 50 to 180 gives -200 + 90 = -110.
		var run = JobRunner.Run("leftenme", "widths=40,60,30", "x=-200", "grow=50");
		Assert.Equal("-200 (row x -135)", run["left edge"]);
		Assert.Equal("-200 (row x -110)", run["left edge once grown"]);
	}

	[Fact]
	public void FollowCamFollowsInXAndYOnly() {
		// 10 frames of dx 12 and dy -3 give 120 and -30. The camera keeps its own z of 10 while
		// the object stays at 500.
		var run = JobRunner.Run("followcam", "dx=12", "dy=-3", "frames=10", "z=500");
		Assert.Equal("(120, -30, 10)", run["camera"]);
		Assert.Equal("(120, -30, 500)", run["object"]);
	}

	[Fact]
	public void FlipOnEnableFlipsOnlyOnAReversedScreen() {
		var reversed = JobRunner.Run("fliponenable", "reverse=true");
		Assert.Equal("(1, -1, 1)", reversed["scale"]);
		Assert.Equal("(83, 59, 183)", reversed["position"]);
		// On a normal screen the position is left as set.
		Assert.Equal("(10, 20, 30)", JobRunner.Run("fliponenable", "reverse=false")["position"]);
	}

	[Fact]
	public void RotateSpinsAndTakesTheGafColourOnlyUnderAGafClip() {
		// 2 degrees a frame for 30 frames gives 60. The sprite takes the given colour only when it
		// sits under a GAF clip, and stays white with noGaf.
		var run = JobRunner.Run("rotate", "speed=2", "frames=30", "colour=1,0.5,0.25,0.8");
		Assert.Equal("60", run["z rotation after 30 frames"]);
		Assert.Equal("RGBA(1, 0.5, 0.25, 0.8)", run["sprite colour"]);
		Assert.Equal("RGBA(1, 1, 1, 1)", JobRunner.Run("rotate", "noGaf")["sprite colour"]);
	}

	[Fact]
	public void RotateTweenTurnsUntilDisabled() {
		// 90 degrees a turn wraps from 270 to 0. Disabling after the second turn holds the
		// rotation at 180.
		Assert.Equal("90, 180, 270, 0", JobRunner.Run("rotatetween", "angle=90", "turns=4")["z rotation after each turn"]);
		Assert.Equal("90, 180, 180, 180", JobRunner.Run("rotatetween", "angle=90", "turns=4", "disable=2")["z rotation after each turn"]);
	}

	[Fact]
	public void ScaleUpWhenBigLeavesAnObjectAt200OrMore() {
		// At x 100 the sign is scaled by 1.5; at x 250 its position is left alone.
		Assert.Equal("(1.5, 1.5, 1.5)", JobRunner.Run("scaleupwhenbig", "x=100")["scale"]);
		Assert.Equal("(250, 0, 0)", JobRunner.Run("scaleupwhenbig", "x=250")["position"]);
	}

	[Fact]
	public void ScaleWithCameraGrowsOnAFourThirdsScreen() {
		Assert.Equal("(1.2, 1.2, 1)", JobRunner.Run("scalewithcamera", "screen=1024x768", "compensation=0.5")["scale"]);
		// A 1920x1080 screen keeps scale 1.
		Assert.Equal("(1, 1, 1)", JobRunner.Run("scalewithcamera", "screen=1920x1080")["scale"]);
	}

	[Fact]
	public void CameraPostDrawsEachFrameThroughItsMaterial() {
		Assert.Equal("frame 1 through crt, frame 2 through crt", JobRunner.Run("camerapost", "material=crt", "frames=2")["screen"]);
		// An empty material name gives a plain copy instead of drawing through a material.
		Assert.Equal("frame 1 (plain copy)", JobRunner.Run("camerapost", "material=", "frames=1")["screen"]);
	}

	[Fact]
	public void ReloadWhenReturnTurnsTheObjectOffForAFrameOnPause() {
		Assert.Equal("paused off, frame 1 on, frame 2 on", JobRunner.Run("reloadwhenreturn")["object"]);
		// With pause=false the object is never switched off.
		Assert.Equal("paused on, frame 1 on, frame 2 on", JobRunner.Run("reloadwhenreturn", "pause=false")["object"]);
	}

	[Fact]
	public void RemoveIfFalseRemovesOnAFalseFlagOnly() {
		Assert.Equal("removed", JobRunner.Run("removeiffalse", "field=hasSeenBandit", "value=false")["object"]);
		Assert.Equal("kept", JobRunner.Run("removeiffalse", "field=hasSeenBandit", "value=true")["object"]);
		// An empty field name keeps the object whatever the flag.
		Assert.Equal("kept", JobRunner.Run("removeiffalse", "field=")["object"]);
	}

	[Fact]
	public void LoadAudioMakesOneControllerUnlessStubbing() {
		// After two loaders have run there is one audio controller and no loader left; with
		// stubbing there is no controller either.
		Assert.Equal("1 audio controller, 0 loader", JobRunner.Run("loadaudio")["after loader 2"]);
		Assert.Equal("0 audio controller, 0 loader", JobRunner.Run("loadaudio", "stubbing")["after loader 2"]);
	}

	[Fact]
	public void LocalizedTextSwapsToArialAndBackOncePerChangeOfNeed() {
		// Japanese and then Russian both produce the same Arial TextMesh, so the second switch
		// changes nothing. Returning to English restores the 2D Toolkit mesh and font material.
		var run = JobRunner.Run("localizedtext", "language=Japanese", "second=Russian", "foreignColour=0,0,1,1");
		string arial = "1 TextMesh 'Play again with friends' in Arial, size 4.93 (limit 170), Center, RGBA(0, 0, 1, 1); mesh filter none; materials none";
		Assert.Equal(arial, run["text changed"]);
		Assert.Equal(arial, run["Russian"]);
		Assert.Equal("2D Toolkit 'Play again with friends'; mesh filter with the 2D Toolkit mesh; materials basic_font material", run["English again"]);
	}

	[Fact]
	public void ListOfModsShowsOneEntryPerMod() {
		// Entries are placed 115 units apart going down, and an empty mod list gives no entries.
		Assert.Equal("2: Turbo at y 0, Big heads at y -115", JobRunner.Run("listofmods", "mods=Turbo,Big heads")["entries"]);
		Assert.Equal("0", JobRunner.Run("listofmods", "mods=")["entries"]);
	}

	// A live object made with its components set before any wakes; a renderer gets that width.
	static GameObject Make(Transform parent, float x, float width, params System.Type[] types) {
		GameObject go = new GameObject("item");
		// Kept inactive while it is parented, placed, sized and given components, so no script's
		// Awake or OnEnable runs before everything is there.
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		go.transform.localPosition = new Vector3(x, 0, 0);
		go.AddComponent<MeshRenderer>().localBounds = new Bounds(Vector3.zero, new Vector3(width, 20, 0));
		// AddComponent<T> is generic, so reflection builds the call for each type at run time.
		foreach (System.Type t in types) typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(t).Invoke(go, null);
		return go;
	}

	[Theory]
	[InlineData(Align.Left, TextAnchor.MiddleCenter)]
	[InlineData(Align.Center, TextAnchor.MiddleLeft)]
	[InlineData(Align.Right, TextAnchor.MiddleCenter)]
	public void AlignMeHoldsItsEdgeOrCentreAsTheTextGrows(Align align, TextAnchor anchor) {
		GameObject panel = new GameObject("panel");
		panel.transform.position = new Vector3(30, 5, 0);
		GameObject text = Make(panel.transform, 100, 0, typeof(tk2dTextMesh), typeof(AlignMe));
		tk2dTextMesh tm = text.GetComponent<tk2dTextMesh>();
		tm.anchor = anchor;
		tm.text = "abc";
		text.GetComponent<AlignMe>().alignment = align;
		text.SetActive(true);
		Host.Frame(2);
		float before = Edge(text, align);
		tm.text = "abcdefgh";
		Host.Frame(2);
		Assert.Equal(before, Edge(text, align), 3);
		// The text must have moved from x 130, its world x before alignment (panel at 30 plus
		// local 100).
		Assert.NotEqual(130f, text.transform.position.x);
	}

	/// <summary>
	/// Returns the bound that matches the alignment: min x for Left, centre x for Center, max x for
	/// Right.
	/// </summary>
	static float Edge(GameObject go, Align align) {
		Bounds b = go.GetComponent<Renderer>().bounds;
		return align == Align.Left ? b.min.x : align == Align.Center ? b.center.x : b.max.x;
	}

	[Fact]
	public void LeftenMeSkipsTheFrameItsRotationChanges() {
		GameObject row = new GameObject("row");
		// The row stays inactive until its child and LeftenMe are both attached.
		row.SetActive(false);
		row.transform.position = new Vector3(-200, 0, 0);
		GameObject child = Make(row.transform, 0, 40);
		child.SetActive(true);
		row.AddComponent<LeftenMe>();
		row.SetActive(true);
		Host.Frame(2);
		// With one child 40 wide, the row moves to -180 so the child's left edge sits at -200.
		Assert.Equal(-180f, row.transform.position.x, 3);
		child.GetComponent<Renderer>().localBounds = new Bounds(Vector3.zero, new Vector3(100, 20, 0));
		// Growth and rotation change in the same frame. The row is expected to stay put that frame
		// and restore the -200 left edge on the next.
		row.transform.Rotate(new Vector3(0, 0, 30));
		Host.Frame();
		Assert.Equal(-180f, row.transform.position.x, 3);
		Host.Frame();
		Assert.Equal(-200f, LeftenEdge(row), 3);
		Host.Frame();
		Assert.Equal(-200f, LeftenEdge(row), 3);
	}

	static float LeftenEdge(GameObject row) { return row.GetComponentInChildren<Renderer>().bounds.min.x; }

	[Fact]
	public void ScaleUpWhenBigGrowsAndMovesOnce() {
		GameObject sign = new GameObject("sign");
		sign.transform.localPosition = new Vector3(100, 0, 0);
		sign.AddComponent<ScaleUpWhenBig>();
		// A sign at local x 100 ends up scaled by 1.5 and moved to (-200, 200, 0) within five
		// frames.
		Host.Frame(5);
		Assert.Equal(new Vector3(1.5f, 1.5f, 1.5f), sign.transform.localScale);
		Assert.Equal(new Vector3(-200, 200, 0), sign.transform.localPosition);
	}
}
