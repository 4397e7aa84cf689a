/*
 * Replaces tk2d text rendering with a Unity TextMesh using the built-in Arial when the current
 * language is in the dynamic-font list, and undoes this otherwise. The check runs at the end of
 * the frame after each enable. While swapped, Update copies tk2d text changes into the TextMesh.
 */
using UnityEngine;
using System.Collections;

public class LocalizedTextMesh : MonoBehaviour {
	Material[] lastMaterial;
	Font _bFont;
	public Font BuiltinFont{
		get{
			if(_bFont == null){
				_bFont=Resources.GetBuiltinResource<Font>("Arial.ttf");
			}
			return _bFont;
		}
	}
	// Update is called once per frame
	void Update () {
		// The tk2d text stays the source; it is copied only when it changes.
		if(tm!=null && lastText!=tktm.text){
			tm.text=lastText=tktm.text;
		}
	}

	bool wasDynamic;
	string lastText;
	void Awake(){
		tktm=GetComponent<tk2dTextMesh>();
	}

	void OnEnable ()
	{
		StartCoroutine(OnLocalize0());

	}
	System.Collections.IEnumerator OnLocalize0(){
		yield return new WaitForEndOfFrame();
		OnLocalize();
	}
	void OnLocalize(){
		// wasDynamic keeps each swap from running twice in the same direction.
		if(needsDynamic(I2.Loc.LocalizationManager.CurrentLanguage) && !wasDynamic){
			wasDynamic=true;
			FallbackToDynamicFont ();
		}
		else if(!needsDynamic(I2.Loc.LocalizationManager.CurrentLanguage) && wasDynamic){
			wasDynamic=false;
			UnFallbackToDynamicFont ();
		}
	}
	tk2dTextMesh tktm;
	TextMesh tm;
	void UnFallbackToDynamicFont(){
		if(tm==null)return;
		StartCoroutine (UnFallbackToDynamicFontCoroutine());

	}
	System.Collections.IEnumerator UnFallbackToDynamicFontCoroutine(){
		// The reverse swap keeps the text, removes the TextMesh and width limiter, gives tk2d a
		// new MeshFilter for its mesh, and restores the saved materials.
		string txt=tm.text;
		DestroyImmediate (tm);
		DestroyImmediate (GetComponent<TextWidthLimiter> ());
		MeshFilter filt=gameObject.AddComponent<MeshFilter>();
		tk2dTextMesh tk2dMesh=GetComponent<tk2dTextMesh>();
		tk2dMesh.meshFilter=filt;
		filt.sharedMesh=tk2dMesh.mesh;
		tk2dMesh.enabled=true;
		MeshRenderer rend  =GetComponent<MeshRenderer> ();
		rend.materials = lastMaterial;
		tk2dMesh.text=txt;
		tm=null;
		yield return new WaitForEndOfFrame();
	}
	bool needsDynamic(string currentLanguage){
		// Matching needs the exact, case-sensitive language name.
		string[] dynamicFontLanguages=new string[]{"Russian","Japanese","Korean","Chinese (Simplified)","Chinese (Traditional)"};
		return System.Array.IndexOf(dynamicFontLanguages,currentLanguage)>-1;
	}
	void FallbackToDynamicFont(){
		StartCoroutine (FallbackToDynamicFontCoroutine());
	}
	System.Collections.IEnumerator FallbackToDynamicFontCoroutine(){
		// Materials are saved in lastMaterial for the reverse swap, and the renderer gets a single
		// empty slot.
		DestroyImmediate (GetComponent<MeshFilter>());
		var rend=GetComponent<MeshRenderer>();
		lastMaterial = rend.materials;
		Material[] nextMaterial=new Material[1];
		rend.materials=nextMaterial;
		tk2dTextMesh otm=GetComponent<tk2dTextMesh>();
		tm=gameObject.AddComponent<TextMesh>();
		float width=otm.wordWrapWidth;
		tm.fontSize=30;
		tm.font=BuiltinFont;
		// The cast truncates, e.g. scale 0.5 gives 8.5, which becomes 8.
		tm.characterSize=(int)(otm.scale.x*17);
		tm.anchor=otm.anchor;
		// Alignment comes from the anchor name: "center" anywhere gives center, then "left" gives
		// left, and anything else gives right.
		string anchorName=tm.anchor.ToString().ToLower();
		if(anchorName.Contains("center")){
			tm.alignment=TextAlignment.Center;
		}else if(anchorName.Contains("left")){
			tm.alignment = TextAlignment.Left;
		}else{
			tm.alignment = TextAlignment.Right;
		}
		tm.lineSpacing=0.85f;
		tm.fontStyle=FontStyle.Normal;
		tm.text = otm.text;
		// Wrap widths under 1 pass 0; others are at least 170, e.g. 120 becomes 170.
		gameObject.AddComponent<TextWidthLimiter>().myWidth=width<1 ? 0 : Mathf.Max(width,170);
		UpdateColor ();
		yield return new WaitForEndOfFrame();
	}

	void UpdateColor(){
		tk2dTextMesh otm=GetComponent<tk2dTextMesh>();
		if(otm){
			var tm=gameObject.GetComponent<TextMesh>();
			var local=gameObject.GetComponent<CustomColorIfForeign>();
			if(tm){
				if(local!=null){
					local.initialColor=tm.color;
				}
				// A CustomColorIfForeign color wins, and the prior color is recorded first.
				// Otherwise the tk2d color applies only for fonts named "basic" or "sauceu", and
				// any other font keeps its color.
				tm.color = local!=null ? local.color : (otm.font.name.Contains("basic") || otm.font.name.Contains("sauceu")) ? otm.color : tm.color;
			}
		}
	}
}
