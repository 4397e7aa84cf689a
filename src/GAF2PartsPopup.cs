/*
 * A component that only holds a reference to one game object, myCard.
 */
using UnityEngine;
using GAFInternal.Core;

public class GAF2PartsPopup : MonoBehaviour {
	public GameObject myCard;
}
