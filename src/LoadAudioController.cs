/*
 * Instantiates the AudioController resource only on the first Awake across scene loads. Later
 * copies, and any copy made while stubbing is set, destroy themselves, and so does the first after
 * loading.
 */
using UnityEngine;

public class LoadAudioController : MonoBehaviour {
	public static bool loaded;
	static ResourceRequest req;
	public static bool stubbing;
	void Awake(){
		if(stubbing){
			isDestroyed=true;
			Destroy (gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		if(!loaded){
			loaded=true;
			Instantiate(Resources.Load("AudioController"));
			Destroy (gameObject);
		}else{
			isDestroyed=true;
			Destroy (gameObject);
		}
	}
	bool isDestroyed;
}
