using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
public class BasicSimpleEntity : Base {
	public float y { get; set; }
	public float vX;
	public float vY;
	public FakeCollider col;
	public Renderer rend;
	public tk2dSpriteAnimator anim;
	public string colIdentity;
	protected virtual void Awake() { }
	public virtual void OnInstantiate() { }
	public virtual void update() { }
	public void playAnim(string name, bool unknownFlag) { }
}
