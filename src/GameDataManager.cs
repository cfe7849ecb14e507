/*
 * Holds the player's save-backed state (file version, diamonds, current world id and per-world
 * records) and loads world assets through Addressables. On Start, LoadAllData reads the saved
 * values, loads the all-worlds asset index, builds the world dictionary from the saved list, and
 * then loads the current world's assets. SaveAllData writes that state back when the app is
 * paused. LoadedWorldData is false while a world's assets are loading; it gates saving and is read
 * by the reminder icon controllers. OnStartChangingWorld and OnEndLoadingWorld bracket each world
 * load for listeners.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement;

public class GameDataManager : Singleton<GameDataManager>
{
    public int CurrentGameVersionId;
    public int LoadedFileVersion;

    public bool LoadedWorldData;
    /// <summary>
    /// Holds -1 until LoadAllData reads the saved id. LoadWorldCoroutine only overwrites it after
    /// the new world's assets have finished loading.
    /// </summary>
    private int currentWorldId = -1;

    private int diamonds;

    /// <summary>
    /// WorldsData is the list that gets saved, and WorldsDictionary indexes the same record objects
    /// by IdWorld. UnlockWorld adds new records to both so that they stay in step.
    /// </summary>
    public List<SaveGame.WorldData> WorldsData;
    private Dictionary<int, SaveGame.WorldData> WorldsDictionary;

    /// <summary>
    /// When this is true, SaveAllData clears the save instead of writing it.
    /// </summary>
    public bool CanDeleteSaveGame = false;

    public static event System.Action OnStartChangingWorld;

    public static event System.Action OnEndLoadingWorld;

    
    [SerializeField]
    private AllWorldsAssetRefSO allWorldsAssetReference = null;
    [SerializeField]
    private WorldAssetRefSO currentWorldAssetReferences = null;

    private const string AllWorldsAddressName = "AllWorldsFile";

    public IEnumerator LoadAllData()
    {
        LoadedFileVersion = SaveManager.Instance.LoadFileDataVersionId();

        diamonds = SaveManager.Instance.LoadCurrentDiamonds();

        // This has to finish before LoadWorldCoroutine runs, because that coroutine looks up the
        // world's reference through allWorldsAssetReference.
        yield return LoadAllWorldsReferenceCoroutine();

        currentWorldId = SaveManager.Instance.LoadCurrentWorldId();
        Debug.Log($"Loaded current world id: {currentWorldId}");

        WorldsData = SaveManager.Instance.LoadWorldsData();
        // ToDictionary throws if two saved records share the same IdWorld.
        WorldsDictionary = WorldsData.ToDictionary(x => x.IdWorld, x => x);

        yield return LoadWorldCoroutine(currentWorldId);

        Debug.Log("Loaded file version: " + LoadedFileVersion + ", WorldId: " + CurrentWorldId);
    }

    public void SaveAllData()
    {
        // Nothing is written until a world has finished loading, so a pause during startup or
        // during a world change skips saving.
        if (!LoadedWorldData)
            return;

        if (CanDeleteSaveGame)
        {
            SaveManager.Instance.ClearData();
        }
        else
        {
            SaveManager.Instance.SaveFileDataVersionId(CurrentGameVersionId);

            SaveManager.Instance.SaveCurrentWorldId(CurrentWorldId);

            SaveManager.Instance.SaveCurrentDiamonds(Diamonds);

            SaveManager.Instance.SaveWorldsData(WorldsData);

            Debug.Log("Saved file version: " + CurrentGameVersionId + ", WorldId: " + CurrentWorldId);
        }

    }

    public int Diamonds
    {
        get => diamonds;

        set
        {
            diamonds = value;
        }
    }

    public IEnumerator LoadWorldCoroutine(int worldId)
    {
        // OnStartChangingWorld fires only when a world was already loaded. The first load at
        // startup therefore raises only OnEndLoadingWorld.
        if (LoadedWorldData)
        {
            OnStartChangingWorld?.Invoke();
        }

        // This is cleared before the async loads, so SaveAllData and the reminder icons treat the
        // world as not ready while it changes.
        LoadedWorldData = false;
        
        IAsyncOperation<WorldAssetRefSO> loadingWorldAssetOp =
            allWorldsAssetReference.GetWorldReferenceById(worldId).LoadAsset<WorldAssetRefSO>();
        yield return loadingWorldAssetOp;

        currentWorldAssetReferences = loadingWorldAssetOp.Result;
        yield return currentWorldAssetReferences.LoadAllCoroutine();

        // The id is committed only after the assets load, so CurrentWorldId keeps reporting the
        // previous world while the load is in progress.
        currentWorldId = worldId;

        LoadedWorldData = true;
        
        OnEndLoadingWorld?.Invoke();
    }

    public void UnlockWorld(int worldId)
    {
        // A world with no saved record gets a new WorldData carrying that id, added to both
        // collections before the flag is set. Calling this again for the same world just sets the
        // flag again.
        if (!WorldsDictionary.ContainsKey(worldId))
        {
            var worldData = new SaveGame.WorldData();
            worldData.IdWorld = worldId;
            WorldsData.Add(worldData);
            WorldsDictionary.Add(worldId, worldData);
        }

        WorldsDictionary[worldId].IsUnlocked = true;
    }

    public SaveGame.WorldData GetWorldSavedData() {
        return GetWorldSavedDataById(CurrentWorldId);
    }

    /// <summary>
    /// The indexer throws KeyNotFoundException for a world with no record. IsWorldUnlocked checks
    /// for the key first instead.
    /// </summary>
    public SaveGame.WorldData GetWorldSavedDataById(int worldId) {
        return WorldsDictionary[worldId];
    }

    public bool IsWorldUnlocked(int worldId)
    {
        // A world with no record counts as locked.
        if (WorldsDictionary.ContainsKey(worldId) && WorldsDictionary[worldId].IsUnlocked)
        {
            return true;
        }

        return false;
    }

    public int CurrentWorldId {
        get {
            return currentWorldId;
        }
    }

    public IEnumerator LoadAllWorldsReferenceCoroutine()
    {
        IAsyncOperation<AllWorldsAssetRefSO> loadAllWorldsOp = Addressables.LoadAsset<AllWorldsAssetRefSO>(AllWorldsAddressName);
        yield return loadAllWorldsOp;
        allWorldsAssetReference = loadAllWorldsOp.Result;
    }

    public WorldAssetRefSO CurrentWorldAssetReferences => currentWorldAssetReferences;

    
    // Use this for initialization
    public IEnumerator Start()
    {
	    yield return LoadAllData();
    }

    public void OnApplicationPause(bool pause)
    {
	    // Saving happens when the app goes into pause (pause is true), not when it resumes.
	    if (pause)
	    {
            SaveAllData();
	    }
    }

    public override void OnApplicationQuit()
    {
    }
}
