/*
 * Returns objectToDespawn to the pool named by poolKey, and shows a coin amount as text.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PinguCoinParticle : MonoBehaviour
{

    public string poolKey;
    public Text coinAmountText;
    public GameObject objectToDespawn;

    public void DespawnParticle()
    {
        PoolManager.Instance.Pools[poolKey].Despawn(objectToDespawn);
    }

    public void SetAmountText(int amount)
    {
        coinAmountText.text = amount.ToString();
    }

}
