using System;

/// <summary>
/// The camera moves between the rooms of the park.
/// </summary>
public class CameraMovement : Singleton<CameraMovement>
{
    public GlobalData.CameraRoomsIndex CurrentRoom = GlobalData.CameraRoomsIndex.MAIN_ROOM;

    public event Action<int> RoomChanged;

    public void MoveToRoom(int roomIndex)
    {
        CurrentRoom = (GlobalData.CameraRoomsIndex)roomIndex;
        RoomChanged?.Invoke(roomIndex);
    }
}
