/*
 * A pool of spawn points: a caller takes a random one, and that point leaves the list until it is
 * handed back.
 */
using System.Collections.Generic;
using UnityEngine;

public class SparklePositions : MonoBehaviour
{
    public static SparklePositions instance;

    public List<Transform> availablePositions = new List<Transform>();

    private void Awake()
    {
        instance = this;
    }

    public bool HasAvailablePositions
    {
        get
        {
            return availablePositions.Count > 0;
        }
    }

    /// <summary>
    /// Check HasAvailablePositions first; on an empty list Random.Range(0, 0) returns 0 and
    /// indexing the list throws.
    /// </summary>
    public Transform UseRandomPosition()
    {
        var randomIndex = Random.Range(0, availablePositions.Count);
        var result = availablePositions[randomIndex];
        availablePositions.RemoveAt(randomIndex);
        return result;
    }

    public void ReturnAvailablePosition(Transform position)
    {
        availablePositions.Add(position);
    }
}
