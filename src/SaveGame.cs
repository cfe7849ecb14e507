using System;

public static class SaveGame
{
    [Serializable]
    public class WorldData
    {
        public int IdWorld;
        public bool IsUnlocked;
        public int Coins;
        public PenguinsData PenguinsData = new PenguinsData();
    }

    [Serializable]
    public class PenguinsData
    {
        /// <summary>
        /// Whether the last penguin spawned had a higher order than any before it.
        /// </summary>
        public bool isNewPenguin;
        public int MaxUnlockedPenguinOrder;
        public int ArrivedPenguinsValue;
        public int BoughtPenguinsValue;
    }
}
