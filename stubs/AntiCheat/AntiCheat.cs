using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using CodeStage.AntiCheat.ObscuredTypes;
using GAFInternal.Core;
using UnityEngine.SocialPlatforms;
namespace CodeStage.AntiCheat.ObscuredTypes {
public struct ObscuredFloat {
	public static implicit operator ObscuredFloat(float value) { return default(ObscuredFloat); }
	public static implicit operator float(ObscuredFloat value) { return default(float); }
	public override string ToString() { return default(string); }
}
public struct ObscuredInt {
	public static implicit operator ObscuredInt(int value) { return default(ObscuredInt); }
	public static implicit operator int(ObscuredInt value) { return default(int); }
	public static ObscuredInt operator ++(ObscuredInt input) { return default(ObscuredInt); }
}
public struct ObscuredLong {
	public static implicit operator ObscuredLong(long value) { return default(ObscuredLong); }
	public static implicit operator long(ObscuredLong value) { return default(long); }
}
}
