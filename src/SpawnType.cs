/// <summary>
/// How a penguin appeared: from a batch, bought in the store, or made by merging.
/// </summary>
public enum SpawnType { Batch, Store, Merge }
