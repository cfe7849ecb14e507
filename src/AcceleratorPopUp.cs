/*
 * Shows a pop-up that lets the player speed up the current batch either by watching an ad or by
 * paying gems, displaying the gem cost, the countdown and the ads left. Start subscribes to the
 * batch timer event, so the countdown refreshes on every tick and the pop-up closes itself through
 * the menu stack once the timer reaches zero. Show reads the cost, spawn time and ad allowance
 * from BatchController each time the screen opens and picks button sprites to match. Paying with
 * gems opens the in-app store instead when the balance is short.
 */
using Stores;
using System;
using UnityEngine;
using UnityEngine.UI;

public class AcceleratorPopUp : MenuScreen
{
    public Text priceText;
    public Text remainingTimeText;
    public Text remainingAdsCounter;

    public Button adButton;
    public Button gemButton;

    public Sprite normalAdButton;
    public Sprite blockedAdButton;

    public Sprite normalGemButton;
    public Sprite blockedGemButton;

    /// <summary>
    /// Scratch value shared by Show and OnBatchTimeUpdated to split seconds into hours, minutes and
    /// seconds.
    /// </summary>
    private TimeSpan timeSpan;

    #region OverrideMenu

    private void Start()
    {
        BatchController.instance.BatchTimerUpdate += OnBatchTimeUpdated;
    }

    void OnBatchDataLoaded()
    {
    }

    /// <summary>
    /// Called by the batch timer each tick while subscribed; reaching zero means the batch has
    /// arrived, so the pop-up closes itself if it is on the menu stack.
    /// </summary>
    void OnBatchTimeUpdated(float batchTimer)
    {
        if(batchTimer <= 0)
        {
            if (MenuController.instance.IsScreenShowingById(ScreenId)) CloseAcceleratorPopUp();
            return;
        }

        timeSpan = TimeSpan.FromSeconds(batchTimer);

        // At 3600 seconds or more the hour field is shown, below that only minutes and seconds:
        // 3725 s gives 01:02:05, 125 s gives 02:05. TimeSpan.Hours wraps at 24, so a day or more
        // shows only the remaining hours.
        if (batchTimer >= 3600f)
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }
        
    }

    public override void Show(float animationTime, MenuScreen.TransitionAnimation animationType = TransitionAnimation.ScaleChange)
    {
        base.Show(animationTime, animationType);

        priceText.text = BatchController.instance.GetAccelerationCost().ToString();

        timeSpan = TimeSpan.FromSeconds(BatchController.instance.CurrentSpawnTime);

        if (BatchController.instance.CurrentSpawnTime >= 3600f)
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
        }
        else
        {
            remainingTimeText.text = string.Format("{0:D2}:{1:D2}", timeSpan.Minutes, timeSpan.Seconds);
        }

        var batchAdsInRewardedLimit = BatchController.instance.CurrentBatch.currentAdsToAccelerate;

        // Negative ad counts are clamped to zero, so the counter never shows a minus sign and the
        // ad button ends up blocked.
        if (batchAdsInRewardedLimit < 0) batchAdsInRewardedLimit = 0;

        remainingAdsCounter.text = batchAdsInRewardedLimit.ToString();

        if(BatchController.instance.CanAccelerateBatchWithAds() && batchAdsInRewardedLimit > 0)
        {
            adButton.image.sprite = normalAdButton;
            // The Button component itself is enabled or disabled, so a blocked ad button ignores
            // clicks; the gem button stays clickable and only changes sprite.
            adButton.enabled = true;
        }
        else
        {
            adButton.image.sprite = blockedAdButton;
            adButton.enabled = false;
        }

        if(CurrencyManager.Instance.HasEnoughGems(BatchController.instance.GetAccelerationCost()))
        {
            gemButton.image.sprite = normalGemButton;
        }
        else
        {
            gemButton.image.sprite = blockedGemButton;
        }

        // Checked after the UI is filled, so if the batch has already arrived the pop-up is popped
        // right away.
        if (BatchController.instance.CurrentSpawnTime <= 0)
        {
            CloseAcceleratorPopUp();
        }
    }

    #endregion

    public void CloseAcceleratorPopUp()
    {
        MenuController.instance.GoBack(0.3f);
    }

    public void AccelerateBatchWithGems()
    {
        // When this saved flag returns true, the gem button does nothing.
        if(!SaveManager.Instance.LoadHasAccelerateMotorScooter())
        {
            if (CurrencyManager.Instance.HasEnoughGems(BatchController.instance.GetAccelerationCost()))
            {
                BatchController.instance.AccelerateWithDiamonds();
                MenuController.instance.GoBack(0.3f);
            }
            else
            {
                MenuController.instance.ShowScreen(MenuScreenId.InAppStoreUI, 0.3f);
            }
        }
    }

    public void TryToAccelerateWithAd()
    {
        AdsController.Instance.AccelerateBatchAd();
    }

    public override MenuScreenId ScreenId { get { return MenuScreenId.AcceleratorUI; } }
}
