// Stand-in for Unity's rendering side: renderers with bounds that follow their transform, materials,
// meshes, fonts, text meshes, particle systems, cameras and Graphics.Blit. Nothing is drawn: what would
// be drawn is kept so that it can be read.
using System;

namespace UnityEngine {
// A component that gives its object's renderer the local box it covers (a text mesh, from its text).
public interface IBoundsSource { Bounds localBounds { get; } }

public class Renderer : Component {
	public bool enabled = true;
	// The local box of the art (the host sets a sprite's size); a component implementing IBoundsSource
	// on the same object takes precedence (the last one added: a TextMesh added beside a 2D Toolkit text).
	public Bounds localBounds = new Bounds(Vector3.zero, new Vector3(1, 1, 0));
	public Material[] materials = new Material[0];
	public Bounds bounds {
		get {
			IBoundsSource[] sources = GetComponents<IBoundsSource>();
			Bounds local = sources.Length > 0 ? sources[sources.Length - 1].localBounds : localBounds;
			Bounds world = new Bounds(transform.TransformPoint(local.min), Vector3.zero);
			for (int i = 0; i < 8; i++) {
				Vector3 corner = new Vector3((i & 1) == 0 ? local.min.x : local.max.x, (i & 2) == 0 ? local.min.y : local.max.y, (i & 4) == 0 ? local.min.z : local.max.z);
				world.Encapsulate(transform.TransformPoint(corner));
			}
			return world;
		}
	}
}
public class MeshRenderer : Renderer { }
public sealed class MeshFilter : Component {
	public Mesh sharedMesh;
}
public sealed class Mesh : Object { }
public class Material : Object { }
public sealed class Font : Object { }
public class Texture : Object { }
public class RenderTexture : Texture {
	// What the texture holds, and the material it was last drawn through (null: a plain copy).
	public string content;
	public Material drawnWith;
}

public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
public enum TextAlignment { Left, Center, Right }
public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

// Its renderer's box: a line is fontSize × characterSize / 10 high, a character half as wide, placed
// around the origin as the anchor says.
public sealed class TextMesh : Component, IBoundsSource {
	public Bounds localBounds {
		get {
			string[] lines = text.Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float h = fontSize * characterSize / 10f, w = longest * h / 2f;
			h *= text.Length == 0 ? 0 : lines.Length;
			string a = anchor.ToString();
			return new Bounds(new Vector3(a.Contains("Left") ? w / 2 : a.Contains("Right") ? -w / 2 : 0, a.Contains("Upper") ? -h / 2 : a.Contains("Lower") ? h / 2 : 0, 0), new Vector3(w, h, 0));
		}
	}
	public string text = "";
	public int fontSize;
	public Font font;
	public float characterSize = 1;
	public TextAnchor anchor;
	public TextAlignment alignment;
	public float lineSpacing = 1;
	public FontStyle fontStyle;
	public Color color = Color.white;
}

public class Collider2D : Behaviour { }
public sealed class ParticleSystem : Component {
	public Color startColor = Color.white;
}
public sealed class Camera : Behaviour {
	public int pixelWidth = 1920;
	public int pixelHeight = 1080;
	public float orthographicSize = 5f;
}
public sealed class Graphics {
	public static void Blit(Texture source, RenderTexture dest, Material mat) {
		RenderTexture src = source as RenderTexture;
		dest.content = src != null ? src.content : source.name;
		dest.drawnWith = mat;
	}
}
}
