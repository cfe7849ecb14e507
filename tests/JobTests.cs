/*
 * Drives the scene that GameTest's constructor builds anew for each test, through commands given
 * to Program.Run and direct calls on the game's singletons. Each test then checks UI texts,
 * sprites, active objects, saved values and the lines the services log. Statics, static events and
 * cached singletons are nulled by Engine.Reset, and PlayerPrefs.json is emptied by the
 * constructor, so nothing carries over between tests. Within a test order matters: Output()
 * empties the captured console, so each check on it sees only what was written since the previous
 * call.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of JOBS.md, through the scene the program builds.</summary>
public class JobTests : GameTest
{
    /// <summary>
    /// Covers the whole save cycle: the start-up load, the save on pause, the reload after a
    /// relaunch, a world load with its events, and the flag that deletes the save.
    /// </summary>
    [Fact]
    public void StartUpSavesOnPauseAndLoadsItBack()
    {
        Assert.True(GameDataManager.Instance.LoadedWorldData);
        // Order matters here, since Assert.Equal compares the two sequences element by element.
        // World 1's floaties differ, as ring_1 in the floatie test shows.
        Assert.Equal(new[] { "duck_0", "ring_0" }, GameDataManager.Instance.CurrentWorldAssetReferences.FloatiesAssets.Floaties.Select(f => f.SpriteName));
        GameDataManager.Instance.Diamonds = 12;
        GameDataManager.Instance.UnlockWorld(1);
        Run("pause");

        // A relaunch. Reset nulls every static field, PlayerPrefs' cached dictionary included, so
        // the next read loads the PlayerPrefs.json that the pause wrote. The constructor's
        // DeleteAll is deliberately not repeated.
        Engine.Reset();
        Program.Start();
        Assert.Equal(12, Gems);
        Assert.Equal(7, SaveManager.Instance.LoadFileDataVersionId());
        Assert.True(GameDataManager.Instance.IsWorldUnlocked(1));

        bool changing = false, loaded = false;
        // Subscribed only after the relaunch, because Reset clears static event fields along with
        // other statics and would drop earlier handlers.
        GameDataManager.OnStartChangingWorld += () => changing = true;
        GameDataManager.OnEndLoadingWorld += () => loaded = true;
        Run("tap GameDataManager LoadWorldCoroutine 1", "wait 0.5");
        Assert.True(changing && loaded);
        Assert.Equal(1, GameDataManager.Instance.CurrentWorldId);

        // With this flag set, the pause is expected to delete the save rather than write it, which
        // the missing CurrentDiamonds key shows.
        GameDataManager.Instance.CanDeleteSaveGame = true;
        Run("pause");
        Assert.False(PlayerPrefs.HasKey("CurrentDiamonds"));
    }

    [Fact]
    public void SettingsMenuShowsVersionRoomAndTogglesAudio()
    {
        // The room is chosen before the menu opens, so the menu must show the current room's
        // background and hide the others.
        Run("tap CameraMovement MoveToRoom 2", "tap MenuController ShowScreen MenuUI 0.3");
        Assert.Equal("Version 7", TextOf("versionText"));
        Assert.True(Active("toyRoomBackground"));
        Assert.False(Active("parkBackground"));

        // Repeated taps on the delete button are expected to arm CanDeleteSaveGame. The first test
        // shows what that flag does on pause.
        for (int i = 0; i < 15; i++) Run("tap MENUPopup OnClickDeleteSavegame");
        Run("wait 0.2");
        Assert.True(GameDataManager.Instance.CanDeleteSaveGame);

        Run("tap AudioController ToggleMusic", "tap AudioController ToggleFX");
        Assert.False(SaveManager.Instance.LoadMusicOption());
        Assert.False(SaveManager.Instance.LoadFXOption());
        // Empties the captured console, so the next check sees only what the room move and the
        // button sound write.
        Output();
        Run("tap CameraMovement MoveToRoom 1", "tap SoundButton PlaySound");
        Assert.DoesNotContain("music:", Output());
    }

    [Fact]
    public void MusicFollowsRoomsAndSeagullParty()
    {
        // The constructor redirects the console before Program.Start, so the start-up main theme
        // is in this first Output().
        Assert.Contains("music: MainTheme", Output());
        Run("tap CameraMovement MoveToRoom 1");
        Assert.Contains("music: FishermanTheme", Output());
        Run("tap CameraMovement MoveToRoom 2");
        Assert.Contains("music: ToyRoomTheme", Output());
        Run("tap CameraMovement MoveToRoom 0", "tap SeagullController ActivateSeagull");
        // EndsWith on the trimmed text: the party theme must be the last music written, after any
        // room theme the move starts. Returning to room 0 must not replace it.
        Assert.EndsWith("music: PartyTheme", Output().Trim());
        Run("tap CameraMovement MoveToRoom 1", "tap CameraMovement MoveToRoom 0");
        Assert.EndsWith("music: PartyTheme", Output().Trim());
        Run("tap SeagullController TapSeagull", "tap SoundButton PlaySound");
        // Tapping the seagull ends the party, and the main theme is written back before the
        // click's sound.
        Assert.Contains("music: MainTheme\nsound: click", Output());
    }

    [Fact]
    public void AcceleratorPopUpShowsBatchAndAcceleratesWithAdAndGems()
    {
        // The menu is opened first, and the last assertion expects it still to be showing once the
        // accelerator closes.
        Run("tap MenuController ShowScreen MenuUI 0.3");
        EmptyBatch();
        Run("tap MenuController ShowScreen AcceleratorUI 0.3");
        // The numbers fit one gem per started minute. The price is 2 at 01:59, and after the ad
        // leaves 00:58 the gem path charges 1 (5 added, 4 left).
        Assert.Equal("2", TextOf("priceText"));
        Assert.Equal("01:59", TextOf("remainingTimeText"));
        Assert.Equal("3", TextOf("remainingAdsCounter"));
        Assert.Equal("normalAdButton", SpriteOf("adButton"));
        Assert.Equal("blockedGemButton", SpriteOf("gemButton"));
        Run("wait 1");
        Assert.Equal("01:58", TextOf("remainingTimeText"));

        // One ad takes 60 s off, turning 01:58 into 00:58, and uses one of the three ads, leaving
        // 2.
        Run("tap AcceleratorPopUp TryToAccelerateWithAd", "wait 0.5");
        Assert.Equal(2, Batch.currentAdsToAccelerate);
        Assert.Equal("00:58", TextOf("remainingTimeText"));

        // With no gems, the gem path opens the in-app store instead of charging.
        Run("tap AcceleratorPopUp AccelerateBatchWithGems");
        Assert.True(Showing(MenuScreenId.InAppStoreUI));
        Run("tap IAPPopUp CloseIAPPopUp", "wait 0.5");
        CurrencyManager.Instance.AddGems(5);
        Run("tap AcceleratorPopUp AccelerateBatchWithGems", "wait 0.5");
        Assert.Equal(4, Gems);
        Assert.Equal(2, Batch.currentBatch);
        Assert.False(Showing(MenuScreenId.AcceleratorUI));
        Assert.False(Active("AcceleratorPopUp"));
        Assert.True(Showing(MenuScreenId.MenuUI) && Active("MENUPopup"));
    }

    [Fact]
    public void GemStoreConvertsGemsAndLeavesUnpaidPacksUnpaid()
    {
        Run("tap MenuController ShowScreen InAppStoreUI 0.3");
        // The button is disabled at 0 gems, enabled once 15 are added, and disabled again after
        // the conversion leaves 5.
        Assert.False(Get<UnityEngine.UI.Button>("buttonConvertGemsButton").interactable);
        CurrencyManager.Instance.AddGems(15);
        Assert.True(Get<UnityEngine.UI.Button>("buttonConvertGemsButton").interactable);

        // Converting takes 10 gems, from 15 down to 5, and pays through ten coin particles.
        // Spawned leaves out the pool's prefab object.
        Run("tap IAPPopUp TurnGemsIntoCoins", "wait 1.5");
        Assert.Equal(5, Gems);
        Assert.Equal(CurrencyManager.CoinsPerConversion, Coins);
        Assert.Equal(10, Spawned("coins_particle_ui"));
        Assert.False(Get<UnityEngine.UI.Button>("buttonConvertGemsButton").interactable);

        // The store service answers unpaid unless a test calls AnswerPaidForTest, so no gems
        // arrive and no gem particle is made.
        Run("tap IAPPopUp BuySmallGemProduct", "tap IAPPopUp BuyProduct 3", "wait 0.3");
        Assert.Contains("store: SmallGemProduct was not paid", Output());
        Assert.Equal(5, Gems);
        Assert.Equal(0, Spawned("gem_particle_ui"));
        Run("tap IAPPopUp CloseIAPPopUp", "wait 0.5");
        Assert.False(Active("IAPPopUp"));
    }

    [Fact]
    public void DiscoveryRewardShowsAndPaysThroughParticles()
    {
        // Fifty coins are duplicated. Nothing has been paid at 0.5 s because the coins land with
        // their particles, and all 100 have arrived by 2 s.
        Run("tap DiscoveryController ShowDiscoveryScreen Coins 50 true");
        Assert.Equal("50 Coins", TextOf("DiscoveryUI/rewardAmountText"));
        Assert.Equal("coinSprite", SpriteOf("rewardImage"));
        Assert.Equal("bottleSprite", SpriteOf("discoveryTypeImage"));
        Assert.True(Active("duplicateButton"));
        Run("tap DiscoveryUI TryDuplicateReward", "wait 0.5");
        Assert.Equal(0, Coins);
        Run("wait 2");
        Assert.Equal(100, Coins);
        Assert.False(Showing(MenuScreenId.DiscoveryRewardUI));

        // The second GiveReward must not pay again: 3 gems, not 6.
        Run("tap DiscoveryController ShowDiscoveryScreen Gems 3 false", "tap DiscoveryUI GiveReward", "tap DiscoveryUI GiveReward", "wait 2");
        Assert.Equal("missionSprite", SpriteOf("discoveryTypeImage"));
        Assert.Equal(3, Gems);

        // Puzzle pieces offer no duplicate, and the piece is expected to wait as pending on the
        // Classic puzzle.
        Run("tap DiscoveryController ShowDiscoveryScreen PuzzlePiece 1 true");
        Assert.False(Active("duplicateButton"));
        Run("tap DiscoveryUI GiveReward", "wait 2");
        Assert.Equal(1, PuzzleController.instance.PuzzleData.GetPuzzleByCategory(PenguinCategory.Classic).pendingPieces);

        Run("tap DiscoveryController ShowDiscoveryScreen Collectible 1 true", "tap DiscoveryUI GiveReward", "wait 2");
        Assert.True(CollectiblesController.Instance.HasPendingCollectibles());
    }

    [Fact]
    public void DailyMissionsShowProgressAndPayClaims()
    {
        Run("tap MenuController ShowScreen MissionsUI 0.3");
        // The mission clock shows the time left of 24 hours. An hour of waiting takes it from
        // 23:59:59 to 22:59:59.
        Assert.Equal("23:59:59", TextOf("MissionsUI/remainingTimeText"));
        Run("wait 3600");
        Assert.Equal("22:59:59", TextOf("MissionsUI/remainingTimeText"));
        Assert.Equal("5", TextOf("MissionsUI/rewardAmountText"));
        Assert.Equal("0/3", TextOf("subMissionsCounterText"));
        Assert.Equal("Collect 3 penguins", TextOf("SubMission0/descriptionText"));
        Assert.Equal("0/3", TextOf("SubMission0/counterText"));
        Assert.False(Active("MissionReminder_0/notificationIcon"));

        // Three penguins taken from the batch meet the first sub-mission: its counter turns to
        // Claim!, the total to 1/3, and the reminder icon shows.
        for (int i = 0; i < 3; i++) Run("tap BatchController TakePenguinFromBatch");
        Assert.Equal("Claim!", TextOf("SubMission0/counterText"));
        Assert.Equal("1/3", TextOf("subMissionsCounterText"));
        Assert.True(Active("MissionReminder_0/notificationIcon"));

        Run("tap SubMission0 ClaimReward");
        Assert.Equal("Completed", TextOf("SubMission0/counterText"));
        Assert.Equal("100 Coins", TextOf("DiscoveryUI/rewardAmountText"));
        // The claimed reward pays through the discovery screen. Once it is paid nothing is left to
        // claim, so the icon hides again.
        Run("tap DiscoveryUI GiveReward", "wait 2");
        Assert.Equal(100, Coins);
        Assert.False(Active("MissionReminder_0/notificationIcon"));

        // Merging, emptying the batch and two ads are expected to meet the remaining sub-missions,
        // so the whole mission's 5 gems can be claimed.
        Run("tap PingusManager SpawnPenguin 1 Merge", "tap NewPinguUI CloseWindow");
        EmptyBatch();
        Run("tap AcceleratorPopUp TryToAccelerateWithAd", "tap AcceleratorPopUp TryToAccelerateWithAd", "wait 0.5");
        Assert.True(MissionsManager.instance.CurrentMission.HasFinishedAllSubMissions());
        Run("tap MissionsUI ClaimReward");
        Assert.Equal("5 Gems", TextOf("DiscoveryUI/rewardAmountText"));
    }

    [Fact]
    public void NewPenguinPopUpShowsCategoryAndReleasesSprites()
    {
        Run("tap PingusManager SpawnPenguin 1 Merge", "wait 0.2");
        Assert.True(Showing(MenuScreenId.NewPenguin));
        Assert.Equal("Flipper", TextOf("pinguName"));
        Assert.Equal("Flipper loves the water park", TextOf("pinguDescription"));
        Assert.Equal("penguin_Flipper", SpriteOf("pinguImage"));
        // Rows follow penguin order. Known penguins show their sprites, the one not yet met shows
        // the unknown sprite, and only the new one shines.
        var rows = Get<NewPinguUI>("NewPinguUI").penguinObjects;
        Assert.Equal(new[] { "penguin_Waddles", "penguin_Flipper", "unknowPinguSprite" }, rows.Select(r => r.penguinImage.sprite.name));
        Assert.Equal(new[] { false, true, false }, rows.Select(r => r.shiningSprite.enabled));
        // The analytics service writes the event name, then key=value pairs joined by commas in
        // the dictionary's order.
        Assert.Contains("analytics: unlock_penguin {id=101, order=1, worldId=0}", Output());

        Run("tap NewPinguUI PlayOutroAnimation", "wait 0.5");
        Assert.False(Showing(MenuScreenId.NewPenguin));
        Assert.Null(SpriteOf("pinguImage"));
        Assert.Contains("Addressables: released penguin_Flipper", Output());
        // The shining row stops spinning once the pop-up has closed.
        var angle = rows[1].transform.eulerAngles;
        // Vector3 is a struct, so Assert.Equal compares the three angles by value.
        Run("wait 1");
        Assert.Equal(angle, rows[1].transform.eulerAngles);
    }

    [Fact]
    public void NewFloatiePopUpShowsSpriteFromWorldAtlasAndCloses()
    {
        // World 1 must be unlocked before it is loaded. Its atlas gives ring_1 where world 0 has
        // ring_0.
        Run("tap GameDataManager UnlockWorld 1", "tap GameDataManager LoadWorldCoroutine 1", "wait 1");
        Run("tap MenuController ShowScreen NewFloatieUI 0.3", "tap NewFloatieUI SetFloatieSprite 1");
        Assert.Equal("ring_1", SpriteOf("flotiImage"));
        Run("tap NewFloatieUI PlayOutAnimation", "wait 0.5");
        Assert.False(Showing(MenuScreenId.NewFloatieUI));
        Assert.False(Active("NewFloatieUI"));
    }

    [Fact]
    public void NoConnectionScreenOpensAndCloses()
    {
        Run("tap MenuController ShowScreen NoConnectionUI 0.3", "wait 0.3");
        Assert.True(Active("NoConnectionUI"));
        // After the 0.3 s wait that matches the 0.3 s show, the screen is expected to stand at
        // full scale.
        Assert.Equal(Vector3.one, Object("NoConnectionUI").transform.localScale);
        Run("tap MenuController GoBack 0.3", "wait 0.3");
        Assert.False(Active("NoConnectionUI"));
    }

    [Fact]
    public void ParticlesFlyToTargetAndGoBackToPool()
    {
        // ActiveParticles counts active objects with the pool's name. Clones keep that name
        // because Instantiate adds no suffix.
        Run("tap ParticleManager GenerateParticle pingu_coin_particle");
        Assert.Equal(1, ActiveParticles("pingu_coin_particle"));

        int calls = 0;
        // The callback is expected to run once for the whole bunch of five, not once per particle.
        ParticleManager.instance.SpawnBunchOfParticles(5, "gem_particle_ui", null, Vector3.zero, false, true, () => calls++);
        Run("wait 0.5");
        Assert.Equal(5, ActiveParticles("gem_particle_ui"));
        Assert.Equal(Object("HomePageUI").transform, Object("HomePageUI/gem_particle_ui").transform.parent);
        Run("wait 1.5");
        Assert.Equal(0, ActiveParticles("gem_particle_ui"));
        Assert.Equal(1, calls);
        // Precision 1 compares the y values rounded to one decimal place, so the landing may miss
        // the target by a few hundredths.
        Assert.Equal(Object("GemsTarget").transform.position.y, Engine.Objects.Last(o => o.name == "gem_particle_ui").transform.position.y, 1);

        // Three more particles reuse instances the first bunch gave back, so the number ever made
        // stays at five.
        ParticleManager.instance.SpawnBunchOfParticles(3, "gem_particle_ui", null, Vector3.zero, false);
        Run("wait 0.5");
        Assert.Equal(5, Spawned("gem_particle_ui"));

        // A particle placed under a reference away from the origin first moves to its own place.
        var gemsTarget = Object("GemsTarget").transform;
        ParticleManager.instance.SpawnBunchOfParticles(1, "coins_particle_ui", (RectTransform)gemsTarget, Vector3.zero, false, true);
        Engine.Frame(Program.FrameTime);
        Assert.Equal(gemsTarget.position, Engine.Objects.Last(o => o.name == "coins_particle_ui").transform.position);

        // Taken straight from the pool. Despawning is expected to deactivate the object itself,
        // not only a parent.
        var coin = PoolManager.Instance.GetPrefabPool("pingu_coin_particle").Spawn();
        coin.GetComponent<PinguCoinParticle>().SetAmountText(25);
        Assert.Equal("25", coin.GetComponent<PinguCoinParticle>().coinAmountText.text);
        coin.GetComponent<PinguCoinParticle>().DespawnParticle();
        Assert.False(coin.activeSelf);
    }

    [Fact]
    public void ReminderBadgesFollowTheirConditions()
    {
        // Handlers on these static events last until the next test's Engine.Reset nulls them.
        bool batchArrived = false, puzzle = false, toy = false;
        ReminderNotificationController.ShowBatchArrivedNotification += () => batchArrived = true;
        ReminderNotificationController.ShowPuzzleNotification += () => puzzle = true;
        ReminderNotificationController.ShowToyNotification += () => toy = true;
        Assert.False(IconActive("Reminder_AllMenuNotification"));

        // Emptying the batch starts its wait, which shows the accelerate badge. Accelerating with
        // diamonds is expected to bring the batch and swap that badge for the batch-arrived one.
        EmptyBatch();
        Run("wait 0.1");
        Assert.True(IconActive("Reminder_AccelerateBatchNotification"));
        Run("tap CameraMovement MoveToRoom 1");
        BatchController.instance.AccelerateWithDiamonds();
        Run("wait 0.1");
        Assert.True(batchArrived);
        Assert.True(IconActive("Reminder_BatchArrived"));
        Assert.False(IconActive("Reminder_AccelerateBatchNotification"));

        PuzzleController.instance.SetRandomPiecePendingByUnlockedCategories();
        CollectiblesController.Instance.UnlockRandomCollectible();
        Run("wait 0.1");
        Assert.True(puzzle && toy);
        Assert.True(IconActive("Reminder_PendingPuzzleNotification") && IconActive("Reminder_PendingToyNotification"));
        // The assertions expect the random pending piece to land on Classic, the unlocked
        // category, and not on Explorer.
        Run("tap PuzzleReminder_Classic UpdateUI");
        Assert.True(IconActive("PuzzleReminder_Classic"));
        Assert.False(IconActive("PuzzleReminder_Explorer"));

        // Batch 21 is set directly, and both the fisherman and roulette badges are expected to
        // show there.
        Batch.currentBatch = 21;
        Run("wait 0.1");
        Assert.True(IconActive("Reminder_FishermanNotification") && IconActive("Reminder_RouletteNotification"));
        // Spinning the roulette and leaving the fisherman's room clear their badges, while the
        // all-menu badge stays on.
        Run("tap RouletteManager Spin", "tap CameraMovement MoveToRoom 0");
        Assert.False(IconActive("Reminder_RouletteNotification") || IconActive("Reminder_FishermanNotification"));
        Assert.True(IconActive("Reminder_AllMenuNotification"));
    }

    [Fact]
    public void DeviceNotificationsScheduleOnPauseAndCancelOnResume()
    {
        // Reset nulls NPBinding's cached service, so each test gets a new one with an empty list.
        // Its permission request during start-up is in the first Output().
        var service = VoxelBusters.NativePlugins.NPBinding.NotificationService;
        Assert.Contains("notifications: permission asked", Output());
        Run("pause");
        Assert.Equal(new[] { "You have pingus waiting to have fun!" }, service.ScheduledNotifications.Select(n => n.AlertBody));
        Run("resume");
        Assert.Empty(service.ScheduledNotifications);

        EmptyBatch();
        Run("tap FishermanController StartFishing", "quit");
        // Quitting with fishing started and the batch emptied is expected to schedule two
        // notifications, the fisherman's catch first.
        Assert.Equal(new[] { "The fisherman has caught something!", "Your batch has arrived!" }, service.ScheduledNotifications.Select(n => n.AlertBody));
    }

    [Fact]
    public void TutorialHintsFollowPlay()
    {
        // Each hint is expected to hide as soon as its action is done, and the next one to show.
        Assert.True(HandActive(TutorialCondition.ImportPenguinsTutorial));
        EmptyBatch();
        Assert.False(HandActive(TutorialCondition.ImportPenguinsTutorial));
        Assert.True(HandActive(TutorialCondition.MergePenguinsTutorial));
        Run("tap PingusManager SpawnPenguin 1 Merge", "tap NewPinguUI CloseWindow");
        Assert.False(HandActive(TutorialCondition.MergePenguinsTutorial));

        CurrencyManager.Instance.AddGems(2);
        BatchController.instance.AccelerateWithDiamonds();
        // The 2 gems pay the acceleration, and batch 7 is set directly before it is emptied so the
        // menu hint can appear.
        Batch.currentBatch = 7;
        EmptyBatch();
        Assert.True(HandActive(TutorialCondition.OpenMenuTutorial));
        Assert.True(Get<TutorialUIController>("Tutorial_ActivateMenuButton").uiButton.gameObject.activeSelf);
        Run("tap MenuController ShowScreen MenuUI 0.3");
        Assert.False(HandActive(TutorialCondition.OpenMenuTutorial));
        Assert.True(HandActive(TutorialCondition.EnterFishermanTutorial));
        Run("tap CameraMovement MoveToRoom 1");
        Assert.True(HandActive(TutorialCondition.FishermanTutorial));
        Run("tap FishermanController StartFishing");
        Assert.False(HandActive(TutorialCondition.FishermanTutorial));

        Assert.True(HandActive(TutorialCondition.OpenPenguinStoreTutorial));
        Run("tap MenuController ShowScreen PenguinStoreUI 0.3");
        Assert.False(HandActive(TutorialCondition.OpenPenguinStoreTutorial));
        Assert.True(HandActive(TutorialCondition.BuyPenguinTutorial));
        Run("tap PingusManager SpawnPenguin 0 Store", "tap MenuController GoBack 0.3");
        Assert.False(HandActive(TutorialCondition.BuyPenguinTutorial));
    }

    [Fact]
    public void UpgradesAreAnnouncedBoughtAndRunDown()
    {
        // A second reset drops the constructor's scene, and Scene.Build adds the scene again
        // without Program.Start. Start methods run only in Engine.Frame, so the listener is in
        // place before any of them.
        Engine.Reset();
        Scene.Build();
        int announced = 0;
        NotificationsManager.Instance.AddListener(GlobalData.GAME_EVENTS.ON_UPGRADE_INITIALIZATION, n => announced++);
        Run("wait 0.5");
        Assert.Equal(3, announced);

        var speed = Get<UpgradeDurable>("SpeedUpgrade");
        // Coins and an ad each activate the speed upgrade, for 2 activations, while diamonds are
        // refused with a logged message.
        Run("tap SpeedUpgrade PurchaseUpgrade Coins", "tap SpeedUpgrade PurchaseUpgrade SeeAd", "tap SpeedUpgrade PurchaseUpgrade Diamonds");
        Assert.Equal(2, speed.activatedTimes);
        Assert.Contains("cant be purchased by: Diamonds", Output());
        Run("wait 2");
        // The range fits a 120 s duration less the 2 s waited, give or take a frame.
        Assert.InRange(speed.remainingTime, 117, 119);

        var park = Get<UpgradePermanent>("ParkUpgrade");
        // Four diamond purchases end at value 4, and the log shows the cap was hit within them.
        for (int i = 0; i < 4; i++) Run("tap ParkUpgrade PurchaseUpgrade Diamonds");
        Assert.Equal(4, park.upgradeValue);
        Assert.Contains("max level for upgrade is reached", Output());
        Run("tap MiracleOfLifeUpgrade PurchaseUpgrade SeeAd");
        Assert.Equal(1, Get<MiracleOfLifeUpgrade>("MiracleOfLifeUpgrade").currentLevelId);
    }

    [Fact]
    public void SparkleSpotIsTakenAndHandedBack()
    {
        // Taking a spot removes it from the list, leaving two. Handing it back by name restores
        // it.
        var spot = SparklePositions.instance.UseRandomPosition();
        Assert.Equal(2, SparklePositions.instance.availablePositions.Count);
        Assert.DoesNotContain(spot, SparklePositions.instance.availablePositions);
        Run("tap SparklePositions ReturnAvailablePosition " + spot.name);
        Assert.Contains(spot, SparklePositions.instance.availablePositions);
    }

    [Fact]
    public void AnalyticsEventsGoToTheServiceWithParameters()
    {
        // Arguments are passed as text. All four lines are read from a single Output() call, so
        // each event must write its own line.
        Run("tap UnityAnalyticsManager UnlockFloatieEvent 1 0", "tap UnityAnalyticsManager BuyPenguinEvent 102 2 0 Diamonds 2",
            "tap UnityAnalyticsManager SellPenguinEvent 100 0 0 2", "tap BatchController TakePenguinFromBatch");
        var output = Output();
        Assert.Contains("analytics: unlock_floatie {index=1, worldId=0}", output);
        Assert.Contains("analytics: buy_penguin {id=102, order=2, worldId=0, currency=Diamonds, max_unlocked_order=2}", output);
        Assert.Contains("analytics: sell_penguin {id=100, order=0, worldId=0, max_unlocked_order=2}", output);
        Assert.Contains("analytics: arrive_penguin {id=100, order=0, worldId=0, max_unlocked_order=0}", output);
    }

    /// <summary>
    /// Finds the badge's notificationIcon child by path suffix. GameTest.Object takes the first
    /// match, so the name must end only the intended path.
    /// </summary>
    static bool IconActive(string name) => Active(name + "/notificationIcon");

    /// <summary>
    /// Reads the hand's activeSelf, not activeInHierarchy, so a hand counts as shown even under an
    /// inactive parent.
    /// </summary>
    static bool HandActive(TutorialCondition condition) => Get<TutorialHandController>("Tutorial_" + condition).handTutorial.activeSelf;
}
