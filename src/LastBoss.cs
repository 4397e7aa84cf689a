/*
 * Runs the final boss encounter, in which the boss tracks the main character's height and closes
 * in until its x reaches the character. On contact it stops the character, hides or shows the pose
 * objects that match the character's form, and takes damage based on the game speed. Damage is
 * stored in the saved progress, so a later encounter resumes from the lower health. The movie
 * clip's "askForStop" and "explodeForReal" events drive the later steps. In stopwatch mode only
 * the tracking and the stopping run.
 */
using UnityEngine;
public class LastBoss : Base {
	/// <summary>
	/// Full health: the lifebar fraction is saved health divided by this value, e.g. 750/1000 gives
	/// 0.75.
	/// </summary>
	public static float bossHealth=1000f;
	float floatDiff,phase;
	bool newRecording;
	int vY;
	public Transform charPosTransform;
	public static LastBoss instance;
	public MovieClip mc;
	GameObject burritoGO,pineappleGO,polloGO,beastGO;
	GameObject beastGO2,burritoGO2,pineappleGO2,polloGO2;
	AudioObject aud;//SFX
	public bool isStopwatch;
	void OnInstantiate(){
		if(!isStopwatch){
			mc=GetComponentInChildren<MovieClip> ();
			mc.Listen("askForStop",OnAskForStop);
			mc.Listen("explodeForReal",SendMainChar);
			burritoGO2=mc.transform.Find("11_39").gameObject;
			polloGO2=mc.transform.Find("12_40").gameObject;
			pineappleGO2=mc.transform.Find("13_41").gameObject;
			beastGO2=mc.transform.Find("10_38").gameObject;
			beastGO=mc.transform.Find("17_45").gameObject;
			burritoGO=mc.transform.Find("18_46").gameObject;
			polloGO=mc.transform.Find("19_47").gameObject;
			pineappleGO=mc.transform.Find("20_48").gameObject;
			FPI.inst.ShowLastBossLifebar();
			// Min caps the saved health at full health, so damage from earlier encounters is kept.
			SaveObject.Get<Progress>().lastBossHealth=Mathf.Min(SaveObject.Get<Progress>().lastBossHealth,bossHealth);
			GameHelper.instance.UpdateLastBossHealth(SaveObject.Get<Progress>().lastBossHealth/bossHealth,true);
			UI.Get("bossName").GetComponent<I2.Loc.Localize>().SetTerm("op last boss title");
		}
		instance=this;
		// Two update slots: the default slot does the tracking, and "update2" runs the approach
		// check until that check clears itself.
		pup.SetUpdate(update);
		pup.SetUpdate(updateToCenter,"update2");
	}
	void OnAskForStop(){
		// When the character was saved by chili, it is moved onto the burrito object and the clip
		// stops; otherwise the sizzle loop starts after a delay of 20 and centering begins.
		if(MainChar.instance.savedByChili2){
			MainChar.instance.transform.position=burritoGO.transform.position;
			mc.Stop();
		}else{
			pup.WaitToDo(()=>{aud=AudioController.Play("BB3_SFX_Final_Boss_Cooking_loop");},20,"sizzle");
			MainChar.instance.centerBurrito3(2);
		}
	}
	void updateToCenter(){
		// This fires once the boss is within 2000 units of the character; clearing its own slot
		// first keeps it from repeating.
		if(x<=MainChar.instance.x+2000){
			pup.SetUpdate(null,"update2");
			MainChar.instance.centerBurrito(2);
		}
	}
	void update(){
		Vector3 pos=transform.position;
		pos.y=MainChar.instance.y;
		// In stopwatch mode, while the camera's lower limit is above -500, the boss may not go
		// below y -312.3384.
		if(isStopwatch && Cameraman.inst.lowerLimit>-500){
			pos.y=Mathf.Max(pos.y,-312.3384f);
		}
		transform.position = pos;
		// Contact test: it passes as soon as the boss's x reaches or passes the character's x.
		if(x<=MainChar.instance.x){
			StopMainChar();
		}
	}
	void StopMainChar(){
		if(!isStopwatch){
			beastGO2.SetActive(MainChar.instance.isBeast);
			beastGO.SetActive(MainChar.instance.isBeast);
			// The burrito objects show only when the character is none of pollo, pineapple or
			// beast.
			burritoGO.SetActive(!MainChar.instance.isPollo && !MainChar.instance.isPineapple && !MainChar.instance.isBeast);
			polloGO.SetActive(MainChar.instance.isPollo);
			pineappleGO.SetActive(MainChar.instance.isPineapple);
			burritoGO2.SetActive(!MainChar.instance.isPollo && !MainChar.instance.isPineapple && !MainChar.instance.isBeast);
			polloGO2.SetActive(MainChar.instance.isPollo);
			pineappleGO2.SetActive(MainChar.instance.isPineapple);
			GetHurt (GameHelper.instance.generalSpeed);
			// The second argument tells the character whether this hit brought health to zero or
			// below.
			MainChar.instance.StoppedByLastBoss(this,SaveObject.Get<Progress>().lastBossHealth<=0);
			MainChar.instance.GetComponent<Renderer>().enabled=false;
		}else{
			MainChar.instance.StoppedByStopWatch(this);
		}
		enabled = false;
		// Replacing the default update with updateAfter keeps the contact check from firing again.
		pup.SetUpdate(updateAfter);
		GameHelper.instance.shaker.Shock(0.2f,new Vector2(100,0),20,0.1f);
		MainChar.instance.transform.position=charPosTransform.position;
		MainChar.instance.generalSpeed=0;
	}
	void updateAfter(){
		floatDiff=Mathf.Sin(Mathf.Max(phase,0))*40;
		phase+=0.08f;
		Vector3 pos=transform.position;
		transform.position=pos;
	}
	public void GetHurt(float speed){
		AudioController.Play("BB3_SFX_Final_Boss_Impact");
		// Damage is 50 plus speed, e.g. speed 10 removes 60; at zero or below the boss dies,
		// otherwise the kickback plays.
		SaveObject.Get<Progress>().lastBossHealth-=50+speed;
		GameHelper.instance.UpdateLastBossHealth(SaveObject.Get<Progress>().lastBossHealth/bossHealth,false);
		if(SaveObject.Get<Progress>().lastBossHealth<=0)GetKilled();
		else{
			mc.clip.stop();
			mc.gotoAndPlay("kickback");
			mc.Play();
			GameHelper.instance.UpdateMyHealth(0,false);
		}
	}
	void GetKilled(){
		AudioController.Play("BB3_SFX_Final_Explosion");
		// Cancels the character's pending "CompileRun" before the explosion.
		MainChar.instance.GetComponent<Puppet>().CancelWaitToDo("CompileRun");
		mc.gotoAndPlay("explode");
		MainChar.instance.centerBurrito4(2);
	}
	void SendMainChar(){
		// Called by the "explodeForReal" event: it restores the character hidden in StopMainChar,
		// hands it the boss puppet's "displayUpdate" slot, pools the boss, and then hides the
		// health page and hurts the character after delays.
		MainChar.instance.transform.position=burritoGO.transform.position;
		MainChar.instance.onLastBoss=false;
		MainChar.instance.EndChili();
		PuppetMaster.WaitToDo(()=>{
			UI.GetPage("bossHealth").Hide();
		},10);
		MainChar.instance.GetComponent<Renderer>().enabled=true;
		pup.SetUpdate(MainChar.instance.HurtUpdate,"displayUpdate");
		pup.Pool();
		PuppetMaster.WaitToDo(()=>{
			MainChar.instance.OnHurt(false);
		},1);
	}
	internal void GetHurtByChili(){
		// Clears the chili flag only after a delay of 10, so an "askForStop" that arrives in
		// between still takes the chili branch.
		pup.WaitToDo(()=>{
			MainChar.instance.savedByChili2=false;
		},10);
		MainChar.instance.bigExplosion();
	}
}
