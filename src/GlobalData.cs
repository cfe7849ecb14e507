public class GlobalData
{
    public enum RewardsType { Coins, Gems, PuzzlePiece, Collectible }

    /// <summary>
    /// Room indexes 0, 1 and 2 are the main room, the dock and the toy room.
    /// </summary>
    public enum CameraRoomsIndex { MAIN_ROOM = 0, FISHERMAN = 1, TOY_ROOM = 2, MAIN_GAME = MAIN_ROOM }

    /// <summary>
    /// Clip names in the audio playlist.
    /// </summary>
    public class MusicThemesKey
    {
        public const string MainThemeKey = "MainTheme";
        public const string PartyThemeKey = "PartyTheme";
        public const string FishermanThemeKey = "FishermanTheme";
        public const string ToyRoomKey = "ToyRoomTheme";
    }

    public enum MissionsType { AccelerateBatch, CollectBatch, CollectFishermanGift, CollectPenguins, CollectPuzzlePiece, CollectSparkle, CollectToy, MergePenguins }

    public enum CURRENCY_TYPE { Coins, Diamonds, SeeAd }

    public enum UPGRADE_TYPE { Durable, Permanent, MiracleOfLife }

    public enum GAME_EVENTS { ON_UPGRADE_INITIALIZATION }

    public class Notification
    {
        public object sender;
    }
}
