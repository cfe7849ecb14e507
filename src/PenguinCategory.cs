/// <summary>
/// Penguin categories; each PenguinSO and each puzzle names one.
/// </summary>
public enum PenguinCategory { None, Classic, Explorer }
