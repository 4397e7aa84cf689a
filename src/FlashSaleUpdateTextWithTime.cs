/*
 * Every frame, rewrites the child text mesh with localized flash-sale text around the
 * Timify-formatted saleFinish value, or shows 0:00 when saleFinish is not positive.
 */
using UnityEngine;
using I2.Loc;

public class FlashSaleUpdateTextWithTime : MonoBehaviour {

	tk2dTextMesh text;

	void Awake(){
		text = GetComponentInChildren<tk2dTextMesh>();
	}


	void Update(){
		if (SaveObject.Get <Times> ().saleFinish > 0) {
			text.text = LocalizationManager.GetTermTranslation ("flash sales desc") + " " + UI.Timify ((int)SaveObject.Get <Times> ().saleFinish) +" "+ LocalizationManager.GetTermTranslation ("flash sales desc2");
		}else {
			text.text = "0:00";
		}
	}
}
