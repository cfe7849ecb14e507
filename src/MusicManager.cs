using UnityEngine;

/// <summary>
/// Picks background music from the current room and whether a seagull party is on.
/// </summary>
public class MusicManager : MonoBehaviour
{
    CameraMovement cameraMovement;
    SeagullController seagullController;
    AudioController audioController;
    SeagullPartyTrigger partyTrigger;
    
    /// <summary>
    /// Relies on the singletons having been set in Awake; Start starts the main theme.
    /// </summary>
    void Start()
    {
        seagullController = SeagullController.instance;
        cameraMovement = CameraMovement.Instance;
        audioController = AudioController.instance;
        partyTrigger = SeagullPartyTrigger.instance;

        cameraMovement.RoomChanged += OnRoomChanged;
        seagullController.SeagullActivate += OnSeagullActivated;
        seagullController.SeagullReward += OnSeagullDeactivated;
        
        audioController.PlayMusic(GlobalData.MusicThemesKey.MainThemeKey);
    }

    private void OnRoomChanged(int roomIndex)
    {
        switch (roomIndex)
        {
            // Room indexes 0, 1 and 2 map to main, dock and toy room; any other index keeps the
            // current music.
            case 0:
                // Coming back to the main room during a party brings the party music back.
                if (partyTrigger.IsPartyActive)
                {
                    audioController.PlayMusic(GlobalData.MusicThemesKey.PartyThemeKey);
                }
                else
                {
                    audioController.PlayMusic(GlobalData.MusicThemesKey.MainThemeKey);
                }
                break;
            case 1:
                audioController.PlayMusic(GlobalData.MusicThemesKey.FishermanThemeKey);
                break;
            case 2:
                audioController.PlayMusic(GlobalData.MusicThemesKey.ToyRoomKey);
                break;
        }
    }
    private void OnSeagullActivated()
    {
        // The party music starts only in the main room; other rooms keep their own theme.
        if (cameraMovement.CurrentRoom == GlobalData.CameraRoomsIndex.MAIN_ROOM)
        {
            audioController.PlayMusic(GlobalData.MusicThemesKey.PartyThemeKey);
        }
    }

    private void OnSeagullDeactivated()
    {
        GlobalData.CameraRoomsIndex currentRoom = cameraMovement.CurrentRoom;
        // Ending the party switches music only in the main room.
        if (currentRoom == GlobalData.CameraRoomsIndex.MAIN_ROOM)
        {
            audioController.PlayMusic(GlobalData.MusicThemesKey.MainThemeKey);
        }
    }
}
