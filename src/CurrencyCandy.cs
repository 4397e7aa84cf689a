using System;
using UnityEngine;

public class CurrencyCandy : MonoBehaviour {
	public Transform target;
	public Action act;
	public void init2() { }
}
