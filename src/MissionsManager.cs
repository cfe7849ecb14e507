/*
 * Runs a cycle of missions, one at a time, each for missionDuration seconds. Update counts the
 * time down, raising MissionTimerUpdate whenever the whole-second value changes, and at zero moves
 * to the next mission in the list, wrapping around and clearing that mission's progress and
 * claims. Start subscribes to other controllers' events so that each game event adds one to the
 * current mission's unfinished sub-missions of the matching type. A reward can be claimed once per
 * finished sub-mission and once for the whole mission; each claim opens the discovery screen, and
 * MissionUpdated tells listeners to redraw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One mission at a time for a set duration; its sub-missions progress from the game's events and
/// their rewards are paid through the discovery screen.
/// </summary>
public class MissionsManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the last MissionsManager to wake replaces any earlier one.
    /// </summary>
    public static MissionsManager instance;

    [Serializable]
    public class SubMission
    {
        public GlobalData.MissionsType missionType;
        public int goalAmount;
        public GlobalData.RewardsType rewardType;
        public int rewardAmount;

        /// <summary>
        /// These two fields are internal, so Unity does not serialize them; they start at 0 and
        /// false and are changed only by this manager.
        /// </summary>
        internal int currentAmount;
        internal bool hasClaimedReward;

        public int CurrentAmount() { return currentAmount; }
        /// <summary>
        /// A goal of zero or less counts as done from the start, and AddProgress stops counting
        /// once the goal is reached.
        /// </summary>
        public bool IsSubMissionDone() { return currentAmount >= goalAmount; }
        public bool HasClaimedReward() { return hasClaimedReward; }
    }

    [Serializable]
    public class Mission
    {
        public GlobalData.RewardsType rewardType;
        public int rewardAmount;
        public List<SubMission> subMissions = new List<SubMission>();
        public bool hasClaimedReward;

        public int GetCompletedMissionsAmount()
        {
            return subMissions.Count(subMission => subMission.IsSubMissionDone());
        }

        public bool HasFinishedAllSubMissions()
        {
            // All gives true on an empty list, so a mission with no sub-missions is finished at
            // once and its main reward can be claimed straight away.
            return subMissions.All(subMission => subMission.IsSubMissionDone());
        }
    }

    public List<Mission> missions = new List<Mission>();
    public float missionDuration = 86400f;

    private int currentMissionIndex;
    // A double: a float near a day's seconds would round each frame's time away
    private double remainingTime;

    public event Action<int> MissionTimerUpdate;
    public event Action MissionUpdated;

    /// <summary>
    /// Needs a non-empty missions list; the index is kept in range by the modulo in
    /// StartNextMission.
    /// </summary>
    public Mission CurrentMission { get { return missions[currentMissionIndex]; } }

    public float GetMissionRemainingTime { get { return (float)remainingTime; } }

    void Awake()
    {
        instance = this;
        // The first mission is index 0 and gets a full duration from the moment the manager wakes.
        remainingTime = missionDuration;
    }

    void Start()
    {
        // Each event counts as one unit of progress; the pending counts passed by the puzzle and
        // collectible events are ignored.
        BatchController.instance.BatchArrived += () => AddProgress(GlobalData.MissionsType.CollectBatch);
        BatchController.instance.BatchAccelerated += () => AddProgress(GlobalData.MissionsType.AccelerateBatch);
        PingusManager.Instance.OnPenguinSpawn += OnPenguinSpawn;
        PuzzleController.instance.PuzzlePiecePending += pending => AddProgress(GlobalData.MissionsType.CollectPuzzlePiece);
        CollectiblesController.Instance.CollectiblePending += pending => AddProgress(GlobalData.MissionsType.CollectToy);
        FishermanController.instance.FishermanTimerEnd += () => AddProgress(GlobalData.MissionsType.CollectFishermanGift);
    }

    void Update()
    {
        // For example, 100.2 seconds minus a 0.3-second frame gives 99.9; 99 differs from 100, so
        // listeners get 99. A step from 100.5 to 100.2 raises nothing.
        int shownSeconds = (int)remainingTime;
        remainingTime -= Time.deltaTime;

        // Time left over past zero is dropped, and at most one mission advances per frame.
        if (remainingTime <= 0)
        {
            StartNextMission();
        }
        else if ((int)remainingTime != shownSeconds)
        {
            MissionTimerUpdate?.Invoke((int)remainingTime);
        }
    }

    private void StartNextMission()
    {
        currentMissionIndex = (currentMissionIndex + 1) % missions.Count;
        remainingTime = missionDuration;

        // Only the new current mission is reset, which also clears whatever it kept from its
        // previous turn in the cycle.
        CurrentMission.hasClaimedReward = false;
        foreach (var subMission in CurrentMission.subMissions)
        {
            subMission.currentAmount = 0;
            subMission.hasClaimedReward = false;
        }

        // Sent here because the else branch in Update is skipped in the frame a mission changes.
        MissionTimerUpdate?.Invoke((int)remainingTime);
        MissionUpdated?.Invoke();
    }

    private void OnPenguinSpawn(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        // Store spawns advance no sub-mission.
        if (spawnType == SpawnType.Batch)
        {
            AddProgress(GlobalData.MissionsType.CollectPenguins);
        }
        else if (spawnType == SpawnType.Merge)
        {
            AddProgress(GlobalData.MissionsType.MergePenguins);
        }
    }

    private void AddProgress(GlobalData.MissionsType missionType)
    {
        // Every unfinished sub-mission of this type advances together. With goals 3 and 5 at
        // counts 3 and 2, only the second one moves, to 3.
        var progressing = CurrentMission.subMissions.Where(subMission => subMission.missionType == missionType && !subMission.IsSubMissionDone()).ToList();
        // Nothing changed, so no update is raised.
        if (progressing.Count == 0)
        {
            return;
        }

        progressing.ForEach(subMission => subMission.currentAmount++);
        MissionUpdated?.Invoke();
    }

    public bool CanClaimSubMissionReward(int index)
    {
        // Only the upper bound is checked, so the index must be zero or more.
        return index < CurrentMission.subMissions.Count && CurrentMission.subMissions[index].IsSubMissionDone() && !CurrentMission.subMissions[index].hasClaimedReward;
    }

    public bool HasAnUnclaimedMission()
    {
        // Feeds each sub-mission index to CanClaimSubMissionReward, then checks whether the main
        // reward is still unclaimed.
        return Enumerable.Range(0, CurrentMission.subMissions.Count).Any(CanClaimSubMissionReward) ||
            (CurrentMission.HasFinishedAllSubMissions() && !CurrentMission.hasClaimedReward);
    }

    public void ClaimSubMissionReward(int index)
    {
        if (!CanClaimSubMissionReward(index))
        {
            return;
        }

        var subMission = CurrentMission.subMissions[index];
        subMission.hasClaimedReward = true;
        DiscoveryController.instance.ShowDiscoveryScreen(subMission.rewardType, subMission.rewardAmount, false);
        MissionUpdated?.Invoke();
    }

    public void ClaimMainMissionReward()
    {
        // The main reward needs every sub-mission done and can be paid only once per turn of the
        // mission.
        if (!CurrentMission.HasFinishedAllSubMissions() || CurrentMission.hasClaimedReward)
        {
            return;
        }

        CurrentMission.hasClaimedReward = true;
        DiscoveryController.instance.ShowDiscoveryScreen(CurrentMission.rewardType, CurrentMission.rewardAmount, false);
        MissionUpdated?.Invoke();
    }
}
