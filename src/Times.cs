using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class Times {
	public float adMultRechargeTimeLeft;
	public float adTime;
	public float cwTime;
	public List<string> flashSold;
	public double lastSaleFinishUpdate;
	public float nextSale;
	public double now;
	public float saleFinish;
}
