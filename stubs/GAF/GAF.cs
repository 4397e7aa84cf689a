using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace GAFInternal.Core {
public class GAFTransform : MonoBehaviour {
	public KeyValuePair<Color, Color> localColorData { get; set; }
}
public class GAFBaseClip : MonoBehaviour {
	public void stop() { }
}
}
