using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace Kongregate {
public class KongregateAPI {
	public static KongregateAPI GetAPI() { return default(KongregateAPI); }
	public IStats Stats { get; set; }
	public IAnalytics Analytics { get; set; }
}
public interface IStats {
	void Submit(string statName, long value);
}
public interface IAnalytics {
	void AddEvent(string collection, Dictionary<string, object> fields);
}
}
