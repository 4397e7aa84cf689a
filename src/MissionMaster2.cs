using System;
using System.Collections.Generic;
#if UNITY_EDITOR
using UnityEditor;
#endif
using UnityEngine;

public class MissionMaster2 {

	private static Caller _caller;
	public static Caller caller {
		get {
			if (_caller == null) {
				_caller = new Caller();
			}
			return _caller;
		}
	}

	public static bool loading;
	public static Action<Mission2Data> UpdateAchievementCallback;

	public static List<Mission2> allMissions = new List<Mission2>();
	private static Dictionary<string, Mission2> allMissionsDictionary = new Dictionary<string, Mission2>();

	public static List<Mission2Data> activeMissions;
	public static List<Mission2Data> availableMissions;

	public static void AddMission (Mission2 toAdd) {
		allMissions.Add(toAdd);
		allMissionsDictionary[toAdd.id] = toAdd;
	}

	public static bool started;
	private static List<string> unlocks;
	private static List<string> finishedMissions;

	private static void FeedSavedAvailableMissions(List<Mission2Data> activeMissions, List<string> finishedIds = null, List<string> unlocks = null, bool missionsUnlocked = true) {
		if (!started) {
			return;
		}
	}

	private static bool IsInFinishList(string missId) {
		if (finishedMissions == null) {
			return false;
		}
		int a = finishedMissions.Count;
		while (a-- > 0) {
			if (finishedMissions[a] == missId) {
				return true;
			}
		}
		return false;
	}

	private static bool MissionUnlocked (string[] locks) {
		if (unlocks == null) {
			return false;
		}
		int a = locks.Length;
		while (a-- > 0) {
			if (!unlocks.Contains(locks[a])) {
				return false;
			}
		}
		return true;
	}

	private static List<Mission2> GetAvailableMissions() {
		return new List<Mission2>(caller.Echo<Mission2>("GetAvailableMissions"));
	}

	public static void StartWithLoadedLists(List<Mission2Data> activeMissions, List<string> finishedIds = null, List<string> unlocks = null, bool missionsUnlocked = false) {
		if (allMissions.Count <= 0) {
			// There is nothing to load
			return;
		}
		MissionMaster2.activeMissions = activeMissions;
		finishedMissions = finishedIds;
		MissionMaster2.unlocks = unlocks;
		loading = true;
		
		int a = allMissions.Count;
		while (a-- > 0) {
			Mission2 mission = allMissions[a];
			if (!started) {
				mission.Initialize();
			} else {
				mission.CompleteReset();
			}

			if (unlocks != null) {
				CheckLocks(mission);
			}

			if (IsInFinishList(mission.id)) {
				mission.state = Mission2State.finished;
			}
		}

		started = true;

		a = activeMissions.Count;
		while (a-- > 0) {
			Mission2Data data = activeMissions[a];
			Mission2 mission;
			if (allMissionsDictionary.TryGetValue(data.id, out mission)) {
				if (mission.state == Mission2State.finished) {
					data.state = Mission2State.finished;
				}
				mission.SetData(data);
				if (data.state != Mission2State.selected &&
					data.state != Mission2State.accomplished &&
					data.state != Mission2State.achievement) {
					data.slotIndex = -2;
				}
			}
		}
		loading = false;
		FillActiveMissions();
		MissionPicker2.Reload();
	}

	private static void FillActiveMissions() {
		activeMissions.Clear();
		int a = allMissions.Count;
		while (a-- > 0) {
			Mission2 mission = allMissions[a];
			if (mission.data.slotIndex >= 0 || mission.data.slotIndex == -10) {
				ActivateMission(mission);
			}
		}
	}

	public static Mission2 Get(string id) {
		Mission2 mission = null;
		allMissionsDictionary.TryGetValue(id, out mission);
		return mission;
	}

	public static void Increment(string trigger, float amount = 1) {
		if (amount == 1) {
			Call(trigger);
			return;
		}
		caller.Call<float>(trigger + "ISUFFIX", amount);
	}

	public static void Set(string trigger, float amount = 1) {
		caller.Call<float>(trigger + "SSUFFIX", amount);
	}

	public static void Check(string trigger) {
		caller.Call(trigger + "CSUFFIX");
	}

	public static void Call(string trigger) {
		caller.Call(trigger);
	}

	public static void ActivateMission (Mission2 miss) {
		activeMissions.Add(miss.data);
	}

	public static void DeactivateMission (Mission2 miss) {
		activeMissions.Remove(miss.data);
	}

	public static Mission2 PickMission (bool forceNoIgnore = false) {
		// Get the groups of the missions we pchecked as unavailable
		List<string> activeGroups = new List<string>();
		Dictionary<string, int> activeLevels = new Dictionary<string, int>();

		int a = activeMissions.Count;
		while (a-- > 0) {
			Mission2 miss = Get(activeMissions[a].id);
			if (miss != null) {
				string group = miss.group;
				if (!string.IsNullOrEmpty(group)) {
					activeGroups.Add(group);
				}
			} else {
				activeMissions.RemoveAt(a);
			}
		}

		Mission2 picked = null;

		List<Mission2> all = GetAvailableMissions();

		float closestDiff = 1000000;
		a = all.Count;
		while (a-- > 0) {
			Mission2 miss = all[a];
			if (miss.state != Mission2State.available) {
				continue;
			}

			// If its from a group that is alreayd selected
			if (!string.IsNullOrEmpty(miss.group) && activeGroups.Contains(miss.group)) {
				continue;
			}

			// If has lower level, skip to the bigger (only the level on the way to the goal
			// should be available, but then the tutorial would block)
			if (activeLevels.ContainsKey(miss.group) && activeLevels[miss.group] < miss.level) {
				continue;
			}
			activeLevels[miss.group] = miss.level;

			float diff = miss.level;
			// If level is lower than goal, make it close, else, make it ignore
			if (diff < closestDiff) {
				diff += UnityEngine.Random.Range(-0.1f, 0.1f);
				if (forceNoIgnore) {
					diff = UnityEngine.Random.Range(-0.1f, 0.1f);
				}
			} else if (diff > closestDiff) {
				diff -= UnityEngine.Random.Range(-0.1f, 0.1f);
				if (forceNoIgnore) {
					diff = UnityEngine.Random.Range(-0.1f, 0.1f);
				}
			}

			if (diff < closestDiff) {
				closestDiff = diff;
				picked = miss;
			}
		}

		if (picked != null) {
			picked.state = Mission2State.selected;
			activeMissions.Add(picked.data);
		}

		if (picked == null && SaveObject.Get<MissionSave>().finishedIds.Count > 70 && !forceNoIgnore) {
			Unlock("newGamePlus");
			Mission2 retry = PickMission(true);
			if (retry == null) {
				Unlock(null);
				retry = PickMission(true);
			}
			return retry;
		}
		return picked;
	}

	public static void BeginGameplaySession() {
		if (!started) {
			return;
		}
		int a = activeMissions.Count;
		while (a-- > 0) {
			Get(activeMissions[a].id).CallBeginGameplay();
		}
	}

	public static void EndGameplaySession() {
		int a = activeMissions.Count;
		while (a-- > 0) {
			Get(activeMissions[a].id).CallEndGameplay();
		}
	}

	public static void PauseGameplaySession() {
		int a = activeMissions.Count;
		while (a-- > 0) {
			Get(activeMissions[a].id).CallPause();
		}
	}

	public static void ResumeGameplaySession() {
		int a = activeMissions.Count;
		while (a-- > 0) {
			Get(activeMissions[a].id).CallResume();
		}
	}

	#if UNITY_EDITOR
	[MenuItem("RALNENEX/Debug Missions/Cancel Player Pref")]
	private static void CancelPlayerPref () {
		MissionPicker2.Reset();
		PlayerPrefs.SetString("availableMissions", "");
		foreach (Mission2 miss in MissionMaster2.allMissions) {
			miss.Reset();
		}
		SaveController.ResetSaveOnStart();
	}
	#endif

	public static void SubmitAllAchievements() {
		if (!started) {
			return;
		}
		caller.Call("submitAll");
	}

	public static void FinishMission (Mission2 mission) {
		if (unlocks == null || finishedMissions == null) {
			#if UNITY_EDITOR
			EditorUtility.DisplayDialog("Warning!", "must provide a list of finishedMissions through StartWithLoadedLists, assure the list is saved somewhere outside if you want the unlocks to be persistent", "Ok", "Get out of here");
			#endif
			Debug.LogError("must provide a list of finishedMissions through StartWithLoadedLists, assure the list is saved somewhere outside if you want the unlocks to be persistent");
			return;
		}
		finishedMissions.Add(mission.id);
		DeactivateMission(mission);
	}

	public static void Unlock (string toUnlock) {
		if (unlocks == null) {
			#if UNITY_EDITOR
			EditorUtility.DisplayDialog("Warning!", "must provide a list of unlocks through StartWithLoadedLists, assure the list is saved somewhere outside if you want the unlocks to be persistent", "Ok", "Get out of here");
			#endif
			Debug.LogError("must provide a list of unlocks through StartWithLoadedLists, assure the list is saved somewhere outside if you want the unlocks to be persistent");
			return;
		}

		if (toUnlock == null) {
			SaveObject.Get<MissionSave>().unlockAll = true;
		}

		if (!unlocks.Contains(toUnlock)) {
			unlocks.Add(toUnlock);
		}
		int a = allMissions.Count;
		while (a-- > 0) {
			Mission2 miss = allMissions[a];
			CheckLocks(miss);
		}
	}

	public static void CheckLocks(Mission2 miss) {
		bool unlocked = miss.lockIds == null || miss.lockIds.Length == 0 || MissionUnlocked(miss.lockIds) || SaveObject.Get<MissionSave>().unlockAll;
		if (miss.state == Mission2State.locked && unlocked) {
			miss.state = Mission2State.available;
		} else if (miss.state != Mission2State.locked && !unlocked && miss.state != Mission2State.accomplished && miss.state != Mission2State.selected) {
			miss.state = Mission2State.locked;
		}
	}

	internal static void Lock (string toLock) {
		if (unlocks == null) {
			Debug.LogError("must provide a list of unlocks through StartWithLoadedLists, assure the list is saved somewhere outside if you want the unlocks to be persistent");
			return;
		}

		if (unlocks.Contains(toLock)) {
			unlocks.Remove(toLock);
		}
		int a = allMissions.Count;
		while (a-- > 0) {
			Mission2 miss = allMissions[a];
			CheckLocks(miss);
		}
	}
}
