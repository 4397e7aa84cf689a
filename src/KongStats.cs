using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class KongStats {
	public int NL;
	public float NLM;
	public bool bc;
	public bool bg;
	public bool dc;
	public bool na;
	public bool sp;
	public long earn;
	public long earn2;
	public bool firstCharge;
	public bool isKongregate;
	public int nP;
}
