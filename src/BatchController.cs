/*
 * Counts penguins out of a delivery batch and times the wait for the next one. A new batch starts
 * full. TakePenguinFromBatch removes one penguin per call, and only while the scooter has arrived.
 * Emptying the batch starts the batchSpawnTime countdown and sends the scooter off. Update lowers
 * the countdown only while the batch is empty and reports the time left each frame; at zero,
 * ArriveNextBatch makes the next numbered batch and calls the scooter back. Gems or ads can
 * shorten the wait, and both paths end in ArriveNextBatch once the time is used up.
 */
using System;
using UnityEngine;

/// <summary>
/// The delivery batches: the scooter brings a batch of penguins; once the player has taken them
/// all it leaves, and the next batch arrives when CurrentSpawnTime has counted down.
/// </summary>
public class BatchController : MonoBehaviour
{
    public static BatchController instance;

    [Serializable]
    public class Batch
    {
        // Number of the batch, from 1
        public int currentBatch;
        public int remainingPenguins;
        public int currentAdsToAccelerate;

        public bool IsEmpty()
        {
            return remainingPenguins <= 0;
        }
    }

    public int penguinsPerBatch = 7;
    public int batchPenguinOrder = 0;
    public float batchSpawnTime = 120f;
    public int adsToAccelerate = 3;
    public int secondsAcceleratedByAd = 60;
    public int secondsPerGem = 60;
    public bool ActivedNotifications = true;

    public Batch CurrentBatch;
    public float CurrentSpawnTime;

    public event Action<float> BatchTimerUpdate;
    public event Action BatchArrived;
    public event Action BatchAccelerated;

    void Awake()
    {
        instance = this;
        CurrentBatch = NewBatch(1);
    }

    void Start()
    {
        MotorScooterController.instance.Arrive();
    }

    void Update()
    {
        // The countdown runs only while the batch is empty; a batch with penguins left just waits
        // for the player.
        if (!CurrentBatch.IsEmpty())
        {
            return;
        }

        CurrentSpawnTime -= Time.deltaTime;
        if (CurrentSpawnTime <= 0)
        {
            BatchTimerUpdate?.Invoke(0);
            ArriveNextBatch();
        }
        else
        {
            BatchTimerUpdate?.Invoke(CurrentSpawnTime);
        }
    }

    /// <summary>
    /// The player takes one penguin from the arrived scooter.
    /// </summary>
    public void TakePenguinFromBatch()
    {
        // Calls made while the batch is empty, or before the scooter has arrived, do nothing.
        if (CurrentBatch.IsEmpty() || !MotorScooterController.instance.IsArrived)
        {
            return;
        }

        CurrentBatch.remainingPenguins--;
        PingusManager.Instance.SpawnPenguin(batchPenguinOrder, SpawnType.Batch);

        if (CurrentBatch.IsEmpty())
        {
            // Taking the last penguin starts the wait, 120 seconds by default, and sends the
            // scooter away.
            CurrentSpawnTime = batchSpawnTime;
            MotorScooterController.instance.Exit();
        }
    }

    public int GetAccelerationCost()
    {
        // Rounds up to whole gems: 130 seconds left at 60 seconds per gem costs 3 gems, and 120
        // seconds left costs 2.
        return Mathf.CeilToInt(CurrentSpawnTime / secondsPerGem);
    }

    public bool CanAccelerateBatchWithAds()
    {
        return CurrentBatch.IsEmpty() && CurrentSpawnTime > 0;
    }

    public bool HasRemainingAdsToAccelerate()
    {
        return CurrentBatch.currentAdsToAccelerate > 0;
    }

    public void AccelerateWithDiamonds()
    {
        CurrencyManager.Instance.AddGems(-GetAccelerationCost());
        UnityAnalyticsManager.Instance.AccelerateBatchEvent(GlobalData.CURRENCY_TYPE.Diamonds, (int)CurrentSpawnTime);
        BatchAccelerated?.Invoke();
        ArriveNextBatch();
    }

    public void AccelerateWithAd()
    {
        CurrentBatch.currentAdsToAccelerate--;
        // Logs the seconds actually removed, capped at what is left: with 45 seconds left it logs
        // 45, not 60.
        UnityAnalyticsManager.Instance.AccelerateBatchEvent(GlobalData.CURRENCY_TYPE.SeeAd, (int)Math.Min(secondsAcceleratedByAd, CurrentSpawnTime));
        BatchAccelerated?.Invoke();

        CurrentSpawnTime -= secondsAcceleratedByAd;
        if (CurrentSpawnTime <= 0)
        {
            BatchTimerUpdate?.Invoke(0);
            ArriveNextBatch();
        }
    }

    private void ArriveNextBatch()
    {
        // Clearing the timer first leaves no leftover seconds, including when an ad pushed it
        // below zero.
        CurrentSpawnTime = 0;
        CurrentBatch = NewBatch(CurrentBatch.currentBatch + 1);

        MotorScooterController.instance.Arrive();
        BatchArrived?.Invoke();
    }

    /// <summary>
    /// A full batch with the whole ads allowance.
    /// </summary>
    private Batch NewBatch(int number)
    {
        return new Batch { currentBatch = number, remainingPenguins = penguinsPerBatch, currentAdsToAccelerate = adsToAccelerate };
    }
}
