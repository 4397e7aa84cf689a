/*
 * Builds one entry for each registered mod under this object, stacked downward 115 units apart,
 * e.g. the third at y -230.
 */
using UnityEngine;

public class ListOfMods : MonoBehaviour {
	public GameObject modPrefab;
	void Awake(){
		for(int i=0;i<Mod.mods.Count;i++){
			Mod mod=Mod.mods[i];
			GameObject modEntry=Instantiate(modPrefab)as GameObject;
			modEntry.transform.parent=transform;
			modEntry.transform.localPosition=new Vector3(0,i*-115);
			modEntry.GetComponent<ModEntry>().Setup(mod);
		}
	}
}
