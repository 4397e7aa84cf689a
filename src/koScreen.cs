/*
 * KO overlay that starts hidden and is parented to the camera after a delay of 3. Show flashes and
 * runs the white wipes, and after a delay of 8 on the shared puppet, Hide sweeps white back across
 * and destroys the overlay.
 */
using UnityEngine;
using DG.Tweening;
public class koScreen : MonoBehaviour{
	Puppet pup;
	public static koScreen inst;
	tk2dClippedSprite koWhite;
	Transform whiteFlash;
	void Awake(){
		pup=GetComponent<Puppet>();
		inst=this;
		whiteFlash=transform.Find ("skew1");
		koWhite=GetComponentInChildren<tk2dClippedSprite>();
		PuppetMaster.WaitToDo(Start,3);
		gameObject.SetActive(false);
	}
	void Start(){
		transform.parent=Cameraman.inst.transform;
		transform.localPosition=new Vector3(0,0,1011);
	}
	public void Show(){
		gameObject.SetActive(true);
		FPI.inst.Flash();
		whiteFlash.localPosition=new Vector3(-115,0,-10);
		whiteFlash.DOLocalMoveX(-5000,0.08f).SetEase(Ease.Linear).SetDelay(0.18f);
		koWhite.DOClipRight(0,0.06f).SetDelay(0.2f);
		GameMaster.allPlaysPuppet.WaitToDo(Hide,8);
	}
	void Hide(){
		whiteFlash.gameObject.SetActive(true);
		whiteFlash.localPosition=new Vector3(5000,0,-10);
		// Two tweens on one transform: the first sweeps in over 0.1 s and hides the clipped
		// sprite's parent, and the second, delayed 0.1 s, sweeps out and destroys the overlay.
		whiteFlash.DOLocalMoveX(-115,0.1f).SetEase(Ease.Linear).OnComplete(()=>{koWhite.transform.parent.gameObject.SetActive(false);});
		whiteFlash.DOLocalMoveX(-5000,0.1f).SetEase(Ease.Linear).SetDelay(0.1f).OnComplete(DestroyMe);
	}
	public void DestroyMe(){
		DestroyImmediate (gameObject);
	}
	void OnDestroy(){
		// Clears the static reference so no caller reaches a destroyed overlay.
		inst = null;
	}
}
