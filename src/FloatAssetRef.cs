[System.Serializable]
public class FloatAssetRef
{
    // Name of the floatie's sprite in the world's atlas
    public string SpriteName;
}
