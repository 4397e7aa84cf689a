using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class tk2dBaseSprite : MonoBehaviour {
	public Color color { get; set; }
	public Vector3 scale { get; set; }
	public tk2dSpriteDefinition CurrentSprite { get; set; }
	public void SetSprite(string spriteName) { }
}
public class tk2dSprite : tk2dBaseSprite {

}
public class tk2dClippedSprite : tk2dBaseSprite {
	public Vector2 clipTopRight { get; set; }
	public Vector2 clipBottomLeft { get; set; }
}
public class tk2dSlicedSprite : tk2dBaseSprite {

}
public class tk2dSpriteDefinition {
	public string name;
}
public class tk2dTextMesh : MonoBehaviour {
	public string text { get; set; }
	public Color color { get; set; }
	public Vector3 scale { get; set; }
	public TextAnchor anchor { get; set; }
	public int wordWrapWidth { get; set; }
	public tk2dFontData font { get; set; }
	public MeshFilter meshFilter { get; set; }
	public Mesh mesh { get; set; }
}
public class tk2dFontData : MonoBehaviour {

}
public class tk2dSpriteAnimator : MonoBehaviour {
	public void Play(string name) { }
}
public class tk2dSystem {
	public static string CurrentPlatform { get; set; }
}
