/*
 * Holds one world's addressable reference to its floaties asset and loads that asset on demand.
 * Run LoadAllCoroutine as a coroutine and read FloatiesAssets only after it finishes, since the
 * property stays null until then.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.ResourceManagement;

[CreateAssetMenu(fileName = "DefaultWorld", menuName = "Worlds/One World", order = 10)]
public class WorldAssetRefSO : ScriptableObject
{
    //References
    [SerializeField] private AssetReferenceFloatiesSO floatiesHD;

    //Scriptable Objects
    public FloatiesAssetRefSO FloatiesAssets { get; private set; }

    //References
    public AssetReferenceFloatiesSO FloatiesReference { get { return floatiesHD; } }

    //Coroutine
    public IEnumerator LoadAllCoroutine()
    {
        // Floaties
        IAsyncOperation<FloatiesAssetRefSO> loadingFloaties = FloatiesReference.LoadAsset<FloatiesAssetRefSO>();
        yield return loadingFloaties;
        FloatiesAssets = loadingFloaties.Result;

    }
}
