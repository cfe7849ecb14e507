/// <summary>
/// Kinds of mergeable object; PingusManager passes Penguin with each spawn event.
/// </summary>
public enum MergeableType { Penguin }
