/*
 * Stores each setting under its own PlayerPrefs key, with a default when the key is missing: 0 for
 * the data version, diamonds and world id, on for music and effects, and off for the flags.
 * Booleans are stored as 1 or 0. The world list is kept as one JSON string.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads and writes the save on PlayerPrefs; the worlds are kept as JSON.
/// </summary>
public class SaveManager : Singleton<SaveManager>
{
    private const string FileDataVersionKey = "FileDataVersionId";
    private const string DiamondsKey = "CurrentDiamonds";
    private const string WorldIdKey = "CurrentWorldId";
    private const string WorldsKey = "WorldsData";
    private const string MusicKey = "MusicOption";
    private const string FXKey = "FXOption";
    private const string AccelerateMotorScooterKey = "HasAccelerateMotorScooter";
    private const string UsedFishermanKey = "HasUsedFisherman";

    /// <summary>
    /// JsonUtility needs a serializable object at the top level, not a bare list, so the worlds are
    /// wrapped in this class.
    /// </summary>
    [System.Serializable]
    public class WorldsSave
    {
        public List<SaveGame.WorldData> Worlds;
    }

    public int LoadFileDataVersionId() { return PlayerPrefs.GetInt(FileDataVersionKey, 0); }
    public void SaveFileDataVersionId(int versionId) { PlayerPrefs.SetInt(FileDataVersionKey, versionId); }

    public int LoadCurrentDiamonds() { return PlayerPrefs.GetInt(DiamondsKey, 0); }
    public void SaveCurrentDiamonds(int diamonds) { PlayerPrefs.SetInt(DiamondsKey, diamonds); }

    public int LoadCurrentWorldId() { return PlayerPrefs.GetInt(WorldIdKey, 0); }
    public void SaveCurrentWorldId(int worldId) { PlayerPrefs.SetInt(WorldIdKey, worldId); }

    /// <summary>
    /// A new save holds only world 0, unlocked.
    /// </summary>
    public List<SaveGame.WorldData> LoadWorldsData()
    {
        if (!PlayerPrefs.HasKey(WorldsKey))
        {
            // On a first run there is no key, so the save starts with only world 0, unlocked, and
            // every other field at its default.
            return new List<SaveGame.WorldData> { new SaveGame.WorldData { IdWorld = 0, IsUnlocked = true } };
        }
        return JsonUtility.FromJson<WorldsSave>(PlayerPrefs.GetString(WorldsKey)).Worlds;
    }

    public void SaveWorldsData(List<SaveGame.WorldData> worlds)
    {
        PlayerPrefs.SetString(WorldsKey, JsonUtility.ToJson(new WorldsSave { Worlds = worlds }));
    }

    /// <summary>
    /// Defaults to 1, so music is on in a new save; any stored value other than 1 reads as off.
    /// </summary>
    public bool LoadMusicOption() { return PlayerPrefs.GetInt(MusicKey, 1) == 1; }
    public void SaveMusicOption(bool isOn) { PlayerPrefs.SetInt(MusicKey, isOn ? 1 : 0); }

    public bool LoadFXOption() { return PlayerPrefs.GetInt(FXKey, 1) == 1; }
    public void SaveFXOption(bool isOn) { PlayerPrefs.SetInt(FXKey, isOn ? 1 : 0); }

    public bool LoadHasAccelerateMotorScooter() { return PlayerPrefs.GetInt(AccelerateMotorScooterKey, 0) == 1; }

    public bool LoadHasUsedFisherman() { return PlayerPrefs.GetInt(UsedFishermanKey, 0) == 1; }
    public void SaveHasUsedFisherman(bool used) { PlayerPrefs.SetInt(UsedFishermanKey, used ? 1 : 0); }

    public void ClearData()
    {
        // DeleteAll clears every PlayerPrefs key of the application, so the next loads return the
        // defaults, including the single fresh world.
        PlayerPrefs.DeleteAll();
    }
}
