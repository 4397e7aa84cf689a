using UnityEngine;

public class Door : MonoBehaviour {
	public static Door inst;
}
