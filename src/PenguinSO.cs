/*
 * An asset made from the editor's create menu that holds one penguin's id, its order (the key
 * PingusManager looks it up by), its texts, its category and its sprite reference.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;

[CreateAssetMenu(fileName = "Penguin", menuName = "Penguins/Penguin")]
public class PenguinSO : ScriptableObject
{
    [System.Serializable]
    public class Category
    {
        public PenguinCategory categoryId;
    }

    public int id;
    public int order;
    public string penguinName;
    public string penguinDescription;
    public Category category = new Category();
    public AssetReference SpriteReference;
}
