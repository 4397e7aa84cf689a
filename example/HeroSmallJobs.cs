using System.Collections.Generic;
using UnityEngine;

// Jobs of the small behaviours that rest on the hero and the entity bases.
public static partial class Program {
	static float Angle(Transform t) {
		float z = t.eulerAngles.z;
		return Mathf.RoundToInt(z > 180f ? z - 360f : z);
	}

	// A puff of smoke from the pool (BoucanePuff): it grows, shrinks back, spins once and goes back to
	// the pool; the next puff reuses it.
	[Job("boucanepuff")]
	static void BoucanePuffJob(Options o) {
		int frames = o.Int("frames", 40);
		Prefab("MainCharEffects/BoucanePuff", typeof(tk2dSprite), typeof(BoucanePuff));
		GameObject puff = Puppet.instantiate("MainCharEffects/BoucanePuff", new Vector3(10f, 20f, 0f));
		tk2dSprite spr = puff.GetComponent<tk2dSprite>();
		List<string> seen = new List<string>();
		int pooled = -1;
		for (int f = 1; f <= frames; f++) {
			Host.Frame();
			if (f % 6 == 0 && puff.activeSelf) seen.Add("f" + f + " scale " + spr.scale.x.ToString("0.00") + " angle " + Angle(puff.transform));
			if (pooled < 0 && !puff.activeSelf) pooled = f;
		}
		Print("scale and angle", string.Join(", ", seen));
		Print("pooled", pooled < 0 ? "not yet" : "at frame " + pooled + " (" + (pooled / 60f).ToString("0.00") + " s)");
		Print("next puff reuses it", Puppet.instantiate("MainCharEffects/BoucanePuff") == puff);
	}

	// Debris (FloatInSpace) spawned in the rift, or before the hero goes through the rift's portal at
	// frame `portal`: its pieces stop falling and its clock slows to 0.025.
	[Job("floatinspace")]
	static void FloatInSpaceJob(Options o) {
		bool rift = o.Flag("rift");
		int portal = o.Int("portal", 20), frames = o.Int("frames", 60);
		BootScene();
		MainChar hero = HeroLevel(20f);
		GameObject debris = Prefab("enemies/02_particles/debris", typeof(FloatInSpace), typeof(NormalParticleExplosion));
		for (int i = 0; i < 3; i++) {
			GameObject bit = Obj(debris, "bit" + i, typeof(PhysicalParticle));
			bit.transform.localPosition = new Vector3(40f * (i - 1), 30f, 0f);
			bit.GetComponent<PhysicalParticle>().vY = 12f;
		}
		if (rift) hero.EnterRift();
		GameObject spawned = Puppet.instantiate("enemies/02_particles/debris", new Vector3(0f, 0f, 0f));
		PhysicalParticle[] bits = spawned.GetComponentsInChildren<PhysicalParticle>();
		Print("spawned in the rift", hero.inRift);
		for (int f = 1; f <= frames; f++) {
			if (f == portal && !hero.inRift) {
				Print("positions before the portal", Positions(bits));
				hero.EnterRift();
			}
			Host.Frame();
		}
		List<string> gravity = new List<string>();
		foreach (PhysicalParticle p in bits) gravity.Add(p.gravity.ToString());
		Print("gravity", string.Join(",", gravity));
		Print("local time", spawned.GetComponent<FloatInSpace>().time.timeScale);
		Print("positions at the end", Positions(bits));
	}

	static string Positions(PhysicalParticle[] bits) {
		List<string> positions = new List<string>();
		foreach (PhysicalParticle p in bits) positions.Add(p.transform.position.x.ToString("0.#") + ";" + p.transform.position.y.ToString("0.#"));
		return string.Join(" ", positions);
	}

	// A leaf that swings back and forth (RotateBackAndForth) on the hero's clock while its spin (the
	// particle's vR) dies down. heroTime=0, the hero's clock stopped: no swing.
	[Job("rotatebackandforth")]
	static void RotateBackAndForthJob(Options o) {
		int frames = o.Int("frames", 60);
		BootScene();
		HeroLevel(20f).time.timeScale = o.Float("heroTime", 1f);
		GameObject leaf = Build("leaf", g => {
			g.GetComponent<PhysicalParticle>().gravity = 0f;
			g.GetComponent<PhysicalParticle>().vR = o.Float("vR", 10f);
			g.GetComponent<RotateBackAndForth>().frequency = o.Float("frequency", 0.2f);
			g.GetComponent<RotateBackAndForth>().amplitude = o.Float("amplitude", 3f);
		}, typeof(PhysicalParticle), typeof(RotateBackAndForth));
		List<string> angles = new List<string>(), spins = new List<string>();
		for (int f = 1; f <= frames; f++) {
			Host.Frame();
			if (f % 10 == 0) {
				angles.Add(Angle(leaf.transform).ToString());
				spins.Add(leaf.GetComponent<PhysicalParticle>().vR.ToString("0.00"));
			}
		}
		Print("angle every 10 frames", string.Join(", ", angles));
		Print("vR every 10 frames", string.Join(", ", spins));
	}

	// The knockout screen (koScreen) under the camera: Show flashes the screen, the white bar sweeps out,
	// comes back over the white, which hides, and the screen is destroyed. `again`: a second Show
	// once the screen is gone.
	[Job("koscreen")]
	static void KoScreenJob(Options o) {
		int frames = o.Int("frames", 30);
		BootScene();
		GameObject flash = Obj(null, "boot/ui/flash", typeof(UIItem), typeof(tk2dSprite));
		flash.SetActive(false);
		HeroLevel(20f);
		GameObject ko = Build("ko", g => {
			Obj(g, "skew1");
			Obj(g, "white/clip", typeof(tk2dClippedSprite));
		}, typeof(Puppet), typeof(koScreen));
		Host.Frame(4);
		Print("under", ko.transform.parent.name + ", shown " + ko.activeSelf);
		koScreen.inst.Show();
		Print("flash", flash.activeSelf + ", alpha " + flash.GetComponent<tk2dSprite>().color.a);
		Transform bar = ko.transform.Find("skew1");
		tk2dClippedSprite white = ko.GetComponentInChildren<tk2dClippedSprite>();
		List<string> seen = new List<string>();
		int hidden = -1, gone = -1;
		for (int f = 1; f <= frames && ko != null; f++) {
			Host.Frame();
			if (ko == null) gone = f;
			else {
				seen.Add("f" + f + " bar " + Mathf.RoundToInt(bar.localPosition.x) + " clip " + white.clipTopRight.x.ToString("0.##"));
				if (hidden < 0 && !white.transform.parent.gameObject.activeSelf) hidden = f;
			}
		}
		Print("bar and white clip", string.Join(", ", seen));
		Print("flash after", flash.activeSelf + ", alpha " + flash.GetComponent<tk2dSprite>().color.a.ToString("0.##"));
		Print("white hidden at frame", hidden);
		Print("destroyed at frame", gone);
		if (o.Flag("again")) {
			if (koScreen.inst != null) koScreen.inst.Show();
			Print("show again", koScreen.inst == null ? "no screen to show" : "shown");
		}
	}
}
