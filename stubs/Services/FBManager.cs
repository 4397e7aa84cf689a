using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace GS {
public class FBManager {
	public static FBManager instance;
	public static GameObject friendInMultSection;
	public List<FacebookEntry> facebookEntries;
	public FacebookEntry myEntry;
}
}
