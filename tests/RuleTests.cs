/*
 * Exercises game rules from the GameTest base. Each fact drives the game either through Run
 * scripts, where "tap Type Method args" calls a method and "wait n" lets n seconds pass, or
 * through direct calls and Engine.Frame time steps. It then asserts on singleton state, on UI text
 * and sprites, and on which screen shows. Singletons such as Batch, BatchController and
 * CurrencyManager are set directly to reach a branch, so the steps within a fact run in order on
 * shared state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules, branches and error paths that the jobs rest on, grouped by part.</summary>
public class RuleTests : GameTest
{
    [Fact]
    public void AcceleratorFormatsHoursAndBlocksButtons()
    {
        EmptyBatch();
        // 3725 seconds is 1 h 2 min 5 s. The expected text is one second lower, the clock after
        // the tap's run.
        BatchController.instance.CurrentSpawnTime = 3725;
        // The 70 gems cover the expected price of 63, which is why the gem button keeps its normal
        // sprite.
        CurrencyManager.Instance.AddGems(70);
        Run("tap MenuController ShowScreen AcceleratorUI 0.3");
        Assert.Equal("01:02:04", TextOf("AcceleratorPopUp/remainingTimeText"));
        Assert.Equal("63", TextOf("priceText"));
        Assert.Equal("normalGemButton", SpriteOf("gemButton"));

        // With no ad accelerations left, reopening the pop-up must show the ad button blocked and
        // also disable it, not just change its sprite.
        Batch.currentAdsToAccelerate = 0;
        Run("tap MenuController ShowScreen AcceleratorUI 0.3");
        Assert.Equal("blockedAdButton", SpriteOf("adButton"));
        Assert.False(Get<UnityEngine.UI.Button>("adButton").enabled);

        // A spawn time of 0.05 s runs out within the 0.2 s wait, so the batch arrives and the open
        // accelerator pop-up closes.
        BatchController.instance.CurrentSpawnTime = 0.05f;
        Run("wait 0.2");
        Assert.False(Showing(MenuScreenId.AcceleratorUI));

        // An arrival with the pop-up closed leaves the open screen alone.
        EmptyBatch();
        Run("tap MenuController ShowScreen MenuUI 0.3");
        BatchController.instance.CurrentSpawnTime = 0.05f;
        Run("wait 0.2");
        Assert.True(Showing(MenuScreenId.MenuUI));
    }

    [Fact]
    public void DeleteSaveNeedsFifteenQuickTaps()
    {
        Run("tap MenuController ShowScreen MenuUI 0.3");
        // Fourteen taps, then a 2 s pause before the fifteenth. The pause breaks the streak, so
        // deleting stays off.
        for (int i = 0; i < 14; i++) Run("tap MENUPopup OnClickDeleteSavegame");
        Run("wait 2", "tap MENUPopup OnClickDeleteSavegame", "wait 2");
        Assert.False(GameDataManager.Instance.CanDeleteSaveGame);
    }

    [Fact]
    public void ConversionNeedsEnoughGems()
    {
        // One gem short: the conversion fails and leaves both gems and coins as they were.
        CurrencyManager.Instance.AddGems(CurrencyManager.GemsPerConversion - 1);
        Assert.False(CurrencyManager.Instance.ConvertGemsToCoins());
        Assert.Equal(CurrencyManager.GemsPerConversion - 1, Gems);
        Assert.Equal(0, Coins);
    }

    [Fact]
    public void MissionClaimsNeedDoneUnclaimedGoalsAndExpiryStartsNextFresh()
    {
        var missions = MissionsManager.instance;
        // Claims before any progress must neither open the reward screen nor mark a mission
        // unclaimed.
        Run("tap MissionsManager ClaimSubMissionReward 0", "tap MissionsManager ClaimMainMissionReward");
        Assert.False(Showing(MenuScreenId.DiscoveryRewardUI));
        Assert.False(missions.HasAnUnclaimedMission());

        // Five takes from the batch are expected to leave the first sub-mission at a count of 3.
        for (int i = 0; i < 5; i++) Run("tap BatchController TakePenguinFromBatch");
        Assert.Equal(3, missions.CurrentMission.subMissions[0].CurrentAmount());
        Run("tap MissionsManager ClaimSubMissionReward 0", "tap DiscoveryUI GiveReward", "wait 2");
        // A second claim of the same sub-mission gives nothing more: no reward screen, and coins
        // stay at 100.
        Run("tap MissionsManager ClaimSubMissionReward 0", "wait 0.5");
        Assert.False(Showing(MenuScreenId.DiscoveryRewardUI));
        Assert.Equal(100, Coins);

        // After one full mission duration the next mission begins, with an AccelerateBatch first
        // goal.
        Engine.Frame(missions.missionDuration);
        Assert.Equal(GlobalData.MissionsType.AccelerateBatch, missions.CurrentMission.subMissions[0].missionType);
        // After another duration, the mission that starts has a zero count and an unclaimed
        // reward.
        Engine.Frame(missions.missionDuration);
        Assert.Equal(0, missions.CurrentMission.subMissions[0].CurrentAmount());
        Assert.False(missions.CurrentMission.subMissions[0].HasClaimedReward());
    }

    [Fact]
    public void BatchCountsDownArrivesAndAdsTakeTimeOff()
    {
        EmptyBatch();
        Assert.False(MotorScooterController.instance.IsArrived);
        // One ad lowers the acceleration cost from 2 to 1 but leaves the batch number unchanged.
        Assert.Equal(2, BatchController.instance.GetAccelerationCost());
        Run("tap AcceleratorPopUp TryToAccelerateWithAd");
        Assert.Equal(1, BatchController.instance.GetAccelerationCost());
        Assert.Equal(1, Batch.currentBatch);

        // The 60 s wait completes the countdown. The batch number rises, the scooter arrives and
        // the ad allowance is back at 3, yet ad acceleration is refused with the spawn time at 0.
        Run("wait 60");
        Assert.Equal(2, Batch.currentBatch);
        Assert.True(MotorScooterController.instance.IsArrived);
        Assert.Equal(3, Batch.currentAdsToAccelerate);
        Assert.Equal(0, BatchController.instance.CurrentSpawnTime);
        Assert.False(BatchController.instance.CanAccelerateBatchWithAds());
    }

    [Fact]
    public void UpgradesRespectActivationsAndDurableRunsOut()
    {
        var speed = Get<UpgradeDurable>("SpeedUpgrade");
        // Four ad purchases give 180 s and block coin purchases while the activations are used up.
        for (int i = 0; i < 4; i++) speed.PurchaseUpgrade(GlobalData.CURRENCY_TYPE.SeeAd);
        Assert.Equal(180, speed.remainingTime);
        Assert.False(speed.CanBePurchasedBy(GlobalData.CURRENCY_TYPE.Coins));

        // After 61 one-second frames one activation has run out (2 left), so coins can buy again.
        // 119 more frames make 180 in all, and the upgrade ends with no activations.
        for (int i = 0; i < 61; i++) Engine.Frame(1);
        Assert.Equal(2, speed.activatedTimes);
        Assert.True(speed.CanBePurchasedBy(GlobalData.CURRENCY_TYPE.Coins));
        for (int i = 0; i < 119; i++) Engine.Frame(1);
        Assert.False(speed.isUpgradeActived);
        Assert.Equal(0, speed.activatedTimes);

        var park = Get<UpgradePermanent>("ParkUpgrade");
        // A permanent upgrade cannot be bought with ads. One coin purchase raises its value to 2.
        Assert.False(park.CanBePurchasedBy(GlobalData.CURRENCY_TYPE.SeeAd));
        park.PurchaseUpgrade(GlobalData.CURRENCY_TYPE.Coins);
        Assert.Equal(2, park.upgradeValue);

        // A levelled durable upgrade adds the time of the level it buys.
        speed.data.maxActivatedTimes = 0;
        speed.PurchaseUpgrade(GlobalData.CURRENCY_TYPE.SeeAd);
        Assert.Equal(60, speed.remainingTime);
    }

    [Fact]
    public void TutorialButtonsFollowBatchNumbers()
    {
        Batch.currentBatch = 3;
        Run("tap MenuController ShowScreen MenuUI 0.3");
        // At batch 3 the buy-penguins button stays off while a batch is waiting, and turns on once
        // it is emptied.
        Assert.False(Enabled(TutorialCondition.ActivateBuyPenguinsButton));
        EmptyBatch();
        Assert.True(Enabled(TutorialCondition.ActivateBuyPenguinsButton));
        Assert.True(Enabled(TutorialCondition.OpenPenguinStoreTutorial));

        Batch.currentBatch = 18;
        Run("tap MenuController GoBack 0.3");
        // Batch 18 is too early for missions and the visitors book. Batch 20 plus a pending puzzle
        // piece turns on all five conditions below.
        Assert.False(Enabled(TutorialCondition.ActivateMissions));
        Assert.False(Enabled(TutorialCondition.ActivateVisitorsBookButton));
        Batch.currentBatch = 20;
        PuzzleController.instance.SetRandomPiecePendingByUnlockedCategories();
        Run("tap MenuController ShowScreen MenuUI 0.3");
        Assert.True(new[] { TutorialCondition.ActivateMissions, TutorialCondition.ActivateRoulette, TutorialCondition.ActivateToysButton,
            TutorialCondition.ActivateVisitorsBookButton, TutorialCondition.OpenVisitorsBookTutorial }.All(Enabled));
        // Leaving the menu turns the visitors-book tutorial off again.
        Run("tap MenuController GoBack 0.3");
        Assert.False(Enabled(TutorialCondition.OpenVisitorsBookTutorial));
    }

    [Fact]
    public void ReminderConditionsDependOnRoom()
    {
        var reminders = ReminderNotificationController.Instance;
        // The batch-arrived reminder is allowed only after moving to room 2.
        Assert.False(reminders.CanShowBatchArrivedNotification);
        Run("tap CameraMovement MoveToRoom 2");
        Assert.True(reminders.CanShowBatchArrivedNotification);

        Batch.currentBatch = 8;
        Assert.True(reminders.CanShowFishermanHookedNotification);
        // Once fishing starts, the hooked reminder is off. It stays off after moving to room 0 and
        // waiting the full fishing time.
        Run("tap FishermanController StartFishing");
        Assert.False(reminders.CanShowFishermanHookedNotification);
        Run("tap CameraMovement MoveToRoom 0");
        Engine.Frame(FishermanController.instance.fishingTime);
        Assert.False(reminders.CanShowFishermanHookedNotification);
    }

    [Fact]
    public void PaidPurchasePlaysParticlesByPack()
    {
        Stores.PurchasesInAppManager.Instance.AnswerPaidForTest();
        Run("tap MenuController ShowScreen InAppStoreUI 0.3", "tap IAPPopUp BuySmallGemProduct", "wait 2");
        // The small pack spawns 5 gem particles. The bundle is expected to bring both counts to 7,
        // while the gem balance stays 0.
        Assert.Equal(5, Spawned("gem_particle_ui"));
        Run("tap IAPPopUp BuyGemBundle", "wait 2");
        Assert.Equal(7, Spawned("coins_particle_ui"));
        Assert.Equal(7, Spawned("gem_particle_ui"));
        Assert.Equal(0, Gems);
    }

    [Fact]
    public void RewardsStopWhenNothingIsLeftToGive()
    {
        for (int i = 0; i < 5; i++) PuzzleController.instance.SetRandomPiecePendingByUnlockedCategories();
        // Five requests yield only 4 pending pieces, and none for Explorer.
        Assert.Equal(4, PuzzleController.instance.PuzzleData.GetPendingPiecesAmount());
        Assert.Equal(0, PuzzleController.instance.PuzzleData.GetPuzzleByCategory(PenguinCategory.Explorer).pendingPieces);

        bool unlocked = false;
        CollectiblesController.Instance.CollectibleUnlocked += () => unlocked = true;
        // Four unlock calls leave 3 pending toys. Claiming them raises CollectibleUnlocked and
        // clears the pending state.
        for (int i = 0; i < 4; i++) CollectiblesController.Instance.UnlockRandomCollectible();
        Assert.Equal(3, CollectiblesController.Instance.toys.Count(t => t.isPending));
        CollectiblesController.Instance.ClaimPendingCollectibles();
        Assert.True(unlocked && !CollectiblesController.Instance.HasPendingCollectibles());
    }

    [Fact]
    public void GoingBackShowsAgainOnlyTheScreenThatWasHidden()
    {
        Run("tap MenuController ShowScreen MenuUI 0.3", "tap MenuController ShowScreen NoConnectionUI 0.3", "wait 0.5");
        // NoConnectionUI hides the menu pop-up. GoBack must show that pop-up again and leave
        // NoConnectionUI inactive.
        Assert.False(Active("MENUPopup"));
        Run("tap MenuController GoBack 0.3", "wait 0.5");
        Assert.True(Active("MENUPopup") && Showing(MenuScreenId.MenuUI));
        Assert.False(Active("NoConnectionUI"));
    }

    /// <summary>
    /// Finds the object named "Tutorial_" plus the condition's name and reads its
    /// IsEnabledByCondition flag.
    /// </summary>
    static bool Enabled(TutorialCondition condition) => Get<TutorialConditionChecker>("Tutorial_" + condition).IsEnabledByCondition;
}
