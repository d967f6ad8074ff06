/*
 * Creates or restores the Core game-state entity on Awake and writes snapshots of the run back
 * through the GameServices save manager. A snapshot copies the game-state data plus the transform,
 * colour and Rigidbody2D motion of each child Piece; without an OBJECTIVE piece, no snapshot is
 * made. Endless and speed modes are recognised by a sibling EndlessGameController or
 * EndlessSpeedGameController, and only those modes are ever saved. Reward saves lag one step
 * behind: each SetRewardGame call promotes the previous snapshot, and that older snapshot is what
 * pause or quit persists. IsRewardGame and SetRewardUsedGameIndex compare the game index with a
 * per-mode stored index, so a reward save is offered once per game index.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SaveGameController : MonoBehaviour
{
    /// <summary>
    /// Running counter kept under GAME_INDEX_KEY; raised by one each time a fresh game starts.
    /// </summary>
    private int gameIndex = 0;

    /// <summary>
    /// Last normal snapshot, returned by GetGameSaveData. LoadSaveGame reads into a local of the
    /// same name, so on that path this stays null until SaveGame or LoadRewardGame assigns it.
    /// </summary>
    private GameSaveData gameSaveData;
    /// <summary>
    /// Snapshot one SetRewardGame call behind the latest; SaveRewardGame persists it.
    /// </summary>
    private GameSaveData gameRewardSaveData;

    /// <summary>
    /// Most recent snapshot from SetRewardGame, promoted to gameRewardSaveData on the next call.
    /// </summary>
    private GameSaveData nextRewardSaveData;

    /// <summary>
    /// False until the first SetRewardGame call, so that call only fills nextRewardSaveData.
    /// </summary>
    private bool saveRewardData;

    private void Awake()
    {
        gameSaveData = null;
        gameRewardSaveData = null;

        saveRewardData = false;

        // Exactly one load path runs: LoadRewardGame replaces the game state directly,
        // LoadSaveGame creates a new game-state entity.
        if (Main.GetInstance().IsRewardGameLoad())
        {
            LoadRewardGame();
        }
        else
        {
            LoadSaveGame();
        }
    }

    private void LoadSaveGame()
    {
        GameSaveData gameSaveData = GameServices.GetSaveGameManager().LoadGame(Pools.ui.endlessInfo.type);

        // The entity starts with an empty GameStateData; the filled value is published by
        // ReplaceGameState at the end of the method.
        var gameStateEntity = Pools.core.CreateEntity().AddGameState(new GameStateData());

        GameStateData saveGameData = gameStateEntity.gameState.data;

        bool hasCompletedTutorial = GameServices.GetDB().GetBool(GameConfig.TUTORIAL_KEY, false);

        // Endless and speed modes share one path: resume the saved run or start a new one.
        if (GetComponent<EndlessGameController>() != null || GetComponent<EndlessSpeedGameController>() != null)
        {
            if (!hasCompletedTutorial)
            {
                // Tutorial entity starts at step 0 while the tutorial flag is unset.
                Pools.core.CreateEntity().AddTutorial(0);
            }
            // A pending tutorial discards any saved run, so the tutorial always plays on a fresh
            // game.
            if (gameSaveData == null || !hasCompletedTutorial)
            {
                gameIndex = GameServices.GetDB().GetInt(GameConfig.GAME_INDEX_KEY, 0);
                // With 4 stored, this game gets index 5, and 5 is written back before play starts.
                gameIndex += 1;                    
                GameServices.GetDB().SetInt(GameConfig.GAME_INDEX_KEY, gameIndex, false);

                Pools.ui.scoreEntity.ReplaceScore(0);

                saveGameData.score = 0;
                saveGameData.gameIndex = gameIndex;
                saveGameData.duration = 0;
                saveGameData.distance = 0;

                saveGameData.blocksDestroyed = 0;
                saveGameData.blocksDestroyedAfterLastCall = 0;
                saveGameData.blocksDestroyedBeforeLastCall = 0;

                saveGameData.starEarn = 0;
                saveGameData.starCount = 0;

                saveGameData.level = 0;
                saveGameData.numberOfLoadedLevels = 0;

                saveGameData.highscoreTriggered = false;
                saveGameData.lastCallTriggered = false;

                saveGameData.starSpent = 0;
                saveGameData.headStart = "none";
                saveGameData.type = Pools.ui.endlessInfo.type;

                saveGameData.isSpeedModeActive = false;
                saveGameData.remainingTime = 0f;
                // Endless runs start at checkpoint 1, challenges at 0.
                saveGameData.lastCheckpointID = 1;
            }
            else
            {
                // Resume: the saved state replaces the fresh one and the score entity is synced to
                // the saved score.
                saveGameData = gameSaveData.gameState;
                Pools.ui.scoreEntity.ReplaceScore(saveGameData.score);
            }

        }
        else if(GetComponent<ChallengeGameController>() != null)//Is a challenge
        {
            // Challenges never resume; they always start fresh but take their star count from the
            // challenge save.
            ChallengeSaveData challengeSaveData;

            ChallengeType type = Pools.core.challenge.type;

            if (type.Equals(ChallengeType.DAILY))
            {
                challengeSaveData = GameServices.GetDailyChallengeManager().GetDailySavedChallengeData();
            }
            else
            {
                challengeSaveData = GameServices.GetChallengeManager().GetSavedChallengeData(type);
            }

            gameIndex = GameServices.GetDB().GetInt(GameConfig.GAME_INDEX_KEY, 0);
            gameIndex += 1;
            GameServices.GetDB().SetInt(GameConfig.GAME_INDEX_KEY, gameIndex, false);

            saveGameData.score = 0;
            saveGameData.gameIndex = gameIndex;
            saveGameData.duration = 0;
            saveGameData.distance = 0;

            saveGameData.blocksDestroyed = 0;
            saveGameData.blocksDestroyedAfterLastCall = 0;
            saveGameData.blocksDestroyedBeforeLastCall = 0;

            saveGameData.starEarn = 0;
            // The dictionary key joins "challenge" and the challenge id, e.g. id 3 reads key
            // "challenge3".
            saveGameData.starCount = challengeSaveData.data["challenge" + Pools.core.challenge.data.id];

            saveGameData.level = Pools.core.challenge.data.id;
            saveGameData.numberOfLoadedLevels = 0;

            saveGameData.highscoreTriggered = false;
            saveGameData.lastCallTriggered = false;

            saveGameData.starSpent = 0;
            saveGameData.headStart = "none";
            // NONE keeps challenge state apart from the endless types used for save lookups.
            saveGameData.type = EndlessType.NONE;

            saveGameData.isSpeedModeActive = false;
            saveGameData.remainingTime = 0f;
            saveGameData.lastCheckpointID = 0;
        }

        // If neither mode controller is present, the entity receives the untouched default
        // GameStateData.
        gameStateEntity.ReplaceGameState(saveGameData);
    }
    private void OnApplicationPause(bool isPaused)
    {
        if (isPaused)
        {
            // On pause the reward snapshot is written first; on quit the order is reversed. Either
            // way both writes happen.
            SaveRewardGame();
            SaveAndCheckEndGame();
        }
    }

    private void OnApplicationQuit()
    {
        SaveAndCheckEndGame();
        SaveRewardGame();
    }

    public void SaveGame()
    {
        if (GetComponent<EndlessGameController>() != null || GetComponent<EndlessSpeedGameController>() != null)
        {
            // GetGameData returns null when no objective piece exists, and that null is passed on
            // to the save manager and kept here.
            gameSaveData = GetGameData();
            GameServices.GetSaveGameManager().SaveGame(gameSaveData);
        }
    }

    public void SaveAndCheckEndGame()
    {
        if(GetComponent<EndlessGameController>() != null || GetComponent<EndlessSpeedGameController>() != null)
        {
            // After the last call is triggered, nothing is saved or deleted here.
            if (!Pools.core.gameState.data.lastCallTriggered)
            {
                // The target's x offset is tested as an absolute value, so the check treats left
                // and right alike. Inside the threshold the run is saved for resuming; outside it
                // the stored game is deleted and an endless game-over event is sent with false.
                if (Math.Abs(Pools.core.targetEntity.view.transform.position.x) < GameConfig.CAMERA_FOLLOW_THRESHOLD)
                {
                    GameServices.GetSaveGameManager().SaveGame(GetGameData());
                }
                else
                {
                    GameServices.GetSaveGameManager().DeleteSavedGame(Pools.ui.endlessInfo.type);
                    GameServices.GetEventManager().SendEndlessGameOver(false);
                }
            }
        }                          
    }

    public void SetRewardGame()
    {
        if(GetComponent<EndlessGameController>() != null || GetComponent<EndlessSpeedGameController>() != null)
        {
            // Trace: first call stores A in next and sets the flag; second call moves A to the
            // reward slot and stores B; a third moves B and stores C.
            if (saveRewardData)
            {
                gameRewardSaveData = nextRewardSaveData;
                nextRewardSaveData = GetGameData();
            }
            else
            {
                nextRewardSaveData = GetGameData();
                saveRewardData = true;
            }
        }           
    }

    public void SaveRewardGame()
    {
        if (GetComponent<EndlessGameController>() != null || GetComponent<EndlessSpeedGameController>() != null)
        {
            // Before the second SetRewardGame call this slot is null and nothing is written.
            if (gameRewardSaveData != null)
            {
                GameServices.GetSaveGameManager().SaveRewardGame(gameRewardSaveData);
            }
        }
    }

    public void LoadRewardGame()
    {
        // Expects a reward save to exist for the current endless type, since its gameState is read
        // unguarded.
        GameSaveData loadedGameSaveData = GameServices.GetSaveGameManager().LoadRewardGame(Pools.ui.endlessInfo.type);
        gameSaveData = GameServices.GetSaveGameManager().LoadGame(Pools.ui.endlessInfo.type);

        if (gameSaveData != null)
        {
            // When a normal save exists, its duration, game index, score and star counters
            // override the reward snapshot, so only the rest of the state and the pieces come from
            // the reward save.
            loadedGameSaveData.gameState.duration = gameSaveData.gameState.duration;
            loadedGameSaveData.gameState.gameIndex = gameSaveData.gameState.gameIndex;
            loadedGameSaveData.gameState.score = gameSaveData.gameState.score;
            loadedGameSaveData.gameState.starCount = gameSaveData.gameState.starCount;
            loadedGameSaveData.gameState.starEarn = gameSaveData.gameState.starEarn;
            loadedGameSaveData.gameState.starSpent = gameSaveData.gameState.starSpent;
        }

        // Publishes the merged state to the Core game-state entity.
        Pools.core.ReplaceGameState(loadedGameSaveData.gameState);

        gameSaveData = loadedGameSaveData;
        // The merged snapshot becomes the normal save, replacing the one just read.
        GameServices.GetSaveGameManager().SaveGame(loadedGameSaveData);
    }

    public GameSaveData GetGameSaveData()
    {
        // Null until a save or reward load has set it.
        return gameSaveData;
    }


    public bool IsRewardGame()
    {
        EndlessType type = Pools.ui.endlessInfo.type;

        int currentIndex = Pools.core.gameStateEntity.gameState.data.gameIndex;

        // Trace: used index stored as 7 and current 8 gives true; after SetRewardUsedGameIndex
        // stores 8, it stays false until index 9. A missing used index reads as -1, so any index
        // of 0 or more passes. Types other than NORMAL, HARD and SPEED always return false.
        if (type.Equals(EndlessType.NORMAL) && GameServices.GetDB().HasKey(GameConfig.REWARD_SAVE_GAME_KEY) && currentIndex  > GameServices.GetDB().GetInt(GameConfig.REWARD_USED_GAME_INDEX, -1))
        {
            return true;
        }
        else if (type.Equals(EndlessType.HARD) && GameServices.GetDB().HasKey(GameConfig.REWARD_HARD_SAVE_GAME_KEY) && currentIndex > GameServices.GetDB().GetInt(GameConfig.REWARD_USED_HARD_GAME_INDEX, -1))
        {
            return true;
        }
        else if (type.Equals(EndlessType.SPEED) && GameServices.GetDB().HasKey(GameConfig.REWARD_SPEED_SAVE_GAME_KEY) && currentIndex > GameServices.GetDB().GetInt(GameConfig.REWARD_USED_SPEED_GAME_INDEX, -1))
        {
            return true;
        }

        return false;

    }

    public void SetRewardUsedGameIndex()
    {
        int currentIndex = Pools.core.gameStateEntity.gameState.data.gameIndex;

        EndlessType type = Pools.ui.endlessInfo.type;           

        // The used index is recorded only when a reward save key exists for the current mode.
        if (type.Equals(EndlessType.NORMAL) && GameServices.GetDB().HasKey(GameConfig.REWARD_SAVE_GAME_KEY))
        {
            GameServices.GetDB().SetInt(GameConfig.REWARD_USED_GAME_INDEX, currentIndex, false);
        }
        else if (type.Equals(EndlessType.HARD) && GameServices.GetDB().HasKey(GameConfig.REWARD_HARD_SAVE_GAME_KEY))
        {
            GameServices.GetDB().SetInt(GameConfig.REWARD_USED_HARD_GAME_INDEX, currentIndex, false);
        }
        else if (type.Equals(EndlessType.SPEED) && GameServices.GetDB().HasKey(GameConfig.REWARD_SPEED_SAVE_GAME_KEY))
        {
            GameServices.GetDB().SetInt(GameConfig.REWARD_USED_SPEED_GAME_INDEX, currentIndex, false);
        }

    }

    private GameSaveData GetGameData()
    {
        int objectiveCount = 0;

        GameSaveData saveGameData = new GameSaveData();
        saveGameData.gameState = new GameStateData();
        saveGameData.piecesData = new List<PieceData>();

        // Fields are copied one by one from the live game-state entity into a new GameStateData.
        saveGameData.gameState.score = Pools.core.gameStateEntity.gameState.data.score;
        saveGameData.gameState.gameIndex = Pools.core.gameStateEntity.gameState.data.gameIndex;
        saveGameData.gameState.duration = Pools.core.gameStateEntity.gameState.data.duration;
        saveGameData.gameState.distance = Pools.core.gameStateEntity.gameState.data.distance;

        saveGameData.gameState.blocksDestroyed = Pools.core.gameStateEntity.gameState.data.blocksDestroyed;
        saveGameData.gameState.blocksDestroyedBeforeLastCall = Pools.core.gameStateEntity.gameState.data.blocksDestroyedBeforeLastCall;
        saveGameData.gameState.blocksDestroyedAfterLastCall = Pools.core.gameStateEntity.gameState.data.blocksDestroyedAfterLastCall;

        saveGameData.gameState.starEarn = Pools.core.gameStateEntity.gameState.data.starEarn;
        saveGameData.gameState.starCount = Pools.core.gameStateEntity.gameState.data.starCount;

        saveGameData.gameState.starSpent = Pools.core.gameStateEntity.gameState.data.starSpent;

        saveGameData.gameState.level = Pools.core.gameStateEntity.gameState.data.level;
        saveGameData.gameState.numberOfLoadedLevels = Pools.core.gameStateEntity.gameState.data.numberOfLoadedLevels;

        saveGameData.gameState.highscoreTriggered = Pools.core.gameStateEntity.gameState.data.highscoreTriggered;
        saveGameData.gameState.lastCallTriggered = Pools.core.gameStateEntity.gameState.data.lastCallTriggered;

        saveGameData.gameState.headStart = Pools.core.gameStateEntity.gameState.data.headStart;

        saveGameData.gameState.challengeStar = Pools.core.gameStateEntity.gameState.data.challengeStar;

        saveGameData.gameState.type = Pools.core.gameStateEntity.gameState.data.type;
        saveGameData.gameState.isSpeedModeActive = Pools.core.gameStateEntity.gameState.data.isSpeedModeActive;
        saveGameData.gameState.remainingTime = Pools.core.gameStateEntity.gameState.data.remainingTime;
        saveGameData.gameState.lastCheckpointID = Pools.core.gameStateEntity.gameState.data.lastCheckpointID;

        List<PieceData> piecesData = new List<PieceData>();
     
        // Only direct children of this object are visited; children without a Piece component are
        // ignored.
        foreach (Transform pieceTransform in this.transform)
        {
            Piece piece = pieceTransform.GetComponent<Piece>(); 

            if (piece != null)
            {
                PieceData pieceData = new PieceData();

                pieceData.pieceID = piece.PieceId;
                pieceData.pieceType = piece.PieceType;

                pieceData.position = new CustomVector3(piece.transform.localPosition);

                pieceData.scale = new CustomVector3(piece.transform.localScale);
                pieceData.eulerAngles = new CustomVector3(piece.transform.localEulerAngles);

                if (pieceData.pieceType.Equals(PieceType.PIECE))
                {
                    // Only PIECE-type pieces record a colour; others leave it unset.
                    pieceData.color = new CustomVector3(piece.GetComponent<SpriteRenderer>().color);
                }
                
                // Each Piece child needs a Rigidbody2D for its velocity and angular velocity to be
                // read.
                pieceData.velocity = new CustomVector3(piece.GetComponent<Rigidbody2D>().velocity);
                pieceData.angularVelocity = piece.GetComponent<Rigidbody2D>().angularVelocity;

                piecesData.Add(pieceData);

                if (pieceData.pieceType.Equals(PieceType.OBJECTIVE))
                {
                    objectiveCount += 1;
                }
            }                
        }
      

        // Without any OBJECTIVE piece the whole snapshot is dropped and null is returned, which
        // SaveGame and SetRewardGame pass on unchanged.
        if (objectiveCount == 0)
        {
            return null;
        }

        saveGameData.piecesData = piecesData;

        return saveGameData;
    }
}
