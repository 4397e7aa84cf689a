using UnityEngine;

public class ShowFacebook : MonoBehaviour {
	public void OnUpdate() { }
}
