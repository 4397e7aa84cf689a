using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class MissionDisplayPart2 : MonoBehaviour {
	public bool isProgressDisplay;
	public virtual void update(Mission2 mission2, bool updateProgress) { }
}
