using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>One short test a job of JOBS.md, through the scene the program builds.</summary>
public class JobTests : GameTest
{
    [Fact]
    public void StartUpSavesOnPauseAndLoadsItBack()
    {
        Assert.True(GameDataManager.Instance.LoadedWorldData);
        Assert.Equal(new[] { "duck_0", "ring_0" }, GameDataManager.Instance.CurrentWorldAssetReferences.FloatiesAssets.Floaties.Select(f => f.SpriteName));
        GameDataManager.Instance.Diamonds = 12;
        GameDataManager.Instance.UnlockWorld(1);
        Run("pause");

        Engine.Reset();
        Program.Start();
        Assert.Equal(12, Gems);
        Assert.Equal(7, SaveManager.Instance.LoadFileDataVersionId());
        Assert.True(GameDataManager.Instance.IsWorldUnlocked(1));

        bool changing = false, loaded = false;
        GameDataManager.OnStartChangingWorld += () => changing = true;
        GameDataManager.OnEndLoadingWorld += () => loaded = true;
        Run("tap GameDataManager LoadWorldCoroutine 1", "wait 0.5");
        Assert.True(changing && loaded);
        Assert.Equal(1, GameDataManager.Instance.CurrentWorldId);

        GameDataManager.Instance.CanDeleteSaveGame = true;
        Run("pause");
        Assert.False(PlayerPrefs.HasKey("CurrentDiamonds"));
    }
}
