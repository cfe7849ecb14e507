using UnityEngine;
using UnityEngine.U2D;

[CreateAssetMenu(fileName = "DefaultFloaties", menuName = "Worlds/Floaties", order = 12)]
public class FloatiesAssetRefSO : ScriptableObject
{
    public FloatAssetRef[] Floaties;

    // From the World GO, reference to the atlas in charge of loading floatie sprites
    public SpriteAtlas AtlasFloaties;
    public Sprite GetFloatDefaultSprite(int floatIndex)
    {
        // floatIndex must be valid for Floaties, and the atlas must contain that sprite name.
        return AtlasFloaties.GetSprite(Floaties[floatIndex].SpriteName);
    }
}
