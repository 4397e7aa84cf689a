/*
 * Rows of a leaderboard page, each showing the entry at the shared firstShown plus its own
 * diffIndex. The static methods set a window of ten and broadcast "updateLeaderboard", and then
 * each row shows its entry or hides itself.
 */
using UnityEngine;


public class LeaderboardEntry : FacebookEntryLink {
	public static int firstShown;
	public int diffIndex;
	void Awake(){
		Master.caller.Listen("updateLeaderboard",OnUpdate);
	}
	void OnUpdate(){
		if(GS.FBManager.instance.facebookEntries==null){
			gameObject.SetActive(false);
			entry=null;
		}else if(firstShown+diffIndex<GS.FBManager.instance.facebookEntries.Count){
			gameObject.SetActive(true);
			UpdateMe(GS.FBManager.instance.facebookEntries[firstShown+diffIndex]);
		}else{
			gameObject.SetActive(false);
			entry=null;
		}
	}
	public static void FirstShow(){
		if(GS.FBManager.instance.myEntry!=null){
			// Starting at rank minus 6 puts the player's row a few rows down, e.g. rank 20 starts
			// at 14.
			ShowWithFirstIndex(GS.FBManager.instance.myEntry.rank-6);
		}else{
			ShowWithFirstIndex(0);
		}
	}
	public static void ShowWithFirstIndex(int index){
		firstShown=index;
		// Keeps ten rows filled: with 25 entries, a start of 20 becomes 15. The lower clamp runs
		// after it, so with fewer than ten entries the start is 0.
		if(GS.FBManager.instance.facebookEntries!=null && firstShown>GS.FBManager.instance.facebookEntries.Count-10){
			firstShown=GS.FBManager.instance.facebookEntries.Count-10;
		}
		if(firstShown<0){
			firstShown=0;
		}
		Master.caller.Call("updateLeaderboard");
	}
	ShowFacebook[] allShows;
	public void UpdateMe(FacebookEntry entry){
		// Inactive rows do nothing; OnUpdate activates a row before calling this.
		if(!gameObject.activeInHierarchy){
			return;
		}
		this.entry=entry;
		if(allShows==null){
			allShows=GetComponentsInChildren<ShowFacebook>();
		}
		int i=allShows.Length;
		while(i-->0){
			allShows[i].OnUpdate();
		}
	}
	public static bool CanScrollDown(){
		if(GS.FBManager.instance.facebookEntries==null)return false;
		// The assignment also sets the button's availability as it returns the result.
		return UI.GetButton("btDownLeaderboard").available = firstShown+10<GS.FBManager.instance.facebookEntries.Count;
	}
	public static bool CanScrollUp(){
		return UI.GetButton("btUpLeaderboard").available = firstShown>0;
	}
	
}
