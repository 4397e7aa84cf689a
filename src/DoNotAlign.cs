using UnityEngine;

public class DoNotAlign : MonoBehaviour {

}
