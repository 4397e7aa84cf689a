/*
 * Destroys the bomb in an explosion when touched, and gives the main character a capped upward and
 * forward boost if it was the character that touched it. A flag makes sure the explosion happens
 * only once.
 */
using UnityEngine;

public class BombInDoor : MonoBehaviour {

	bool touchedAlready = false;
	
	public bool touchMe = false;
	
	void Touched() {
		if(touchedAlready)
			return;
		touchedAlready = true;
		
		CakePartManager.currentManager.touchChar = false;
		// The explosion is spawned at the bomb's position, offset by -30 on z.
		Puppet.instantiate("MainCharEffects/ExplosionBig", transform.position + new Vector3(0, 0, -30), null).GetComponent<Explosion>().init2(1);
		CakePartManager.currentManager.VerifyDistanceSections(transform.position, 500, 1);
		// Unity runs Destroy at the end of the frame, so TouchedByChar still goes on to apply its
		// boost after this call.
		Destroy(gameObject);
		AudioController.Play("BB3_SFX_Bomb_Squash");
	}
	
	void TouchedByChar() {
		// A touch after the bomb went off gives no second boost either.
		if(touchedAlready)
			return;
		Touched();
		
		if(!MainChar.instance.inCottonCandy) {
			// Upward speed is first clamped to at least 0, so a falling character still gets the
			// full 30 upward.
			MainChar.instance.vY = Mathf.Max(MainChar.instance.vY, 0) + 30f;
			var oldSpeed = GameHelper.instance.generalSpeed;
			GameHelper.instance.generalSpeed += 30;
			// The boost can never push speed past half of maxSpd, and it never lowers speed. With
			// maxSpd 200 the cap is 100: old 80 becomes 110, then 100; old 120 becomes 150, then
			// max(120, 100) = 120.
			if(GameHelper.instance.generalSpeed > MainChar.instance.maxSpd * 0.5f) {
				GameHelper.instance.generalSpeed = Mathf.Max(oldSpeed, MainChar.instance.maxSpd * 0.5f);
			}
			
			MainChar.instance.EaseThroughCake();
		}
	}
	
}
