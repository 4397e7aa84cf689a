// Stand-in for 2D Toolkit (tk2d): sprites that remember their sprite name, colour, scale and clip
// rectangle, a text mesh that holds its text and gives its renderer bounds that follow the text,
// a sprite animator that remembers the clip it plays, and the current platform ("1x").
// Written from the game's calls only; no art is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour {
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Vector3 scale = new Vector3(1f, 1f, 1f);
	tk2dSpriteDefinition _currentSprite = new tk2dSpriteDefinition();

	// The definition of the sprite shown; its name is the last name given to SetSprite
	// (empty until then). Any name is accepted: missing art is a blank placeholder.
	public tk2dSpriteDefinition CurrentSprite {
		get { return _currentSprite; }
	}
	public void SetSprite(string spriteName) {
		// A new definition each time, so copies made by Instantiate never share a changing one.
		tk2dSpriteDefinition def = new tk2dSpriteDefinition();
		def.name = spriteName;
		_currentSprite = def;
	}
}

public class tk2dSprite : tk2dBaseSprite {
}

// A sprite drawn only inside a rectangle given in fractions of its size (0..1 on each axis).
public class tk2dClippedSprite : tk2dBaseSprite {
	public Vector2 clipTopRight = new Vector2(1f, 1f);
	public Vector2 clipBottomLeft = new Vector2(0f, 0f);
}

public class tk2dSlicedSprite : tk2dBaseSprite {
}

public class tk2dSpriteDefinition {
	public string name = "";
}

// A bitmap-font text. Its renderer's bounds follow the text: each character is glyphWidth wide
// and each line lineHeight high (before scale), and the box sits around the origin as the
// anchor says (left/centre/right, upper/middle/lower).
public class tk2dTextMesh : MonoBehaviour, IBoundsSource {
	public const float glyphWidth = 20f;
	public const float lineHeight = 30f;

	string _text = "";
	public Color color = new Color(1f, 1f, 1f, 1f);
	public Vector3 scale = new Vector3(1f, 1f, 1f);
	public TextAnchor anchor;
	// 0: no wrapping.
	public int wordWrapWidth;
	public tk2dFontData font;
	// The filter the text is drawn through (LocalizedTextMesh gives it a new one when it switches
	// back from a Unity TextMesh).
	public MeshFilter meshFilter;
	Mesh _mesh;

	public string text {
		get { return _text; }
		set { _text = value == null ? "" : value; }
	}
	// The mesh the text builds, made the first time it is asked for.
	public Mesh mesh {
		get {
			if (_mesh == null) {
				_mesh = new Mesh();
				_mesh.name = "tk2dTextMesh";
			}
			return _mesh;
		}
	}

	// Number of lines and characters of the longest line of the text.
	void Measure(out int lines, out int longest) {
		string[] parts = _text.Split('\n');
		lines = parts.Length;
		longest = 0;
		for (int i = 0; i < parts.Length; i++) {
			int len = parts[i].TrimEnd('\r').Length;
			if (len > longest) {
				longest = len;
			}
		}
		if (_text.Length == 0) {
			lines = 0;
		}
	}

	public Bounds localBounds {
		get {
			int lines;
			int longest;
			Measure(out lines, out longest);
			float w = longest * glyphWidth * scale.x;
			float h = lines * lineHeight * scale.y;
			// The anchor's name says where the origin is: "UpperLeft", "MiddleCenter", "LowerRight"...
			string a = anchor.ToString().ToLower();
			float cx = 0f;
			float cy = 0f;
			if (a.Contains("left")) {
				cx = w / 2f;
			} else if (a.Contains("right")) {
				cx = -w / 2f;
			}
			if (a.Contains("upper")) {
				cy = -h / 2f;
			} else if (a.Contains("lower")) {
				cy = h / 2f;
			}
			return new Bounds(new Vector3(cx, cy, 0f), new Vector3(Math.Abs(w), Math.Abs(h), 0f));
		}
	}
}

// A font asset; its name (the Object name) is what LocalizedTextMesh tests.
public class tk2dFontData : MonoBehaviour {
}

public class tk2dSpriteAnimator : MonoBehaviour {
	string _currentClipName;

	// The clip last asked to play (null before any).
	public string CurrentClipName {
		get { return _currentClipName; }
	}
	public void Play(string name) {
		_currentClipName = name;
	}
}

public class tk2dSystem {
	static string _currentPlatform = "1x";

	// "1x" unless the host sets another ("2x" makes MissionDisplayFlash double its sprite).
	public static string CurrentPlatform {
		get { return _currentPlatform; }
		set { _currentPlatform = value; }
	}
}

namespace tk2dRuntime.TileMap { }
