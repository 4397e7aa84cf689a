using UnityEngine;

public class EnemyVictim : MonoBehaviour {
	public void Start2(bool a, bool b, bool c, bool d) { }
}
