/*
 * Adds and converts the two currencies, storing gems in GameDataManager's Diamonds and coins in
 * the current world's saved data. Only gem changes raise GemsChanged. ConvertGemsToCoins trades 10
 * gems for 1000 coins; when fewer than 10 gems are held it returns false and changes nothing.
 */
using UnityEngine;

/// <summary>
/// Gems belong to the player and coins to the current world.
/// </summary>
public class CurrencyManager : Singleton<CurrencyManager>
{
    public const int GemsPerConversion = 10;
    public const int CoinsPerConversion = 1000;

    public event System.Action<int, int> GemsChanged;

    public bool HasEnoughGems(int amount)
    {
        return GameDataManager.Instance.Diamonds >= amount;
    }

    public void AddCoins(int amount)
    {
        GameDataManager.Instance.GetWorldSavedData().Coins += amount;
    }

    public void AddGems(int amount)
    {
        GameDataManager.Instance.Diamonds += amount;
        GemsChanged?.Invoke(GameDataManager.Instance.Diamonds, amount);
    }

    public bool CanConvertGems
    {
        get { return HasEnoughGems(GemsPerConversion); }
    }

    public bool ConvertGemsToCoins()
    {
        if (!CanConvertGems)
        {
            return false;
        }

        AddGems(-GemsPerConversion);
        AddCoins(CoinsPerConversion);
        return true;
    }
}
