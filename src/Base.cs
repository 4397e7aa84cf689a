using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class Base : MonoBehaviour {
	public Puppet pup;
	public tk2dSprite spr;
	public Transform trans;
	public LocalTime time;
	public float x { get; set; }
}
