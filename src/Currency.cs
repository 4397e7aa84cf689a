using UnityEngine;

public class Currency : MonoBehaviour {
	public void falseFinish() { }
}
