/*
 * Removes gravity from child PhysicalParticles, slows local time to 0.025 and makes the explosion
 * float. This happens on instantiation inside a rift, or later on a noGravity event.
 */
using UnityEngine;

public class FloatInSpace : Base {


	PhysicalParticle[] parts;
	void Awake(){
		parts = GetComponentsInChildren<PhysicalParticle> ();

	}
	void OnInstantiate(){
		if (MainChar.instance.inRift) OnNoGrav ();
		pup.Listen ("noGravity", OnNoGrav);
	}

	void OnNoGrav(){
		int i = parts.Length;
		while(i-->0){
			parts [i].noGrav ();
		}
		time.FinishTimeScale ();
		time.localTimeScale = 0.025f;
		time.update2TimeScale2 ();
		GetComponent<NormalParticleExplosion> ().floatInSpace ();
	}
}
