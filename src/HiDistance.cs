using UnityEngine;

public class HiDistance : MonoBehaviour {
	public void ShowNewRecord() { }
}
