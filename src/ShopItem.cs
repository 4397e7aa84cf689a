using UnityEngine;

/// <summary>
/// An offer of the shop bought with the game's money; a ProxyForMoneyShop card in the same shopSlot
/// mirrors it (myProxy2).
/// </summary>
public class ShopItem : MonoBehaviour {
	public bool canBeBought;
	public ProxyForMoneyShop myProxy2;
	public int shopSlot;
}
