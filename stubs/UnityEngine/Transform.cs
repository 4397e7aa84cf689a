// Stand-in for Unity's Transform: a hierarchy of local position/rotation/scale, with world values,
// TransformPoint/InverseTransformPoint, Find by name or path, Rotate and Translate.
using System;
using System.Collections.Generic;

namespace UnityEngine {
/// <summary>
/// Keeps each transform's local position, rotation and scale and derives world values by walking up
/// the parent chain, where TransformPoint applies scale, then rotation, then position at every
/// level. SetParent moves the child between its parents' child lists and, by default, rewrites the
/// local values so that the world ones stay the same.
/// </summary>
public class Transform : Component {
	[NonSerialized] internal Transform parentField;
	[NonSerialized] internal List<Transform> children = new List<Transform>();
	Vector3 _localPosition;
	Quaternion _localRotation = Quaternion.identity;
	Vector3 _localScale = Vector3.one;
	internal Transform() { }

	public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
	public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value.Normalized; } }
	public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
	public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
	public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
	public int childCount { get { return children.Count; } }
	public Transform root { get { return parentField == null ? this : parentField.root; } }

	public Vector3 position {
		get { return parentField == null ? _localPosition : parentField.TransformPoint(_localPosition); }
		set { _localPosition = parentField == null ? value : parentField.InverseTransformPoint(value); }
	}
	public Quaternion rotation {
		get { return parentField == null ? _localRotation : parentField.rotation * _localRotation; }
		set { localRotation = parentField == null ? value : parentField.rotation.Inverse * value.Normalized; }
	}
	public Vector3 lossyScale { get { return parentField == null ? _localScale : Vector3.Scale(parentField.lossyScale, _localScale); } }

	// Setting the parent keeps the world position, rotation and scale, as Unity does.
	public Transform parent { get { return parentField; } set { SetParent(value, true); } }
	public void SetParent(Transform p, bool worldPositionStays = true) {
		if (p == parentField) return;
		Vector3 pos = position, scale = lossyScale;
		Quaternion rot = rotation;
		Transform old = parentField;
		if (old != null) old.children.Remove(this);
		parentField = p;
		if (p != null) p.children.Add(this);
		if (worldPositionStays) {
			position = pos;
			rotation = rot;
			Vector3 ps = p == null ? Vector3.one : p.lossyScale;
			_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
		}
		Engine.Reparent(this, old);
	}
	static float Div(float a, float b) { return Math.Abs(b) < 1e-6f ? a : a / b; }

	public Vector3 TransformPoint(Vector3 p) {
		Vector3 local = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
		return parentField == null ? local : parentField.TransformPoint(local);
	}
	public Vector3 InverseTransformPoint(Vector3 p) {
		if (parentField != null) p = parentField.InverseTransformPoint(p);
		Vector3 v = _localRotation.Inverse * (p - _localPosition);
		return new Vector3(Div(v.x, _localScale.x), Div(v.y, _localScale.y), Div(v.z, _localScale.z));
	}

	// A name, or a path of names separated by '/', among the children.
	public Transform Find(string n) {
		Transform t = this;
		foreach (string part in n.Split('/')) {
			Transform next = null;
			foreach (Transform c in t.children) if (c.gameObject.name == part) { next = c; break; }
			if (next == null) return null;
			t = next;
		}
		return t;
	}
	public Transform GetChild(int index) { return children[index]; }
	public void Rotate(Vector3 eulers) { localRotation = _localRotation * Quaternion.Euler(eulers); }
	public void Translate(Vector3 translation) { position = position + rotation * translation; }
}
}
