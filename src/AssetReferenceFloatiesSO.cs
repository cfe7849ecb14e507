using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Typed Addressables reference so the inspector only accepts floatie assets.
/// </summary>
[System.Serializable]
public class AssetReferenceFloatiesSO : AssetReferenceT<FloatiesAssetRefSO>
{//All AssetReferenecs must follow this class model to work
    /// <summary>
    /// A parameterless constructor is needed for Unity serialization of this reference.
    /// </summary>
    public AssetReferenceFloatiesSO()
    { }
}
