/*
 * Runs the fisherman's countdown. StartFishing sets remainingTime to fishingTime, records the use
 * with SaveManager and raises its event. Update then lowers the time each frame until it reaches
 * zero, clamps it there and raises FishermanTimerEnd once.
 */
using System;
using UnityEngine;

/// <summary>
/// The fisherman on the dock: fishing takes fishingTime seconds, then he has caught something.
/// </summary>
public class FishermanController : MonoBehaviour
{
    public static FishermanController instance;

    [Serializable]
    public class FishermanReward
    {
        public float remainingTime;
    }

    public float fishingTime = 600f;
    public FishermanReward FishermanInfoReward = new FishermanReward();

    public event Action OnFishermanStartFishing;
    public event Action FishermanTimerEnd;

    public float RemainingTime { get { return FishermanInfoReward.remainingTime; } }

    void Awake()
    {
        instance = this;
    }

    public void StartFishing()
    {
        // Ignored while a countdown is still running.
        if (RemainingTime > 0)
        {
            return;
        }

        FishermanInfoReward.remainingTime = fishingTime;
        SaveManager.Instance.SaveHasUsedFisherman(true);
        OnFishermanStartFishing?.Invoke();
    }

    void Update()
    {
        if (RemainingTime <= 0)
        {
            return;
        }

        FishermanInfoReward.remainingTime -= Time.deltaTime;
        if (RemainingTime <= 0)
        {
            // Clamping to zero stops the countdown in Update and lets StartFishing run again.
            FishermanInfoReward.remainingTime = 0;
            FishermanTimerEnd?.Invoke();
        }
    }
}
