using UnityEngine;

/// <summary>
/// Keeps its children centred on its own x: the box of their shown renderers is moved so that its
/// middle sits on the object; rightMost is that box's right edge after. It centres when enabled, when
/// asked (UpdateMe; GetRends first takes the renderers again), and each frame while enabledTime
/// (frames) lasts.
/// </summary>
public class CenterMe : MonoBehaviour {
	public float rightMost;
	public int enabledTime;
	Renderer[] rends;

	void OnEnable() {
		GetRends();
	}

	public void GetRends() {
		rends = GetComponentsInChildren<Renderer>(true);
		UpdateMe();
	}

	void Update() {
		if (enabledTime > 0) {
			enabledTime--;
			UpdateMe();
		}
	}

	public void UpdateMe() {
		if (rends == null) {
			GetRends();
			return;
		}
		float min = float.MaxValue, max = float.MinValue;
		foreach (Renderer rend in rends) {
			if (!rend.enabled || !rend.gameObject.activeInHierarchy || rend.gameObject == gameObject) {
				continue;
			}
			Bounds b = rend.bounds;
			min = Mathf.Min(min, b.min.x);
			max = Mathf.Max(max, b.max.x);
		}
		if (min > max) {
			return;
		}
		float offset = transform.position.x - (min + max) / 2;
		for (int i = 0; i < transform.childCount; i++) {
			Vector3 p = transform.GetChild(i).position;
			p.x += offset;
			transform.GetChild(i).position = p;
		}
		rightMost = max + offset;
	}
}
