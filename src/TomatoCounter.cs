using DG.Tweening;
using UnityEngine;

/// <summary>
/// The number of tomatoes caught, shown over the hero when the cookinator ends: its text shows the
/// count, it rises and goes back to the pool.
/// </summary>
public class TomatoCounter : MonoBehaviour {
	public void Set(int number) {
		GetComponentInChildren<tk2dTextMesh>().text = number.ToString();
		Puppet pup = GetComponent<Puppet>();
		pup.Tween("rise", transform.DOMoveY(transform.position.y + 150f, 1.5f).OnComplete(pup.Pool));
	}
}
