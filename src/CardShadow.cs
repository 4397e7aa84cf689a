using UnityEngine;

public class CardShadow : MonoBehaviour {
	public Transform toFollow;
}
