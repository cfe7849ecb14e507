/*
 * Picks background music from camera room changes and seagull events, playing each theme through
 * the audio controller with a cross-fade. Start reads four singleton instances, subscribes to
 * their events and begins the main theme, so those singletons must have set their instances by
 * then; AudioController does so in its Awake. Party music only plays in the main room: activating
 * the seagull there switches to it, the reward event switches back, and returning to the main room
 * picks whichever theme fits the party trigger's state.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    CameraMovement cameraMovement;
    SeagullController seagullController;
    AudioController audioController;
    SeagullPartyTrigger partyTrigger;
    
    void Start()
    {
        seagullController = SeagullController.instance;
        cameraMovement = CameraMovement.Instance;
        audioController = AudioController.instance;
        partyTrigger = SeagullPartyTrigger.instance;

        cameraMovement.RoomChanged += OnRoomChanged;
        seagullController.SeagullActivate += OnSeagullActivated;
        // The reward event, not a separate deactivation event, is what ends the party music.
        seagullController.SeagullReward += OnSeagullDeactivated;
        
        audioController.PlayMusic(GlobalData.MusicThemesKey.MainThemeKey);
    }

    private void OnRoomChanged(int roomIndex)
    {
        switch (roomIndex)
        {
            // Any other room index keeps the current music.
            case (int)GlobalData.CameraRoomsIndex.MAIN_ROOM:
                if (partyTrigger.IsPartyActive)
                {
                    audioController.PlayMusic(GlobalData.MusicThemesKey.PartyThemeKey);
                }
                else
                {
                    audioController.PlayMusic(GlobalData.MusicThemesKey.MainThemeKey);
                }
                break;
            case (int)GlobalData.CameraRoomsIndex.FISHERMAN:
                audioController.PlayMusic(GlobalData.MusicThemesKey.FishermanThemeKey);
                break;
            case (int)GlobalData.CameraRoomsIndex.TOY_ROOM:
                audioController.PlayMusic(GlobalData.MusicThemesKey.ToyRoomKey);
                break;
        }
    }
    private void OnSeagullActivated()
    {
        if (cameraMovement.CurrentRoom == GlobalData.CameraRoomsIndex.MAIN_ROOM)
        {
            audioController.PlayMusic(GlobalData.MusicThemesKey.PartyThemeKey);
        }
    }

    private void OnSeagullDeactivated()
    {
        if (cameraMovement.CurrentRoom == GlobalData.CameraRoomsIndex.MAIN_ROOM)
        {
            audioController.PlayMusic(GlobalData.MusicThemesKey.MainThemeKey);
        }
    }
}
