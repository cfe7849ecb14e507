// The engine's part: builds in code the scene that Unity would load, from the game's real classes
// and the stand-ins, under an inactive root that is activated once wired.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Papae.UnitySDK.Managers;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.U2D;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The root starts inactive, so, as in Unity, components added under it wait for activation
    /// before Awake runs. The fields set after each Add are therefore already in place by then.
    /// </summary>
    public static GameObject Build()
    {
        var root = new GameObject("Scene");
        root.SetActive(false);
        // Assets go into the Addressables catalogue before any manager exists, so whatever loads
        // them later finds them there.
        AddAssets();

        // Managers first: ReminderNotificationController's Awake needs the others.
        var clips = new[] { GlobalData.MusicThemesKey.MainThemeKey, GlobalData.MusicThemesKey.PartyThemeKey,
            GlobalData.MusicThemesKey.FishermanThemeKey, GlobalData.MusicThemesKey.ToyRoomKey, "click" };
        // The clip names are the music keys plus "click", the sound name given to the SoundButton
        // below.
        Add<AudioManager>("AudioManager", root).playlist = clips.Select(n => new AudioClip { name = n }).ToList();
        Add<GameDataManager>("GameDataManager", root).CurrentGameVersionId = 7;
        Add<SaveManager>("SaveManager", root);
        Add<CurrencyManager>("CurrencyManager", root);
        Add<NotificationsManager>("NotificationsManager", root);
        Add<UnityAnalyticsManager>("UnityAnalyticsManager", root);
        Add<CameraMovement>("CameraMovement", root);
        Add<Camera>("Main Camera", root);
        // Pools are registered on the PoolManager right after it is added, before any component
        // wakes.
        AddPools(Add<PoolManager>("PoolManager", root));
        Add<PingusManager>("PingusManager", root).penguins = Penguins();
        Add<CollectiblesController>("CollectiblesController", root).toys =
            new[] { "Ball", "Kite", "Drum" }.Select(n => new CollectiblesController.Toy { toyName = n }).ToList();
        Add<MotorScooterController>("MotorScooterController", root);
        Add<BatchController>("BatchController", root);
        // Two puzzles of four pieces each, one for each category that gets a PuzzleReminder icon
        // below.
        Add<PuzzleController>("PuzzleController", root).PuzzleData.puzzles = new List<PuzzleController.Puzzle> {
            new PuzzleController.Puzzle { category = PenguinCategory.Classic, pieces = 4 },
            new PuzzleController.Puzzle { category = PenguinCategory.Explorer, pieces = 4 } };
        Add<FishermanController>("FishermanController", root);
        Add<SeagullController>("SeagullController", root);
        Add<SeagullPartyTrigger>("SeagullPartyTrigger", root);
        Add<RouletteManager>("RouletteManager", root);
        Add<MissionsManager>("MissionsManager", root).missions = Missions();
        var menu = Add<MenuController>("MenuController", root);
        Add<DiscoveryController>("DiscoveryController", root);
        Add<ParticleManager>("ParticleManager", root);
        Add<AudioController>("AudioController", root);
        Add<MusicManager>("MusicManager", root);
        Add<LocalNotificationsController>("LocalNotificationsController", root);
        Add<NewPenguinController>("NewPenguinController", root);
        AddUpgrades(Add<UpgradesController>("UpgradesController", root));
        var sparkles = Add<SparklePositions>("SparklePositions", root);
        // Three plain Transform children of SparklePositions serve as its available spots.
        sparkles.availablePositions = Enumerable.Range(0, 3).Select(i => Child("SparkleSpot" + i, sparkles.gameObject, false).transform).ToList();
        Add<ReminderNotificationController>("ReminderNotificationController", root);

        var canvas = Child("Canvas", root, true);
        var home = Child("HomePageUI", canvas, true);
        var targets = new[] { "CoinsTarget", "GemsTarget", "PuzzleTarget", "ToyTarget" };
        // Places the four targets in one row: i = 0 to 3 gives x = -300, -100, 100, 300 at y =
        // 800. AddPools uses these names as particle targets.
        for (int i = 0; i < targets.Length; i++) Child(targets[i], home, true).transform.localPosition = new Vector3(-300 + 200 * i, 800, 0);
        Add<UISoundButton>("SoundButton", home).soundName = "click";
        // One icon per ReminderNotificationType value, named after the value, each set to check
        // for updates.
        foreach (ReminderNotificationType type in Enum.GetValues(typeof(ReminderNotificationType)))
        {
            var icon = Add<UIReminderIconController>("Reminder_" + type, home);
            icon.notificationType = type;
            icon.checkUpdate = true;
        }
        // Indexes 0 to 2 match the three submissions each mission has.
        for (int i = 0; i < 3; i++) Add<MissionUIReminderIconController>("MissionReminder_" + i, home).submissionIndex = i;
        foreach (var category in new[] { PenguinCategory.Classic, PenguinCategory.Explorer })
            Add<PuzzleUIReminderIconController>("PuzzleReminder_" + category, home).puzzleCategory = category;
        // Each TutorialCondition gets a checker. Conditions whose names start with "Activate" also
        // get a TutorialUIController on the same object, the rest a TutorialHandController, both
        // pointing at that checker.
        foreach (TutorialCondition condition in Enum.GetValues(typeof(TutorialCondition)))
        {
            var checker = Add<TutorialConditionChecker>("Tutorial_" + condition, home);
            checker.condition = condition;
            if (condition.ToString().StartsWith("Activate")) Add<TutorialUIController>(checker.gameObject).conditionChecker = checker;
            else Add<TutorialHandController>(checker.gameObject).conditionChecker = checker;
        }

        // Order matters here: DiscoveryUI at index 1 and NewFloatieUI at index 5 are reached by
        // index below.
        menu.screens = new List<MenuScreen> {
            Screen<AcceleratorPopUp>(canvas), Screen<DiscoveryUI>(canvas), Screen<IAPPopUp>(canvas), Screen<MENUPopup>(canvas),
            Screen<NoConnectionUI>(canvas), Screen<NewFloatieUI>(canvas), Screen<PenguinStoreUI>(canvas), Screen<PingudexUI>(canvas),
            Screen<PuzzleCardUI>(canvas) };
        // These two screens are built apart because they first get three child rows each; they are
        // appended at indices 9 and 10.
        var missionsUI = Screen<MissionsUI>(canvas);
        missionsUI.subMissionsUI = Enumerable.Range(0, 3).Select(i => Add<SubMissionsUI>("SubMission" + i, missionsUI.gameObject)).ToList();
        var newPinguUI = Screen<NewPinguUI>(canvas);
        newPinguUI.penguinObjects = Enumerable.Range(0, 3).Select(i => Add<NewPenguinUIObject>("PenguinRow" + i, newPinguUI.gameObject)).ToList();
        menu.screens.AddRange(new MenuScreen[] { missionsUI, newPinguUI });
        ((DiscoveryUI)menu.screens[1]).discoveryAnimator.events["out"] = "CloseDiscoveryUI";
        // Each events entry maps an animation event name to the method name it sends, on the
        // Animator that Fill put on the screen's own object.
        newPinguUI.newPinguAnimator.events["Out_NewPingulingu"] = "CloseWindow";
        ((NewFloatieUI)menu.screens[5]).newFlotiAnimator.events["Out_NewFloti"] = "OnOkButtonClick";

        // Activating the root is what wakes the whole wired scene.
        root.SetActive(true);
        return root;
    }

    /// <summary>
    /// Six penguins with ids 100 to 105 and order 0 to 5; order &lt; 3 makes the first three
    /// Classic and the rest Explorer. Each sprite key is registered in the catalogue with a sprite
    /// named "penguin_" plus the penguin's name.
    /// </summary>
    static List<PenguinSO> Penguins() => new[] { "Waddles", "Flipper", "Captain", "Scout", "Diver", "Admiral" }.Select((name, order) =>
    {
        var penguin = ScriptableObject.CreateInstance<PenguinSO>();
        penguin.name = penguin.penguinName = name;
        penguin.id = 100 + order;
        penguin.order = order;
        penguin.penguinDescription = name + " loves the water park";
        penguin.category.categoryId = order < 3 ? PenguinCategory.Classic : PenguinCategory.Explorer;
        penguin.SpriteReference = new AssetReference("penguin_" + name);
        Addressables.Catalogue[penguin.SpriteReference.RuntimeKey] = new Sprite { name = "penguin_" + name };
        return penguin;
    }).ToList();

    /// <summary>
    /// Registers two worlds under "World0" and "World1", each pointing to a floaties asset
    /// "Floaties0" or "Floaties1". Each floaties asset holds two floaties whose sprite names match
    /// sprites in its atlas. The list of both worlds goes under "AllWorldsFile".
    /// </summary>
    static void AddAssets()
    {
        var allWorlds = ScriptableObject.CreateInstance<AllWorldsAssetRefSO>();
        allWorlds.WorldsReferences = new AssetReferenceWorldSO[2];
        for (int id = 0; id < 2; id++)
        {
            allWorlds.WorldsReferences[id] = new AssetReferenceWorldSO { RuntimeKey = "World" + id };
            var world = ScriptableObject.CreateInstance<WorldAssetRefSO>();
            world.name = "World" + id;
            // Set writes the field by name through reflection, whether it is public or not.
            Set(world, "floatiesHD", new AssetReferenceFloatiesSO { RuntimeKey = "Floaties" + id });
            var floaties = ScriptableObject.CreateInstance<FloatiesAssetRefSO>();
            floaties.name = "Floaties" + id;
            var names = new[] { "duck_" + id, "ring_" + id };
            floaties.Floaties = names.Select(n => new FloatAssetRef { SpriteName = n }).ToArray();
            floaties.AtlasFloaties = new SpriteAtlas { sprites = names.Select(n => new Sprite { name = n }).ToList() };
            Addressables.Catalogue["World" + id] = world;
            Addressables.Catalogue["Floaties" + id] = floaties;
        }
        Addressables.Catalogue["AllWorldsFile"] = allWorlds;
    }

    /// <summary>
    /// Two missions with three submissions each; every mission carries a reward of its own besides
    /// those of its submissions.
    /// </summary>
    static List<MissionsManager.Mission> Missions() => new List<MissionsManager.Mission> {
        new MissionsManager.Mission { rewardType = GlobalData.RewardsType.Gems, rewardAmount = 5, subMissions = {
            Sub(GlobalData.MissionsType.CollectPenguins, 3, GlobalData.RewardsType.Coins, 100),
            Sub(GlobalData.MissionsType.MergePenguins, 1, GlobalData.RewardsType.Gems, 2),
            Sub(GlobalData.MissionsType.CollectBatch, 1, GlobalData.RewardsType.PuzzlePiece, 1) } },
        new MissionsManager.Mission { rewardType = GlobalData.RewardsType.Coins, rewardAmount = 500, subMissions = {
            Sub(GlobalData.MissionsType.AccelerateBatch, 1, GlobalData.RewardsType.Coins, 50),
            Sub(GlobalData.MissionsType.CollectToy, 1, GlobalData.RewardsType.Gems, 1),
            Sub(GlobalData.MissionsType.CollectFishermanGift, 1, GlobalData.RewardsType.Coins, 200) } } };

    static MissionsManager.SubMission Sub(GlobalData.MissionsType type, int goal, GlobalData.RewardsType reward, int amount) =>
        new MissionsManager.SubMission { missionType = type, goalAmount = goal, rewardType = reward, rewardAmount = amount };

    /// <summary>
    /// Each key is both the prefab's name and its pool key; each value becomes the particle's
    /// targetName, one of the target objects Build creates.
    /// </summary>
    static void AddPools(PoolManager poolManager)
    {
        var targets = new Dictionary<string, string> { ["coins_particle_ui"] = "CoinsTarget", ["gem_particle_ui"] = "GemsTarget",
            ["puzzle_piece_particle_ui"] = "PuzzleTarget", ["toy_particle_ui"] = "ToyTarget" };
        foreach (var pair in targets)
        {
            var particle = Add<ParticleUI>(Prefab(pair.Key));
            particle.targetName = pair.Value;
            particle.poolKeyName = pair.Key;
            particle.normalScale = Vector3.one;
            poolManager.Pools[pair.Key] = new PoolManager.PrefabPool(particle.gameObject);
        }
        var coin = Prefab("pingu_coin_particle");
        var coinParticle = coin.AddComponent<PinguCoinParticle>();
        coinParticle.objectToDespawn = coin;
        coinParticle.poolKey = "pingu_coin_particle";
        // Fill runs here by hand because the component was added with AddComponent rather than
        // through Add.
        Fill(coinParticle);
        poolManager.Pools["pingu_coin_particle"] = new PoolManager.PrefabPool(coin);
    }

    /// <summary>
    /// Prefabs get a RectTransform, no parent and start inactive, so they stay outside the tree
    /// under the scene root.
    /// </summary>
    static GameObject Prefab(string name)
    {
        var prefab = new GameObject(name, typeof(RectTransform));
        prefab.SetActive(false);
        return prefab;
    }

    /// <summary>
    /// Three upgrades as children of the controller, listed in upgradeList as speed, park, miracle.
    /// </summary>
    static void AddUpgrades(UpgradesController controller)
    {
        var speed = Add<UpgradeDurable>("SpeedUpgrade", controller.gameObject);
        // Durable: sold for coins or ads, up to 3 activations, with one level of value 60 costing
        // 100 coins or 5 diamonds.
        speed.data = Data("Speed", GlobalData.UPGRADE_TYPE.Durable, true, false, true, 3, Level(60, 100, 5));
        var park = Add<UpgradePermanent>("ParkUpgrade", controller.gameObject);
        // Permanent: sold for coins and diamonds but not ads, with three levels whose prices
        // double: 200/400/800 coins and 10/20/40 diamonds.
        park.data = Data("Park", GlobalData.UPGRADE_TYPE.Permanent, true, true, false, 0, Level(2, 200, 10), Level(3, 400, 20), Level(4, 800, 40));
        var miracle = Add<MiracleOfLifeUpgrade>("MiracleOfLifeUpgrade", controller.gameObject);
        // MiracleOfLife: sold for ads only, with two levels priced at zero.
        miracle.data = Data("MiracleOfLife", GlobalData.UPGRADE_TYPE.MiracleOfLife, false, false, true, 0, Level(1, 0, 0), Level(2, 0, 0));
        controller.upgradeList = new UpgradeBase[] { speed, park, miracle };
    }

    /// <summary>
    /// The name serves as both the asset name and the localization key; levels keep the order
    /// given.
    /// </summary>
    static UpgradeDataSO Data(string name, GlobalData.UPGRADE_TYPE type, bool coins, bool diamonds, bool ads, int maxActivatedTimes, params UpgradeLevel[] levels)
    {
        var data = ScriptableObject.CreateInstance<UpgradeDataSO>();
        data.name = data.localizationKey = name;
        data.upgradeType = type;
        data.sellForCoins = coins;
        data.sellForDiamonds = diamonds;
        data.sellForAds = ads;
        data.maxActivatedTimes = maxActivatedTimes;
        data.levels = levels;
        return data;
    }

    static UpgradeLevel Level(int value, int coins, int diamonds) => new UpgradeLevel { upgradeValue = value, coinPrice = coins, diamondPrice = diamonds };

    /// <summary>
    /// The screen object itself is deactivated, so it stays hidden when the root becomes active.
    /// </summary>
    static T Screen<T>(GameObject canvas) where T : MenuScreen
    {
        var screen = Child(typeof(T).Name, canvas, true);
        screen.SetActive(false);
        return Add<T>(screen);
    }

    /// <summary>
    /// rect picks a RectTransform for UI objects or a plain Transform otherwise.
    /// </summary>
    static GameObject Child(string name, GameObject parent, bool rect)
    {
        var child = new GameObject(name, rect ? typeof(RectTransform) : typeof(Transform));
        // Passing false keeps local values rather than world ones, so positions set afterward are
        // relative to the parent.
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    /// <summary>
    /// The component always goes on a new RectTransform child of parent, named name.
    /// </summary>
    static T Add<T>(string name, GameObject parent) where T : Component => Add<T>(Child(name, parent, true));

    static T Add<T>(GameObject gameObject) where T : Component
    {
        var component = gameObject.AddComponent<T>();
        Fill(component);
        return component;
    }

    /// <summary>Fills each unset UI field with a child named after the field, and each Sprite
    /// field with a sprite of that name; an Animator goes on the component's own object, where
    /// its events are sent.</summary>
    static void Fill(Component component)
    {
        // Walks from the component's type up through its base types while they are in the global
        // namespace of the game's assembly, so fields of engine base classes are never touched.
        for (var type = component.GetType(); type.Namespace == null && type.Assembly == typeof(GameDataManager).Assembly; type = type.BaseType)
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Fields that already hold a value, which includes every value-type field, and
                // private fields without SerializeField are left alone.
                if (field.GetValue(component) != null || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                var fieldType = field.FieldType;
                if (fieldType == typeof(Sprite)) field.SetValue(component, new Sprite { name = field.Name });
                else if (fieldType == typeof(Animator)) field.SetValue(component, component.gameObject.AddComponent<Animator>());
                else if (fieldType == typeof(GameObject)) field.SetValue(component, Child(field.Name, component.gameObject, true));
                else if (fieldType == typeof(Text) || fieldType == typeof(Image) || fieldType == typeof(Button) || fieldType == typeof(RectTransform))
                {
                    var child = Child(field.Name, component.gameObject, true);
                    // A Button child also gets an Image.
                    if (fieldType == typeof(Button)) child.AddComponent<Image>();
                    // A RectTransform field takes the new child's own transform; the other UI
                    // types are added as a component on the child.
                    field.SetValue(component, fieldType == typeof(RectTransform) ? child.transform : child.AddComponent(fieldType));
                }
            }
    }

    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
}
