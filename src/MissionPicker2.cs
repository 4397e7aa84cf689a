/*
 * Keeps the missions shown in a fixed row of three slots and the slot objects that the strip views
 * bind to. FillMissionLineup creates the slots once, then, from the highest slot down, reuses a
 * mission already tied to that slot or asks MissionMaster2.PickMission for a new one, within the
 * quota held in MissionSave. MissionMaster2.StartWithLoadedLists calls Reload, which rebuilds the
 * array and refills it. Collecting a mission empties its array entry, so the next fill picks a
 * fresh mission for that slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MissionPicker2 {
	/// <summary>
	/// NumberofMissions
	/// </summary>
	public const int numberOfMissions = 3;
	public static bool showMissions = true;

	/// <summary>
	/// Indexed by slot number, with null meaning an empty slot; MissionMaster2.activeMissions is a
	/// separate list of mission data.
	/// </summary>
	private static Mission2[] activeMissions = new Mission2[numberOfMissions];
	private static MissionSlot2[] slots = new MissionSlot2[numberOfMissions];

	public static void FillMissionLineup () {
		startSlots();
		int a = activeMissions.Length;
		while (a-- > 0) {
			Mission2 miss = GetMissionThatBelongsToSlot(a);
			if (miss == null) {
				AssignMissionToSlot(a);
			} else {
				activeMissions[a] = miss;
				miss.PairWithSlot(slots[a]);
			}
		}
	}

	private static bool slotsStarted = false;

	/// <summary>
	/// Reset clears slotsStarted, so the next call replaces every MissionSlot2; views must fetch
	/// slots again through GetSlot rather than keep old references.
	/// </summary>
	private static void startSlots() {
		if (slotsStarted) {
			return;
		}
		slotsStarted = true;
		int a = slots.Length;
		while (a-- > 0) {
			slots[a] = new MissionSlot2();
		}
	}

	private static void AssignMissionToSlot (int i) {
		// Once the quota is reached the slot stays empty even if missions are still available.
		if (SaveObject.Get<MissionSave>().numMissionsPicked >= SaveObject.Get<MissionSave>().numMissionsAllowed) {
			slots[i].mission = null;
			return;
		}

		Mission2 picked = MissionMaster2.PickMission();

		if (picked != null) {
			SaveObject.Get<MissionSave>().numMissionsPicked ++;
			// The check is for equality, so newGamePlus is relocked only when the count reaches
			// exactly 15.
			if (SaveObject.Get<MissionSave>().numMissionsPicked == 15) {
				MissionMaster2.Lock("newGamePlus");
			}

			activeMissions[i] = picked;
			// The slot index is stored on the data so that after a save and reload
			// GetMissionThatBelongsToSlot can place the mission back in this slot.
			picked.data.slotIndex = i;
			picked.PairWithSlot(slots[i]);
		} else {
			slots[i].mission = null;
		}
	}

	public static bool hasMission {
		get {
			int a = activeMissions.Length;
			while (a-- > 0) {
				if (activeMissions[a] != null) {
					return true;
				}
			}
			return false;
		}
	}

	public static bool hasMissionAccomplished {
		get {
			int a = activeMissions.Length;
			while (a-- > 0) {
				if (activeMissions[a] != null) {
					if (activeMissions[a].data.state == Mission2State.accomplished || activeMissions[a].data.state == Mission2State.finished) {
						return true;
					}
				}
			}
			return false;
		}
	}

	/// <summary>
	/// The saved list is searched only when the array entry is empty. It is walked backward, so
	/// RemoveAt(a) never shifts entries still to be visited. For two claims on one slot, [A, B], B
	/// is found first; if B's id contains "initial", B is locked and dropped and A kept, otherwise
	/// A is dropped and its lock state rechecked.
	/// </summary>
	private static Mission2 GetMissionThatBelongsToSlot (int slot) {
		Mission2 missionOfSlot = activeMissions[slot];
		Mission2 missionFromSlotIndex = null;
		if (missionOfSlot == null) {
			// It may have missions that belong to slots
			int a = MissionMaster2.activeMissions.Count;
			while (a-- > 0) {
				if (MissionMaster2.activeMissions.Count > 0 && MissionMaster2.activeMissions[a].slotIndex == slot) {
					if (missionFromSlotIndex != null) {
						// There is more than one belonging to the slot!
						// If one is the initial tut, remove it, else, remove the first created
						if (missionFromSlotIndex.id.Contains("initial")) {
							missionFromSlotIndex.data.slotIndex = -100;
							missionFromSlotIndex.state = Mission2State.locked;
							MissionMaster2.activeMissions.Remove(missionFromSlotIndex.data);

							missionFromSlotIndex = MissionMaster2.Get(MissionMaster2.activeMissions[a].id);
						} else {
							MissionMaster2.activeMissions[a].slotIndex = -100;
							MissionMaster2.CheckLocks(MissionMaster2.Get(MissionMaster2.activeMissions[a].id));
							MissionMaster2.activeMissions.RemoveAt(a);
						}
					} else {
						missionFromSlotIndex = MissionMaster2.Get(MissionMaster2.activeMissions[a].id);
					}
				}
			}
		}

		if (missionFromSlotIndex != null) {
			return missionFromSlotIndex;
		}
		return missionOfSlot;
	}

	public static void CollectAchievedMissions () {
		int a = activeMissions.Length;
		while (a-- > 0) {
			Mission2 miss = activeMissions[a];
			if (miss != null && (miss.state == Mission2State.accomplished || miss.state == Mission2State.finished)) {
				CollectMission(miss);
			}
		}
	}

	/// <summary>
	/// GetMissionThatBelongsToSlot is used so that missions tied to a slot only through saved data
	/// are removed from the master list as well.
	/// </summary>
	public static void ResetAndRemoveSelectedMissions () {
		int a = activeMissions.Length;
		while (a-- > 0) {
			Mission2 miss = GetMissionThatBelongsToSlot(a);
			if (miss != null) {
				MissionMaster2.activeMissions.Remove(miss.data);
			}
		}
		Reset();
	}

	public static void Reset () {
		activeMissions = new Mission2[numberOfMissions];
		slotsStarted = false;
		startSlots();
	}

	public static MissionSlot2 GetSlot (int slot) {
		startSlots();
		return slots[slot];
	}

	public static void CollectMission (Mission2 miss) {
		// Missions that have no slot, such as a slotIndex of -2 or -10, leave the array unchanged
		// but are still collected.
		if (miss.data.slotIndex >= 0 && miss.data.slotIndex < activeMissions.Length) {
			activeMissions[miss.data.slotIndex] = null;
		}
		miss.GetCollected();
	}

	public static void Reload() {
		Reset();
		FillMissionLineup();
	}
}
