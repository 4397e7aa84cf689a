/*
 * At Awake, the object is destroyed when the public bool field on Progress named by
 * availableVariable holds false; an empty name keeps it.
 */
using System;
using System.Reflection;
using UnityEngine;

public class RemoveIfFalse : MonoBehaviour {
	
	void Awake( ) {
        if(!string.IsNullOrEmpty(availableVariable)) {
			availableInfo = typeof(Progress).GetField(availableVariable);
			if(!(bool)availableInfo.GetValue(SaveObject.Get<Progress>())) {
				Destroy(gameObject);
			}
		}
	}
	
	public FieldInfo availableInfo;
	public string availableVariable;
}
