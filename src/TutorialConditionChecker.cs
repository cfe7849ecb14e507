/*
 * Decides whether one tutorial step should be showing and announces each change of that decision
 * to UI listeners. Once the world's saved data is loaded, Initialize resets the flag, evaluates
 * the configured condition against batch, penguin, menu, camera, puzzle and save state, and
 * subscribes to the game events that can move that condition. Every subscribed event simply
 * re-runs the evaluation, and the property setter raises OnConditionChanged only when the result
 * actually flips.
 */
using UnityEngine;

public class TutorialConditionChecker : MonoBehaviour
{
    public delegate void TutorialConditionCheckerEvent();

    /// <summary>
    /// Raised after the flag changes, and also unconditionally by Initialize; listeners read
    /// IsEnabledByCondition instead of receiving the value.
    /// </summary>
    public event TutorialConditionCheckerEvent OnConditionChanged;

    /// <summary>
    /// Chosen per instance in the inspector; it selects both the case in EvaluateCondition and the
    /// events AddListeners subscribes to.
    /// </summary>
    public TutorialCondition condition;

    bool _isEnabledByCondition = false;
    public bool IsEnabledByCondition
    {
        get
        {
            return _isEnabledByCondition;
        }
        set
        {
            // Setting the same value again is a no-op, so repeated evaluations that reach the same
            // result don't notify listeners.
            if(_isEnabledByCondition != value)
            {
                _isEnabledByCondition = value;
                if(OnConditionChanged != null)
                {
                    OnConditionChanged();
                }
            }
        }
    }
    
    

    /// <summary>
    /// Recomputes the flag from scratch on each call, starting from false, so any case that doesn't
    /// match leaves the step hidden. It reads myPenguinsData, so it must only run after Initialize
    /// has set that field.
    /// </summary>
    private void EvaluateCondition()
    {
        bool newValue = false;
        
        // Several cases gate on a batch id with the same pattern: the step opens once that batch
        // is emptied or any later batch is current. For example, with
        // BATCH_ID_FOR_BUY_PENGUINS_TUTORIAL at 3, batch 3 with penguins left gives false, batch 3
        // empty gives true, and batch 4 gives true.
        switch (condition)
        {
            // Import step: only during the first batch, while it still has penguins, fewer than
            // INITIAL_GRID_SIZE (7) have arrived and the scooter has arrived; at 7 arrivals the
            // merge step below takes over.
            case TutorialCondition.ImportPenguinsTutorial:
                //Importando pingüinos
                if (BatchController.instance.CurrentBatch != null && !BatchController.instance.CurrentBatch.IsEmpty() && BatchController.instance.CurrentBatch.currentBatch == FIRST_BATCH_ID && myPenguinsData.ArrivedPenguinsValue < INITIAL_GRID_SIZE && MotorScooterController.instance.IsArrived)
                {
                    newValue = true;
                }
                break;
            // Merge step: still the first batch, at least 7 arrivals, and no penguin order above 0
            // unlocked yet, so it ends as soon as any higher order is unlocked.
            case TutorialCondition.MergePenguinsTutorial:
                //Fusionar pingüinos
                if (BatchController.instance.CurrentBatch != null && BatchController.instance.CurrentBatch.currentBatch == FIRST_BATCH_ID && myPenguinsData.ArrivedPenguinsValue >= INITIAL_GRID_SIZE && myPenguinsData.MaxUnlockedPenguinOrder <= FIRST_PENGUIN_ORDER)
                {
                    newValue = true;
                }
                break;
            // Store step: no penguin bought yet, the batch gate at 3 passed, and the store screen
            // not open; once the store opens, the buy step takes over.
            case TutorialCondition.OpenPenguinStoreTutorial:
                //Abrir tienda
                if (myPenguinsData.BoughtPenguinsValue <= 0 && BatchController.instance.CurrentBatch != null && (
                    (BatchController.instance.CurrentBatch.currentBatch == BATCH_ID_FOR_BUY_PENGUINS_TUTORIAL && BatchController.instance.CurrentBatch.IsEmpty()) ||
                    BatchController.instance.CurrentBatch.currentBatch > BATCH_ID_FOR_BUY_PENGUINS_TUTORIAL))
                {
                    if (!MenuController.instance.IsScreenShowingById(MenuScreenId.PenguinStoreUI))
                    {
                        newValue = true;
                    }
                }
                break;
            // Shows only while the store screen is open and nothing has been bought; unlike the
            // store step it has no batch gate.
            case TutorialCondition.BuyPenguinTutorial:
                //Comprar pingüino
                if (myPenguinsData.BoughtPenguinsValue <= 0 && MenuController.instance.IsScreenShowingById(MenuScreenId.PenguinStoreUI))
                {
                    newValue = true;
                }
                break;
            // The menu step has two routes, both only while the menu is closed. The first needs a
            // pending puzzle piece with none unlocked. The second is gated at batch 7 and needs
            // the player outside the fisherman room, with the fisherman never used.
            case TutorialCondition.OpenMenuTutorial:
                //Abriendo menú
                if (!MenuController.instance.IsScreenShowingById(MenuScreenId.MenuUI))
                {
                    if (PuzzleController.instance.PuzzleData.GetPendingPiecesAmount() > 0 &&
                        (PuzzleController.instance.PuzzleData.GetUnlockedPiecesAmount() <= 0))
                    {
                        newValue = true;
                    }
                    else if (CameraMovement.Instance.CurrentRoom != GlobalData.CameraRoomsIndex.FISHERMAN && !SaveManager.Instance.LoadHasUsedFisherman() && BatchController.instance.CurrentBatch != null
                        && (
                        (BatchController.instance.CurrentBatch.currentBatch == BATCH_ID_FOR_FISHERMAN_TUTORIAL && BatchController.instance.CurrentBatch.IsEmpty()) ||
                        BatchController.instance.CurrentBatch.currentBatch > BATCH_ID_FOR_FISHERMAN_TUTORIAL))
                    {
                        newValue = true;
                    }
                }
                break;
            // Enter, then use, the fisherman: the first step needs the menu open outside the
            // fisherman room, the second needs the camera in that room, and both end once the save
            // records the fisherman as used.
            case TutorialCondition.EnterFishermanTutorial:
                //Entrar al muelle
                if (MenuController.instance.IsScreenShowingById(MenuScreenId.MenuUI) && CameraMovement.Instance.CurrentRoom != GlobalData.CameraRoomsIndex.FISHERMAN && !SaveManager.Instance.LoadHasUsedFisherman())
                {
                    newValue = true;
                }
                break;
            case TutorialCondition.FishermanTutorial:
                //Usando el muelle
                if (CameraMovement.Instance.CurrentRoom == GlobalData.CameraRoomsIndex.FISHERMAN && !SaveManager.Instance.LoadHasUsedFisherman())
                {
                    newValue = true;
                }
                break;
            // The visitors book, puzzle card and unlock steps form a chain. Each needs the
            // previous screen open and its own screen closed, all while some piece is pending and
            // none is unlocked.
            case TutorialCondition.OpenVisitorsBookTutorial:
                //Abrir pingudex
                if (MenuController.instance.IsScreenShowingById(MenuScreenId.MenuUI)
                    && !MenuController.instance.IsScreenShowingById(MenuScreenId.PingudexUI)
                    && (PuzzleController.instance.PuzzleData.GetPendingPiecesAmount() > 0 && (PuzzleController.instance.PuzzleData.GetUnlockedPiecesAmount() <= 0)))
                {
                    newValue = true;
                }
                break;
            case TutorialCondition.OpenPuzzleCardTutorial:
                //Abrir puzle
                if (MenuController.instance.IsScreenShowingById(MenuScreenId.PingudexUI)
                    && !MenuController.instance.IsScreenShowingById(MenuScreenId.PuzzleCardUI)
                    && (PuzzleController.instance.PuzzleData.GetPendingPiecesAmount() > 0 && (PuzzleController.instance.PuzzleData.GetUnlockedPiecesAmount() <= 0)))
                {
                    newValue = true;
                }
                break;
            case TutorialCondition.UnlockPuzzlePieceTutorial:
                //Usar puzzle
                if (MenuController.instance.IsScreenShowingById(MenuScreenId.PuzzleCardUI)
                    && (PuzzleController.instance.PuzzleData.GetPendingPiecesAmount() > 0 && (PuzzleController.instance.PuzzleData.GetUnlockedPiecesAmount() <= 0)))
                {
                    newValue = true;
                }
                break;
            case TutorialCondition.ActivateBuyPenguinsButton:
                //Activar botón de la tienda
                if (BatchController.instance.CurrentBatch != null &&
                    (
                        (BatchController.instance.CurrentBatch.currentBatch == BATCH_ID_FOR_BUY_PENGUINS_TUTORIAL && BatchController.instance.CurrentBatch.IsEmpty()) ||
                        BatchController.instance.CurrentBatch.currentBatch > BATCH_ID_FOR_BUY_PENGUINS_TUTORIAL
                    ))
                {
                    newValue = true;
                }
                break;
            case TutorialCondition.ActivateMenuButton:
                //Activar botón del menú
                if (BatchController.instance.CurrentBatch != null &&
                    (
                        (BatchController.instance.CurrentBatch.currentBatch == BATCH_ID_FOR_FISHERMAN_TUTORIAL && BatchController.instance.CurrentBatch.IsEmpty()) ||
                        BatchController.instance.CurrentBatch.currentBatch > BATCH_ID_FOR_FISHERMAN_TUTORIAL
                    ))
                {
                    newValue = true;
                }
                break;
            // Unlike the other button gates, this uses >= with no emptiness check, so the button
            // appears as soon as batch 11 starts, provided any puzzle piece is pending or
            // unlocked.
            case TutorialCondition.ActivateVisitorsBookButton:
                //Activar botón del libro de visitas
                if (BatchController.instance.CurrentBatch != null && BatchController.instance.CurrentBatch.currentBatch >= BATCH_ID_FOR_PUZZLE_PIECE_TUTORIAL)
                {
                    if(PuzzleController.instance.PuzzleData.GetPendingPiecesAmount() > 0 ||
                       PuzzleController.instance.PuzzleData.GetUnlockedPiecesAmount() > 0)
                    {
                        newValue = true;
                    }
                }
                break;
            case TutorialCondition.ActivateToysButton:
                //Activar botón de los juguetes
                if (BatchController.instance.CurrentBatch != null &&
                    (
                        (BatchController.instance.CurrentBatch.currentBatch == BATCH_ID_FOR_TOYS_TUTORIAL && BatchController.instance.CurrentBatch.IsEmpty()) ||
                        BatchController.instance.CurrentBatch.currentBatch > BATCH_ID_FOR_TOYS_TUTORIAL
                    ))
                {
                    newValue = true;
                }
                break;
            case TutorialCondition.ActivateRoulette:
                //Activar botón de la ruleta
                if (BatchController.instance.CurrentBatch != null &&
                    (
                        (BatchController.instance.CurrentBatch.currentBatch == BATCH_ID_FOR_ROULETTE && BatchController.instance.CurrentBatch.IsEmpty()) ||
                        BatchController.instance.CurrentBatch.currentBatch > BATCH_ID_FOR_ROULETTE
                    ))
                {
                    newValue = true;
                }
                break;
            // BATCH_ID_FOR_MISSIONS resolves to 19 through the seagull and golden fish constants,
            // and the button shows from the start of that batch.
            case TutorialCondition.ActivateMissions:
                //Activar botón de las misiones
                if (BatchController.instance.CurrentBatch != null &&
                        BatchController.instance.CurrentBatch.currentBatch >= BATCH_ID_FOR_MISSIONS
                    )
                {
                    newValue = true;
                }
                break;
            // These two conditions never set newValue, so they always evaluate to false.
            case TutorialCondition.AccelerateBatchTutorial:
                break;
            case TutorialCondition.EnterToysTutorial:
                break;
        }

        // Goes through the property rather than the field, so listeners hear only about a real
        // flip.
        IsEnabledByCondition = newValue;
    }

    void Initialize()
    {
        // Cached here because EvaluateCondition reads it on every call; it is refreshed each time
        // Initialize runs.
        myPenguinsData = GameDataManager.Instance.GetWorldSavedData().PenguinsData;

        // Writing the field directly and firing the event unconditionally forces listeners back to
        // hidden even when the flag was already false. The evaluation below may then turn it on
        // again.
        _isEnabledByCondition = false;
        if (OnConditionChanged != null)
        {
            OnConditionChanged();
        }

        EvaluateCondition();
        // Subscribes only to the events that can change this condition, and only the first time,
        // though every world load initializes again; a condition with no matching event keeps its
        // first result.
        if (!initialized) AddListeners();
        initialized = true;
    }

    private void Start()
    {
        // If the world finished loading before this Start, initialize now. Otherwise wait for the
        // loading event, which stays subscribed until OnDestroy, so each later end of loading runs
        // Initialize again.
        if(GameDataManager.Instance.LoadedWorldData)
        {
            Initialize();
        }
        else
        {
            GameDataManager.OnEndLoadingWorld += Initialize;
        }
    }

    /// <summary>
    /// The singletons' events go with the scene; OnDestroy unsubscribes the static ones.
    /// </summary>
    void AddListeners()
    {
        // The subscriptions below route each condition only to the events that can change its
        // inputs; for example, penguin spawns re-check the import, merge and buy steps.
        if(condition == TutorialCondition.ImportPenguinsTutorial || condition == TutorialCondition.MergePenguinsTutorial || condition == TutorialCondition.BuyPenguinTutorial)
        {
            PingusManager.Instance.OnPenguinSpawn += OnPenguinSpawn;
        }
        if (condition == TutorialCondition.ImportPenguinsTutorial)
        {
            MotorScooterController.instance.OnMotorScooterFinishArrive += OnMotorScooterEvent;
        }
        if (condition == TutorialCondition.OpenPenguinStoreTutorial || condition == TutorialCondition.ActivateBuyPenguinsButton || condition == TutorialCondition.OpenMenuTutorial || condition == TutorialCondition.ActivateMenuButton)
        {
            MotorScooterController.instance.OnMotorScooterFinishExit += OnMotorScooterEvent;
        }
        if (condition == TutorialCondition.OpenPenguinStoreTutorial || condition == TutorialCondition.BuyPenguinTutorial || condition == TutorialCondition.EnterFishermanTutorial || condition == TutorialCondition.OpenMenuTutorial || condition == TutorialCondition.OpenVisitorsBookTutorial || condition == TutorialCondition.OpenPuzzleCardTutorial || condition == TutorialCondition.ActivateVisitorsBookButton || condition == TutorialCondition.UnlockPuzzlePieceTutorial || condition == TutorialCondition.EnterToysTutorial || condition == TutorialCondition.ActivateToysButton || condition == TutorialCondition.ActivateRoulette || condition == TutorialCondition.ActivateMissions)
        {
            // Both showing a screen and going back change which screens are open, which the
            // menu-based steps read.
            MenuSystem.OnShowedScreen += OnMenuSystemEvent;
            MenuSystem.OnGoBack += OnMenuSystemEvent;
        }
        if(condition == TutorialCondition.FishermanTutorial)
        {
            CameraMovement.Instance.RoomChanged += OnRoomChanged;
        }
        if (condition == TutorialCondition.FishermanTutorial)
        {
            FishermanController.instance.OnFishermanStartFishing += OnFishermanStartFishing;
        }
        if (condition == TutorialCondition.OpenMenuTutorial || condition == TutorialCondition.UnlockPuzzlePieceTutorial)
        {
            PuzzleController.instance.PuzzlePiecePending += OnPuzzlePiecePending;
            PuzzleController.instance.PuzzlePieceUnlocked += OnPuzzlePieceUnlocked;
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so these run whichever listeners
        // the condition subscribed to.
        GameDataManager.OnEndLoadingWorld -= Initialize;
        MenuSystem.OnShowedScreen -= OnMenuSystemEvent;
        MenuSystem.OnGoBack -= OnMenuSystemEvent;
    }

    /// <summary>
    /// Each handler ignores its arguments and re-runs the full evaluation.
    /// </summary>
    void OnMotorScooterEvent()
    {
        EvaluateCondition();
    }

    void OnPenguinSpawn(int order, SpawnType spawnType, MergeableType mergeableType)
    {
        EvaluateCondition();
    }

    void OnMenuSystemEvent()
    {
        EvaluateCondition();
    }

    private void OnRoomChanged(int roomIndex)
    {
        EvaluateCondition();
    }

    private void OnFishermanStartFishing()
    {
        EvaluateCondition();
    }

    private void OnPuzzlePiecePending(int pendingPieces)
    {
        EvaluateCondition();
    }

    private void OnPuzzlePieceUnlocked()
    {
        EvaluateCondition();
    }

    //Constantes
    public const int INITIAL_GRID_SIZE = 7;
    /// <summary>
    /// Batch ids and counts the conditions compare against. The seagull, golden fish and missions
    /// ids share the value 19, and the roulette comes one batch later.
    /// </summary>
    public const int FIRST_BATCH_ID = 1;
    public const int FIRST_PENGUIN_ORDER = 0;
    public const int BATCH_ID_FOR_BUY_PENGUINS_TUTORIAL = 3;
    public const int BATCH_ID_FOR_FISHERMAN_TUTORIAL = 7;
    public const int BATCH_ID_FOR_PUZZLE_PIECE_TUTORIAL = 11;
    public const int BATCH_ID_FOR_TOYS_TUTORIAL = 15;
    public const int BATCH_ID_FOR_SEAGULL = 19;
    public const int BATCH_ID_FOR_GOLDEN_FISH = BATCH_ID_FOR_SEAGULL;
    public const int BATCH_ID_FOR_MISSIONS = BATCH_ID_FOR_GOLDEN_FISH;
    public const int BATCH_ID_FOR_ROULETTE = 20;

    /// <summary>
    /// Penguin arrival, purchase and unlocked-order counters read by the penguin steps.
    /// </summary>
    SaveGame.PenguinsData myPenguinsData;
    bool initialized = false;
}
