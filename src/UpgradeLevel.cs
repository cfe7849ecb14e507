/*
 * One level's data: a value the upgrade subclass interprets, its coin and diamond prices, and a
 * display name.
 */
using UnityEngine;

[System.Serializable]
public class UpgradeLevel
{
    [Tooltip("Value can be duration, multiplier value, etc")]
    public int upgradeValue;

    [Tooltip("Price with coins for this level")]
    public int coinPrice;

    [Tooltip("Price with coins for this level")]
    public int diamondPrice;

    [Tooltip("Name for this level")]
    public string levelName = "";
}
