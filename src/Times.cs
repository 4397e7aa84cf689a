/*
 * Timer and sale values kept as plain public fields with no logic; flashSold starts as an empty
 * list.
 */
using System.Collections.Generic;

public class Times {
	public float adMultRechargeTimeLeft;
	public float adTime;
	public float cwTime;
	public List<string> flashSold = new List<string>();
	public double lastSaleFinishUpdate;
	public float nextSale;
	public double now;
	public float saleFinish;
}
