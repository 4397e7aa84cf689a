/*
 * Pickups scroll left with the grid speed and stay hidden until they come within shownDistance of
 * the log. When destroyed, "manboyMinor" pickups fly to the totem and add to the count, while the
 * others pool at once. A pickup marked last triggers "endManboy" once.
 */
using UnityEngine;
using DG.Tweening;
public class ManboyBonus : BasicSimpleEntity
{
	public static float shownDistance=0;

	Transform toFollow;
	float distanceFromPos;
	float vR;
	public bool isLast;
	public static int numDiamonds;
	public override void OnInstantiate ()
	{
		base.OnInstantiate();
		isLast = false;
		// Below 2000 the pickup starts hidden and appears through the proximity check in update.
		if(shownDistance<2000){
			col.enabled=rend.enabled=false;
		}else{
			col.enabled=rend.enabled=true;
		}
		vX=0;
		toFollow=null;
		transform.localScale = new Vector3(1,1,1);
	}
	public override void update(){
		// Once collecting, it only drifts by vX while the tween moves it.
		if(toFollow!=null){
			x+=vX;
			return;
		}
		// Moves at 0.75 of grid speed per sixtieth of a second, independent of frame rate.
		x-=MainCharStateManboy.gridSpeed*60*Time.deltaTime*0.75f;
		if(x<=-1000){
			pup.Pool();
		}
		if(!col.enabled && toFollow==null){
			if(((Vector2)(transform.position-ManboyLog.instance.transform.position)).magnitude<shownDistance){
				Appear ();
			}
		}
		if(Door.inst!=null){
			// While a Door exists, it accelerates leftward by 6 more each frame.
			x-=vX;
			vX+=6;
		}
		if(isLast && x<=-400){
			ItsTheEnd ();
		}
	}

	void ItsTheEnd(){
		// Clearing isLast first means only one of update, GetDestroyed or OnPool sends
		// "endManboy".
		isLast = false;
		GameMaster.caller.Call("endManboy");
	}
	void Appear(){
		col.enabled=rend.enabled=true;
		Puppet.instantiate("enemies/99_misc/coinAppearEffect",transform.position+new Vector3(0,0,-0.1f));
	}
	internal void GetDestroyed(){
		if(isLast){
			ItsTheEnd ();
		}
		if(colIdentity != "manboyMinor"){
			pup.Pool();return;
		}
		AudioObject aud=AudioController.Play("BB3_SFX_Worm_Gummy_Increment_01");
		if(aud!=null){
			// Pitch rises 0.005 per diamond: 0.8 at zero, 1.3 at 100, and capped at 1.7 from 180
			// on.
			aud.pitch = Mathf.Min(0.8f+numDiamonds*0.005f,1.7f);
			aud.volume*=0.5f;
		}
		numDiamonds++;
		toFollow=ManboyLog.instance.myTotem.transform;
		distanceFromPos=((Vector2)(transform.position-toFollow.position)).magnitude;
		Vector3 pos=transform.position;
		pos.z=MainChar.instance.transform.position.z-10;
		transform.position=pos;
		offset=new Vector3(Random.Range(10f,50f),Random.Range(-20f,20f),0);
		// Shrinks distanceFromPos to 0 over 0.4 s; each tween step repositions the pickup at that
		// distance from the target.
		pup.Tween("bringNearer",DOTween.To(()=>distanceFromPos,x=>distanceFromPos=x,0,0.4f).OnComplete(CollectedFeedbackEnd).SetEase(Ease.InBack).OnUpdate(UpdatePosWhenCollection));
		col.enabled=false;
		vR=0.2f;
		transform.localScale = new Vector3(1.4f,1.4f,1);
		pup.Tween("pop",transform.DOScale(1,0.33f).SetEase(Ease.OutQuad));
		vX = Random.Range(-10,20);
	}
	Vector3 offset;
	void UpdatePosWhenCollection(){
		if(toFollow==null){
			pup.Pool();return;
		}
		Vector2 toTarget=(toFollow.position+offset-transform.position);
		// Places the pickup on the line from the totem point toward its current spot at the
		// tweened distance; its spin speeds up each step.
		Vector3 nextPos=toFollow.position+offset-(Vector3)toTarget.normalized*distanceFromPos;
		nextPos.z=transform.position.z;
		transform.position=nextPos;
		vR+=0.013f;
		transform.Rotate(new Vector3(0,0,vR));
	}
	void CollectedFeedbackEnd(){
		ManboyLog.instance.myTotem.OnCollection();
		pup.Tween("scale",transform.DOScale(0,0.1f).OnComplete(pup.Pool));
	}
	void OnPool(){
		if(isLast){
			ItsTheEnd ();
		}
		isLast=false;
	}
}
