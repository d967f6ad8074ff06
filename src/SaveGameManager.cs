/*
 * Stores and restores an in-progress endless game as JSON. Each of the NORMAL, HARD and SPEED
 * types has its own slot, plus a second set of slots for reward saves. The save methods pick the
 * key from the game state's type, report a high score first for NORMAL games, and log the JSON
 * they write. The load methods return null when the slot is empty, and deleting a type clears its
 * temp score, its save and its reward save together.
 */
using BrataRen.Framework.Services;
using System;
using System.Collections.Generic;
using UnityEngine;
using BrataRen.Six.Util;

/// <summary>
/// The root object is serialized whole, so the game state and the piece list land in one JSON
/// string.
/// </summary>
[Serializable]
public class GameSaveData {
    public GameStateData gameState;
    public List<PieceData> piecesData;
}

/// <summary>
/// Nested in GameSaveData and serialized with it; headStart starts as "none" on a newly built
/// instance.
/// </summary>
public class GameStateData {
    public int score;
    public int gameIndex;
    public float duration;
    public int distance;
    public int blocksDestroyed;
    public int blocksDestroyedBeforeLastCall = 0;
    public int blocksDestroyedAfterLastCall = 0;
    public int starEarn;
    public int starCount;
    public int starSpent;
    public int level;
    public int numberOfLoadedLevels;
    public bool highscoreTriggered;
    public bool lastCallTriggered;
    public int challengeStar;
    public EndlessType type;
    public string headStart = "none";

    public bool isSpeedModeActive;
    public float remainingTime;
    public int lastCheckpointID;
}

public class SaveGameManager : IProvider {

    /// <summary>
    /// Any type other than the three handled falls through and writes nothing. The high score is
    /// reported only for NORMAL games that flagged one, so HARD and SPEED scores never reach the
    /// high score manager from here.
    /// </summary>
    public void SaveGame(GameSaveData data) {

        if(data.gameState.type.Equals(EndlessType.NORMAL)) {
            if(data.gameState.highscoreTriggered) {
                GameServices.GetHighScoreManager().NewScore(data.gameState.score);
            }
            var saveData = Json.Serialize(data);
            GameServices.GetDB().SetString(GameConfig.SAVE_GAME_KEY, saveData, true);
            CustomLog.C_Debug_.Log("Normal SaveGame Data: " + saveData);
        } else if(data.gameState.type.Equals(EndlessType.HARD)) {

            var saveData = Json.Serialize(data);
            GameServices.GetDB().SetString(GameConfig.HARD_SAVE_GAME_KEY, saveData, true);
            CustomLog.C_Debug_.Log("Hard SaveGame Data: " + saveData);
        } else if(data.gameState.type.Equals(EndlessType.SPEED)) {

            var saveData = Json.Serialize(data);
            GameServices.GetDB().SetString(GameConfig.SPEED_SAVE_GAME_KEY, saveData, true);
            CustomLog.C_Debug_.Log("Speed SaveGame Data: " + saveData);
        }
    }

    /// <summary>
    /// Same routing as SaveGame but into the REWARD_ keys, so a reward save leaves the normal save
    /// in place. A NORMAL reward save also reports a flagged high score.
    /// </summary>
    public void SaveRewardGame(GameSaveData data) {
        if(data.gameState.type.Equals(EndlessType.NORMAL)) {
            if(data.gameState.highscoreTriggered) {
                GameServices.GetHighScoreManager().NewScore(data.gameState.score);
            }
            var saveData = Json.Serialize(data);
            GameServices.GetDB().SetString(GameConfig.REWARD_SAVE_GAME_KEY, saveData, true);
            CustomLog.C_Debug_.Log("Reward Normal SaveGame Data: " + saveData);
        } else if(data.gameState.type.Equals(EndlessType.HARD)) {

            var saveData = Json.Serialize(data);
            GameServices.GetDB().SetString(GameConfig.REWARD_HARD_SAVE_GAME_KEY, saveData, true);
            CustomLog.C_Debug_.Log("Reward Hard SaveGame Data: " + saveData);
        } else if(data.gameState.type.Equals(EndlessType.SPEED)) {

            var saveData = Json.Serialize(data);
            GameServices.GetDB().SetString(GameConfig.REWARD_SPEED_SAVE_GAME_KEY, saveData, true);
            CustomLog.C_Debug_.Log("Reward Speed SaveGame Data: " + saveData);
        }
    }

    /// <summary>
    /// Returns null when the type has no slot or its key is absent; otherwise the stored string
    /// goes straight to Json.Deserialize.
    /// </summary>
    public GameSaveData LoadGame(EndlessType type) {
        GameSaveData gameData = null;

        if(type.Equals(EndlessType.NORMAL)) {
            if(GameServices.GetDB().HasKey(GameConfig.SAVE_GAME_KEY)) {
                var savedData = GameServices.GetDB().GetString(GameConfig.SAVE_GAME_KEY, string.Empty);
                gameData = Json.Deserialize<GameSaveData>(savedData);
            }
        } else if(type.Equals(EndlessType.HARD)) {
            if(GameServices.GetDB().HasKey(GameConfig.HARD_SAVE_GAME_KEY)) {
                var savedData = GameServices.GetDB().GetString(GameConfig.HARD_SAVE_GAME_KEY, string.Empty);
                gameData = Json.Deserialize<GameSaveData>(savedData);
            }
        } else if(type.Equals(EndlessType.SPEED)) {
            if(GameServices.GetDB().HasKey(GameConfig.SPEED_SAVE_GAME_KEY)) {
                var savedData = GameServices.GetDB().GetString(GameConfig.SPEED_SAVE_GAME_KEY, string.Empty);
                gameData = Json.Deserialize<GameSaveData>(savedData);
            }
        }

        return gameData;
    }

    /// <summary>
    /// Reads only the reward slots that SaveRewardGame writes.
    /// </summary>
    public GameSaveData LoadRewardGame(EndlessType type) {
        GameSaveData gameData = null;

        if(type.Equals(EndlessType.NORMAL)) {
            if(GameServices.GetDB().HasKey(GameConfig.REWARD_SAVE_GAME_KEY)) {
                var savedData = GameServices.GetDB().GetString(GameConfig.REWARD_SAVE_GAME_KEY, string.Empty);
                gameData = Json.Deserialize<GameSaveData>(savedData);
            }
        } else if(type.Equals(EndlessType.HARD)) {
            if(GameServices.GetDB().HasKey(GameConfig.REWARD_HARD_SAVE_GAME_KEY)) {
                var savedData = GameServices.GetDB().GetString(GameConfig.REWARD_HARD_SAVE_GAME_KEY, string.Empty);
                gameData = Json.Deserialize<GameSaveData>(savedData);
            }
        } else if(type.Equals(EndlessType.SPEED)) {
            if(GameServices.GetDB().HasKey(GameConfig.REWARD_SPEED_SAVE_GAME_KEY)) {
                var savedData = GameServices.GetDB().GetString(GameConfig.REWARD_SPEED_SAVE_GAME_KEY, string.Empty);
                gameData = Json.Deserialize<GameSaveData>(savedData);
            }
        }

        return gameData;
    }

    /// <summary>
    /// The main save key gates the whole removal: when only a reward save exists for that type,
    /// nothing is removed.
    /// </summary>
    public void DeleteSavedGame(EndlessType type) {
        if(type.Equals(EndlessType.NORMAL)) {
            if(GameServices.GetDB().HasKey(GameConfig.SAVE_GAME_KEY)) {
                GameServices.GetDB().Remove(GameConfig.TEMP_SCORE_KEY);
                GameServices.GetDB().Remove(GameConfig.SAVE_GAME_KEY);
                GameServices.GetDB().Remove(GameConfig.REWARD_SAVE_GAME_KEY);
            }
        } else if(type.Equals(EndlessType.HARD)) {
            if(GameServices.GetDB().HasKey(GameConfig.HARD_SAVE_GAME_KEY)) {
                GameServices.GetDB().Remove(GameConfig.HARD_TEMP_SCORE_KEY);
                GameServices.GetDB().Remove(GameConfig.HARD_SAVE_GAME_KEY);
                GameServices.GetDB().Remove(GameConfig.REWARD_HARD_SAVE_GAME_KEY);
            }
        } else if(type.Equals(EndlessType.SPEED)) {
            if(GameServices.GetDB().HasKey(GameConfig.SPEED_SAVE_GAME_KEY)) {
                GameServices.GetDB().Remove(GameConfig.SPEED_TEMP_SCORE_KEY);
                GameServices.GetDB().Remove(GameConfig.SPEED_SAVE_GAME_KEY);
                GameServices.GetDB().Remove(GameConfig.REWARD_SPEED_SAVE_GAME_KEY);
            }
        }
    }

    #region IProvider
    /// <summary>
    /// Holds no state, so the provider hooks are empty.
    /// </summary>
    public void Awake() {
    }
    public void Start() {
    }
    public void Destroy() {
    }
    #endregion
}
