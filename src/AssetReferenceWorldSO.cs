using UnityEngine;
using UnityEngine.AddressableAssets;

/// <summary>
/// Typed Addressables reference so the inspector only accepts world assets.
/// </summary>
[System.Serializable]
public class AssetReferenceWorldSO : AssetReferenceT<WorldAssetRefSO>
{//All AssetReferenecs must follow this class model to work
    /// <summary>
    /// A parameterless constructor is needed for Unity serialization of this reference.
    /// </summary>
    public AssetReferenceWorldSO()
    { }
}
