/*
 * Holds the addressable references to every world; a world id is used directly as the array index.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AllWorldsFile", menuName = "Worlds/AllWorldsData", order = 9)]
public class AllWorldsAssetRefSO : ScriptableObject
{
    public AssetReferenceWorldSO[] WorldsReferences;

    public AssetReferenceWorldSO GetWorldReferenceById(int worldId)
    {   
        return WorldsReferences[worldId];
    }
}
