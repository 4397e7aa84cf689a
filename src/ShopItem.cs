using UnityEngine;

public class ShopItem : MonoBehaviour {
	public bool canBeBought;
	public ProxyForMoneyShop myProxy2;
	public int shopSlot;
}
