/*
 * A shop card that mirrors whichever item in the current buy section has the same shopSlot. That
 * item is either a ShopItem or a BuyWithMoneyButton, and the card copies its sprites, texts,
 * colors, price and bought/locked state onto itself. Awake2 caches the child parts and registers
 * broadcast listeners. A section change relinks the card: the immediate variant refreshes it at
 * once, while OnChangedSection stores the refresh in flipAction and schedules a card flip, and
 * FlipTransition runs that action. Linking is two-way, because the found item gets a back
 * reference that is cleared before the next relink. Flash cards skip the badges and price parts,
 * and are linked through updateFlash.
 */
using System;
using UnityEngine;

public class ProxyForMoneyShop : UIButton {
	
public
	int shopSlot;

private
	Action flipAction;	
	
	tk2dSprite mainSprite, buttonSprite;
	GameObject canBuySprite, flashSprite;

	tk2dTextMesh price, description, title, flashPrice;
	TextMesh priceDynamic, flashPriceDynamic;
	
	GameObject boughtClip;

	tk2dSprite currencySprite;

	ShopItem toProxy1;
	
	Transform toProxy;
	//or it's a buy
	BuyWithMoneyButton toProxy2;
	
	Renderer shadow;

	
	bool transitting;
	
	public bool isFlash;

	
	Renderer cantBuySprite;

	protected
	override void Awake2() {

		base.Awake2();

		// These three listeners are cancelled in OnDestroy, and so is "updateNewPurchase" (added
		// later for non-flash cards).
		Master.caller.Listen("changedBuyWithMoneySection", OnChangedSection);
		Master.caller.Listen("changedBuyWithMoneySectionImmediate", OnChangedShopSectionImmediate);
		Master.caller.Listen("shopUpdated", OnShopUpdated);
	// The card's own sprite and its "graph" child later receive the linked item's sprite names.
	buttonSprite = GetComponent<tk2dSprite>( );
	mainSprite = transform.Find( "graph" ).GetComponent<tk2dSprite>( );
		// Only non-flash cards have the buyable badge, flash badge, cannot-buy shade, shadow and
		// bought clip, and all of these start hidden.
		if(!isFlash) {
			canBuySprite = transform.Find("buyable").gameObject;
			
			flashSprite = transform.Find("price/myFlash").gameObject;
			flashPrice = flashSprite.GetComponentInChildren<tk2dTextMesh>();
			flashPriceDynamic = flashSprite.GetComponentInChildren<TextMesh>();
			cantBuySprite = transform.Find("price/cantbuyShade").GetComponent<Renderer>();
			cantBuySprite.enabled = false;
			
			flashSprite.SetActive(false);
			canBuySprite.SetActive(false);
			
			if(transform.parent.Find("shadow")) {
				shadow = transform.parent.Find("shadow").GetComponent<Renderer>();
				// The shadow is moved up to the grandparent so it no longer sits under this card's
				// parent, and CardShadow is told to follow this transform instead.
				shadow.transform.parent = transform.parent.parent;
				shadow.GetComponent<CardShadow>().toFollow = transform;
			}

			var found = transform.Find("boughtClip");
			if(found) {
				boughtClip = found.gameObject;
				boughtClip.SetActive(false);
			}
		}
		
		// Texts are matched by child name. Because the scan runs backward down to index 0, the
		// first match in GetComponentsInChildren order is the one that is kept.
		var texts = GetComponentsInChildren<tk2dTextMesh>();
		int textCount = texts.Length;
		while(textCount-- > 0) {
			var text = texts[textCount];
			if(text.name == "title") {
				title = text;
			}
			else if(text.name == "description") {
				description = text;
			}
			else if(text.name == "price") {
				price = text;
			}
		}
		
		var meshes = GetComponentsInChildren<TextMesh>();
		int meshCount = meshes.Length;
		while(meshCount-- > 0) {
			var text = meshes[meshCount];
			if(text.name == "priceDynamic") {
				priceDynamic = text;
			}
		}
		
		if(!isFlash) {
			
			currencySprite = price.transform.parent.Find("item").GetComponent<tk2dSprite>();
			
			// The "price" branch is detached from the card, so hiding the card does not hide it,
			// and UpdateToNewProxy toggles the price group on its own.
			transform.Find("price").parent = transform.parent.parent;
			// Only non-flash cards listen for this, because OnNewPurchase touches boughtClip.
			Master.caller.Listen("updateNewPurchase", OnNewPurchase);
		}
	}

	void OnShopUpdated() {
		if((toProxy1 != null) && (cantBuySprite != null)) {
			// This applies only to ShopItem links; the shade shows when the item cannot be bought.
			cantBuySprite.enabled = !toProxy1.canBeBought;
			ShowPopTart();
		}
	}

	void OnNewPurchase() {
		if(toProxy2 != null && toProxy2.myBuy == "t30_everything" && FPI.boughtAll()) {
			Master.caller.Call("boughtAll");
		flashSprite.SetActive( false );
		}
		
		// With no BuyWithMoneyButton link, the bought clip is hidden.
		if(toProxy2) {
			boughtClip.SetActive(toProxy2.bought);
		}
		else {
			boughtClip.SetActive(false);
		}
	}
	
	public void placeZ(Transform toPlace, float z) {
		// Only the local z changes; x and y are kept.
		var pos = toPlace.transform.localPosition;
		pos.z = z;
		toPlace.transform.localPosition = pos;
	}
	
	void OnUpdateProxies() {}

	protected
	override void OnDestroy() {
		Master.caller.CancelListen("changedBuyWithMoneySection", OnChangedSection);
		Master.caller.CancelListen("changedBuyWithMoneySectionImmediate", OnChangedShopSectionImmediate);
		Master.caller.CancelListen("shopUpdated", OnShopUpdated);
		Master.caller.CancelListen("updateNewPurchase", OnNewPurchase);
		base.OnDestroy();
	}
	
	void OnChangedShopSectionImmediate() {
		// With no current section the old link is kept, yet UpdateToNewProxy below still refreshes
		// the card from it.
		if(FPI.currentBuySection != null) {
			var shopItems = FPI.currentBuySection.GetComponentsInChildren<ShopItem>();
			var buyItems = FPI.currentBuySection.GetComponentsInChildren<BuyWithMoneyButton>();
			int i = shopItems.Length;
			if(toProxy1 != null) {
				toProxy1.myProxy2 = null;
			}
			toProxy1 = null;
			if(toProxy2 != null) {
				toProxy2.myProxy = null;
			}
			toProxy = null;
			toProxy2 = null;
		// A ShopItem is searched first; a BuyWithMoneyButton is tried only when no ShopItem has
		// this slot. Because the loops run backward, the lowest index match wins.
		while( i-- > 0 ) {
			if(shopItems[i].shopSlot == shopSlot) {
				toProxy1 = shopItems[i];
			}
		}
			
			if(toProxy1 != null) {
				toProxy1.myProxy2 = this;
				toProxy = toProxy1.transform;
			}
			else {
		i = buyItems.Length;
				while( i-- > 0 ) {
					if(buyItems[i].shopSlot == shopSlot) {
						toProxy2 = buyItems[i];
					}
				}
				if(toProxy2 != null) {
					toProxy2.myProxy = this;
					toProxy = toProxy2.transform;
				}
			}
			
			// The card is selectable only when some item holds this slot.
			available = (toProxy1 != null) || (toProxy2 != null);
	}
	UpdateToNewProxy();
	}

	void OnChangedSection() {
		// While transitting is set, OnUpdateMyProxy leaves the buyable badge alone until the flip
		// has applied the new link.
		transitting = true;
		var shopItems = FPI.currentBuySection.GetComponentsInChildren<ShopItem>();
		var buyItems = FPI.currentBuySection.GetComponentsInChildren<BuyWithMoneyButton>();
		int i = shopItems.Length;
		if(toProxy1 != null) {
			toProxy1.myProxy2 = null;
		}
		toProxy1 = null;
		if(toProxy2 != null) {
			toProxy2.myProxy = null;
		}
		toProxy = null;
		toProxy2 = null;
	while( i-- > 0 ) {
		if(shopItems[i].shopSlot == shopSlot) {
			toProxy1 = shopItems[i];
		}
	}
		
		if(toProxy1 != null) {
			toProxy1.myProxy2 = this;
			toProxy = toProxy1.transform;
		}
		else {
		i = buyItems.Length;
			while( i-- > 0 ) {
				if(buyItems[i].shopSlot == shopSlot) {
					toProxy2 = buyItems[i];
				}
			}
			if(toProxy2 != null) {
				toProxy2.myProxy = this;
				toProxy = toProxy2.transform;
			}
		}
		
		available = (toProxy1 != null) || (toProxy2 != null);
		
		flipAction = UpdateToNewProxy;
		// Cards further right flip later: x = 0 gives 6, x = -400 gives 0 and x = 600 gives 15.
		var waitTime = (int)((transform.position.x + 400f) * 0.015f);
	if( !isFlash ) {
			PuppetMaster.WaitToDo(()=> { FPI.inst.CardFlip2(this, true); }, waitTime);
	   }
	}
	
	public
	void updateFlash(string sale) {
		// updateFlash calls UpdateTexts on the item first, so the copied title and description are
		// current.
		toProxy2 = BuyWithMoneyButton.buyWithMoneyItems[sale];
		toProxy = toProxy2.transform;
		
		toProxy2.UpdateTexts();
		
		UpdateToNewProxy();
		available = true;
	}
	
	void UpdateToNewProxy() {
			transitting = false;
		// With no link, a non-flash card is hidden together with its detached price group, badges,
		// shade and shadow, while a flash card is left as it is.
		if(toProxy == null) {
			if(isFlash)
				return;
			gameObject.SetActive(false);
			canBuySprite.SetActive(false);
			flashSprite.SetActive(false);
			price.transform.parent.parent.gameObject.SetActive(false);
			cantBuySprite.enabled = false;
			if(shadow) {
				shadow.enabled = false;
			}
		}
		else {
			gameObject.SetActive(true);
			if(!isFlash) {
				price.transform.parent.parent.gameObject.SetActive(true);
				// The card is activated again after a deferred step as well as right now.
				PuppetMaster.WaitToDo(()=> { gameObject.SetActive(true); });
			}
		buttonSprite.SetSprite( toProxy.GetComponent<tk2dSprite>( ).CurrentSprite.name );
		var mainInfo = toProxy.Find( "graph" ).GetComponent<tk2dSprite>( );
		mainSprite.SetSprite( mainInfo.CurrentSprite.name );

		var needsDynamic = I2.Loc.Localize.nowNeedsDynamic;
		// Texts are copied after a delay of 1, and the TextMesh copy is nested one step later.
		// Each callback checks toProxy again because the link may have been cleared in the
		// meantime.
		PuppetMaster.WaitToDo(
		() => {
				if(toProxy == null)
					return;
				title.text = toProxy.Find("title").GetComponent<tk2dTextMesh>().text;
				PuppetMaster.WaitToDo(
				() => {
					if(title.GetComponent<TextMesh>()) {
						// If reading the item's TextMesh text throws, the item's tk2dTextMesh text
						// is used instead.
						try {
							title.GetComponent<TextMesh>().text = toProxy.Find("title").GetComponent<TextMesh>().text;
						} catch {
							title.GetComponent<TextMesh>().text = toProxy.Find("title").GetComponent<tk2dTextMesh>().text;
						
						}
					}
				}, 0);
		}, 1);
		PuppetMaster.WaitToDo(
		() => {
				if(toProxy == null)
					return;
				description.text = toProxy.Find("description").GetComponent<tk2dTextMesh>().text;
				PuppetMaster.WaitToDo(
				() => {
					if(description.GetComponent<TextMesh>()) {
						try {
							description.GetComponent<TextMesh>().text = toProxy.Find("description").GetComponent<TextMesh>().text;
						} catch {
							description.GetComponent<TextMesh>().text = toProxy.Find("description").GetComponent<tk2dTextMesh>().text;
						
						}
					}
				}, 0);
		}, 1);
		// needsDynamic is read when the refresh starts. When it is set, the colors come from
		// UpdateColor2 two steps later; otherwise only the title color is copied, at once.
		if(needsDynamic)
			PuppetMaster.WaitToDo(() => { UpdateColor2(); }, 2);
		else
			title.color = toProxy.Find("title").GetComponent<tk2dTextMesh>().color;
		
		if(toProxy2 != null && toProxy2.myBuy == "t30_everything" && FPI.boughtAll()) {
			Master.caller.Call("boughtAll");
			// A flash card has no flash badge of its own.
			if(flashSprite != null)
				flashSprite.SetActive(false);
		}
		
		if(isFlash)
			return;
		cantBuySprite.enabled = false;
		// With a ShopItem link the card shows the fixed price with its currency icon, the buyable
		// badge when the item can be bought and the shade when it cannot, and the bought clip
		// stays hidden.
		if(toProxy1 != null) {
			UIButton myBtn = gameObject.GetComponent<UIButton>();
			GetComponent<Collider2D>().enabled = myBtn.available = true;
			price.gameObject.SetActive(true);
			currencySprite.gameObject.SetActive(true);
			priceDynamic.gameObject.SetActive(false);
			ShowPopTart();
				
			
			canBuySprite.SetActive(toProxy1.canBeBought);
			
			boughtClip.SetActive(false);
			cantBuySprite.enabled = !toProxy1.canBeBought;
			flashSprite.SetActive(false);
		}
		else {
			canBuySprite.SetActive(false);
			priceDynamic.gameObject.SetActive(true);

		currencySprite.SetSprite( "kred" );
			
			currencySprite.gameObject.SetActive(false);
			price.gameObject.SetActive(false);
			
			boughtClip.SetActive(toProxy2.bought);
			
			// With a BuyWithMoneyButton link, the card and its collider are enabled only while the
			// item is neither bought nor locked.
			available = !toProxy2.bought && !toProxy2.locked;
			GetComponent<Collider2D>().enabled = available;
			
			flashSprite.SetActive(toProxy2.isInFlash);
			flashPrice.gameObject.SetActive(false);

			if(KongregateGameObject.instance.hasMobileGameInventory) {
				// The price shows "??" when there is no inventory or when the price table lacks
				// the buy key.
				priceDynamic.text = KongregateGameObject.instance.prices.ContainsKey(toProxy2.myBuy) ? KongregateGameObject.instance.prices[toProxy2.myBuy] + "" : "??";
				flashPriceDynamic.text = KongregateGameObject.instance.prices.ContainsKey(toProxy2.myBuyFlash) ? KongregateGameObject.instance.prices[toProxy2.myBuyFlash] + "" : "??";
			}
			else {
				priceDynamic.text = "??";
				flashPriceDynamic.text = "??";
			}
			
			if(transform.Find("lockedClip") != null)
				transform.Find("lockedClip").gameObject.SetActive(toProxy2.locked);
			
			price.GetComponentInParent<CenterMe>().UpdateMe();
			
			if(shadow) {
				shadow.enabled = true;
				// The shadow takes the card's current rotation.
				shadow.transform.rotation = transform.rotation;
			}
		}
	}
		if(toProxy2 != null && toProxy2.myBuy == "t30_everything" && FPI.boughtAll()) {
			Master.caller.Call("boughtAll");
			flashSprite.SetActive(false);
		}
		price.transform.parent.GetComponentInChildren<CenterMe>().GetRends();
	}
	
	void ShowPopTart() {
		// Sets the price label and currency icon to fixed values, and recenters the label only
		// when it is active in the hierarchy.
		price.text = UI.spacify(1);
		currencySprite.SetSprite( "currency_popTart_nyan_holiday" );
		if(price.gameObject.activeInHierarchy) {
			price.GetComponentInParent<CenterMe>().enabledTime = 3;
			price.GetComponentInParent<CenterMe>().UpdateMe();
		}
	}
	
	void UpdateColor2() {
		// The title and the linked item both need to exist; the description also needs a TextMesh,
		// and the color comes from the item's first CustomColorIfForeign child.
		if(title == null || title.GetComponent<TextMesh>() == null || toProxy == null)
			return;
		var titleMesh = title.GetComponent<TextMesh>();
		var c = toProxy.GetComponentInChildren<CustomColorIfForeign>().color;
		description.GetComponent<TextMesh>().color = c;
		titleMesh.color = c;
	}

	private
	void FlipTransition( ) {
		// The stored action runs only once, so further calls do nothing until OnChangedSection
		// stores it again.
		if(flipAction != null) {
			flipAction();
			flipAction = null;
		}
	}

	protected
	override void CleanSelect(bool instant) {
		// A press is ignored while control is off, while the pinata shows, or when the linked
		// BuyWithMoneyButton is bought or locked.
		if(!UIControl.canControl || (toProxy2 && (toProxy2.bought || toProxy2.locked)))
			return;
		if(Loto.pinataShown)
			return;
		
		// When function is set, only the base handling runs; otherwise the press is first sent to
		// the linked item. With neither a function nor a link, nothing happens.
		if(!string.IsNullOrEmpty(function)) {
			base.CleanSelect(instant);
		}
		else if(toProxy1) {
			toProxy1.gameObject.SendMessage("CleanSelect", instant);
			base.CleanSelect(instant);
		}
		else if(toProxy2) {
			toProxy2.gameObject.SendMessage("CleanSelect", instant);
			base.CleanSelect(instant);
		}
	}

	internal void OnUpdateMyProxy() {
		// This dereferences toProxy1, so it expects a ShopItem link. During a flip that link
		// already points at the new item, so the badge is not updated then.
		if(!transitting)
			canBuySprite.SetActive(toProxy1.canBeBought);
	}

}
