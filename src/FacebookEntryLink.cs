using UnityEngine;

public class FacebookEntryLink : MonoBehaviour {
	public FacebookEntry entry;
}
