/*
 * Designer-edited asset describing one upgrade: which currencies can buy it, its per-level values
 * and prices, and an activation cap that switches UpgradeBase between level progression and
 * repeated activations.
 */
using UnityEngine;
using UnityEngine.Assertions;

[CreateAssetMenu(menuName = "Data/Upgrade data")]
public class UpgradeDataSO : ScriptableObject
{
    [Tooltip("Id for upgrade")]
    public int upgradeId;

    [Tooltip("Upgrade type")]
    public GlobalData.UPGRADE_TYPE upgradeType;

    [Tooltip("Localization key for name of upgrade")]
    public string localizationKey;

    [Tooltip("Upgrade levels if has levels")]
    public UpgradeLevel[] levels;

    [Tooltip("Can be bought with coins?")]
    public bool sellForCoins;

    [Tooltip("Can be bought with diamonds?")]
    public bool sellForDiamonds = false;

    [Tooltip("Can be bought with ads?")]
    public bool sellForAds = false;

    [Tooltip("Times the upgrade can be activated at same time, use this when upgrade has no more than one level")]
    public int maxActivatedTimes;

}
