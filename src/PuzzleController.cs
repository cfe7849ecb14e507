/*
 * Keeps one puzzle per penguin category, each with a total piece count. A reward makes a piece
 * pending in a random eligible puzzle, and UnlockPendingPiece later moves a pending piece to
 * unlocked for a given category. PuzzlePiecePending carries the total pending across all puzzles,
 * and MissionsManager counts it as progress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One puzzle per penguin category; pieces become pending as rewards and are then unlocked.
/// </summary>
public class PuzzleController : MonoBehaviour
{
    public static PuzzleController instance;

    [Serializable]
    public class Puzzle
    {
        public PenguinCategory category;
        public int pieces;
        public int pendingPieces;
        public int unlockedPieces;

        public bool CanNotifyPendingPieces()
        {
            return pendingPieces > 0;
        }

        public bool IsFinished()
        {
            // Pending pieces count toward the total, so no more pieces can become pending than the
            // puzzle has.
            return pendingPieces + unlockedPieces >= pieces;
        }
    }

    [Serializable]
    public class PuzzlesData
    {
        public List<Puzzle> puzzles = new List<Puzzle>();

        public Puzzle GetPuzzleByCategory(PenguinCategory category)
        {
            return puzzles.Find(puzzle => puzzle.category == category);
        }

        public int GetPendingPiecesAmount()
        {
            return puzzles.Sum(puzzle => puzzle.pendingPieces);
        }

        public int GetUnlockedPiecesAmount()
        {
            return puzzles.Sum(puzzle => puzzle.unlockedPieces);
        }
    }

    public PuzzlesData PuzzleData = new PuzzlesData();

    public event Action<int> PuzzlePiecePending;
    public event Action PuzzlePieceUnlocked;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Makes a piece pending in a random unfinished puzzle whose category has an unlocked penguin.
    /// </summary>
    public void SetRandomPiecePendingByUnlockedCategories()
    {
        int maxOrder = GameDataManager.Instance.GetWorldSavedData().PenguinsData.MaxUnlockedPenguinOrder;
        // A puzzle is eligible when it is unfinished and at least one penguin in its category has
        // an order no higher than the highest unlocked. With a highest order of 4, a category
        // whose lowest order is 6 is skipped.
        var candidates = PuzzleData.puzzles.Where(puzzle => !puzzle.IsFinished() &&
            PingusManager.Instance.GetPenguinListByCategory(puzzle.category).Any(penguin => penguin.order <= maxOrder)).ToList();

        if (candidates.Count == 0)
        {
            return;
        }

        // The integer Range excludes its upper bound, so every candidate has the same chance.
        candidates[UnityEngine.Random.Range(0, candidates.Count)].pendingPieces++;
        // Passes the total pending across every puzzle, not only the one just changed.
        PuzzlePiecePending?.Invoke(PuzzleData.GetPendingPiecesAmount());
    }

    public void UnlockPendingPiece(PenguinCategory category)
    {
        var puzzle = PuzzleData.GetPuzzleByCategory(category);
        // A category with no puzzle, or one with nothing pending, leaves everything unchanged.
        if (puzzle == null || puzzle.pendingPieces <= 0)
        {
            return;
        }

        puzzle.pendingPieces--;
        puzzle.unlockedPieces++;
        PuzzlePieceUnlocked?.Invoke();
    }
}
