using System;
using System.Collections.Generic;
using UnityEngine;

// Jobs of the small behaviours: scripts that the engine runs on their own object.
public static partial class Program {
	// FlashOnOff blinks its renderer: upTime frames on, downTime frames off. Mistake: disable=N turns the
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
}
