/*
 * Drives a shop button for one real-money product named by myBuy. It answers the
 * "EchoMoneyBuyAvailable" echo with its id while the product is unbought, not flash-sold, shown
 * and not its own flash variant. It shows a flash badge while the current sale matches, and on
 * selection buys either the regular or the flash product id. Buttons register in a shared static
 * dictionary keyed by myBuy.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class BuyWithMoneyButton : MonoBehaviour
{
	public bool locked
	{
		get
		{
			return false;
		}
	}

	public bool bought
	{
		get
		{
			if (this.myBuy == "t06_superpinatas" || this.myBuy == "t12_superpinatas")
			{
				return SaveObject.Get<KongStats>().sp;
			}
			if (this.myBuy == "t05_doublechest")
			{
				return SaveObject.Get<KongStats>().bc;
			}
			if (this.myBuy == "t10_doublegolds")
			{
				return SaveObject.Get<KongStats>().bg;
			}
			if (this.myBuy == "t08_noad")
			{
				return SaveObject.Get<KongStats>().na;
			}
			if (this.myBuy == "t10_candycloner")
			{
				return SaveObject.Get<KongStats>().dc;
			}
			// The everything bundle counts as bought only when all four of these flags are set;
			// any other unmatched id is never bought.
			return this.myBuy == "t30_everything" && (SaveObject.Get<KongStats>().dc && SaveObject.Get<KongStats>().sp && SaveObject.Get<KongStats>().na && SaveObject.Get<KongStats>().bg);
		}
	}

	private void Awake()
	{
		Master.caller.ListenEcho<string>("EchoMoneyBuyAvailable", new Func<string>(this.onEchoAvailable));
		this.myFlash = base.transform.Find("myFlash").gameObject;
		this.myFlash.SetActive(false);
		this.OnFlashSale(SaveObject.Get<Progress>().currentSale);
		// The first visible button for an id keeps the slot; SetDisappear(false) later overwrites
		// it.
		if (!this.disappeared && !BuyWithMoneyButton.buyWithMoneyItems.ContainsKey(this.myBuy))
		{
			BuyWithMoneyButton.buyWithMoneyItems.Add(this.myBuy, this);
		}
		// Empty purchase ids fall back to the display ids, so only differing store products need
		// setting.
		if (string.IsNullOrEmpty(this.myBuyForRealz))
		{
			this.myBuyForRealz = this.myBuy;
		}
		if (string.IsNullOrEmpty(this.myBuyForRealzFlash))
		{
			this.myBuyForRealzFlash = this.myBuyFlash;
		}
		if (this.myBuy == "t30_everything")
		{
			// The bundle's flash state is set only here, since both sale handlers return early for
			// it.
			this.isInFlash = ((Master.isSale || Master.isHolidayEvent) && !this.bought);
		}
	}

	private string onEchoAvailable()
	{
		if (this.FlashSoldMe() || this.bought || this.disappeared || this.myBuy == this.myBuyFlash || this.locked)
		{
			return null;
		}
		return this.myBuy;
	}

	private bool FlashSoldMe()
	{
		int index = this.myBuys.Length;
		// Checks each related id in myBuys, back to front, and then myBuy itself against the saved
		// flash-sold list.
		while (index-- > 0)
		{
			bool sold = SaveObject.Get<Times>().flashSold.Contains(this.myBuys[index]);
			if (sold)
			{
				return true;
			}
		}
		return SaveObject.Get<Times>().flashSold.Contains(this.myBuy);
	}

	private void OnEndFlashSale(string sale)
	{
		if (this.myBuy == "t30_everything")
		{
			return;
		}
		this.myFlash.SetActive(false);
		this.isInFlash = false;
	}

	private void OnFlashSale(string sale)
	{
		if (this.myBuy == "t30_everything")
		{
			return;
		}
		// The badge shows only if this button's id is the current sale and the saved wasInSale
		// flag is set.
		this.isInFlash = (sale == this.myBuy && SaveObject.Get<Progress>().wasInSale);
		this.myFlash.SetActive(this.isInFlash);
	}

	private void OnEnable()
	{
		this.OnFlashSale(SaveObject.Get<Progress>().currentSale);
	}

	private void OnSelect(bool instant)
	{
		if (KongregateGameObject.IAPInitialized)
		{
			KongregateGameObject.instance.SetStoreAnalytics("normal_store" + ((!this.isInFlash) ? string.Empty : "_flash"), (!this.myBuyForRealz.Contains("_pinatas")) ? "permanent premium" : "pinata pack");
			// The purchase starts 15 frames after the analytics call; a flash buy uses
			// myBuyForRealzFlash.
			PuppetMaster.WaitToDo(delegate
			{
				KongregateGameObject.instance.BuySomething((!this.isInFlash) ? this.myBuyForRealz : this.myBuyForRealzFlash);
			}, 15, null, GameState.None, 0, UpdatePhase.Update);
		}
		else
		{
			UI.GetPage("pop_cantbuy", true).Show(false, false);
		}
	}

	public void SetDisappear(bool disappear)
	{
		this.disappeared = disappear;
		if (!this.disappeared)
		{
			BuyWithMoneyButton.buyWithMoneyItems[this.myBuy] = this;
		}
	}

	public void UpdateTexts()
	{
		// Forces each Localize component under the button to refresh its text.
		Localize[] localizers = base.GetComponentsInChildren<Localize>();
		int index = localizers.Length;
		while (index-- > 0)
		{
			localizers[index].OnLocalize(true);
		}
	}

	private void CleanSelect(bool instant)
	{
		this.OnSelect(instant);
	}

	public string myBuyForRealz;

	public string myBuyForRealzFlash;

	public string myBuy;

	public string[] myBuys;

	public string myBuyFlash;

	public GameObject myFlash;

	public bool isInFlash;

	public ProxyForMoneyShop myProxy;

	public int shopSlot;

	public bool disappeared;

	public static Dictionary<string, BuyWithMoneyButton> buyWithMoneyItems = new Dictionary<string, BuyWithMoneyButton>();
}
