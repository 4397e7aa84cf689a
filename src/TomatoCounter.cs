using UnityEngine;

public class TomatoCounter : MonoBehaviour {
	public void Set(int number) { }
}
