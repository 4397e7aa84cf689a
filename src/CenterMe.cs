using UnityEngine;

public class CenterMe : MonoBehaviour {
	public float rightMost;
	public int enabledTime;
	public void GetRends() { }
	public void UpdateMe() { }
}
