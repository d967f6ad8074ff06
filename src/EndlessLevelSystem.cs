using System.Collections.Generic;
using Entitas;
using UnityEngine;

/// <summary>
/// Builds the endless well: the target, the levels stacked LEVEL_HEIGHT apart (the k-th loaded
/// level at y LEVEL_HEIGHT - k * LEVEL_HEIGHT), then the camera. Levels are picked at random and
/// loaded one level ahead of the camera's lower edge as the camera goes down. A resumed or
/// continued run gets its saved pieces back instead of a new start.
/// </summary>
public class EndlessLevelSystem : IInitializeSystem, IReactiveSystem
{
    public void Initialize()
    {
        GameStateData state = Pools.core.gameState.data;

        // SaveGameController has already put the run's state in place: a new run starts with no
        // level loaded. A continue writes its merged snapshot to the ordinary save, so both a
        // resumed and a continued run find their pieces there.
        if (state.numberOfLoadedLevels > 0)
        {
            GameSaveData saveData = GameServices.GetSaveGameManager().LoadGame(Pools.ui.endlessInfo.type);
            foreach (PieceData pieceData in saveData.piecesData)
            {
                ObjectCreator.CreatePiece(pieceData, 0, false);
            }
        }
        else
        {
            int targetId = Pools.ui.endlessInfo.type.Equals(EndlessType.HARD) ? 1 : 0;
            ObjectCreator.CreateTarget(targetId, new CustomVector3(0, GameConfig.INITIAL_TARGET_POSITION, 0));
        }
        // The continue has been taken; the next game starts from its own save again.
        Main.GetInstance().SetIsRewardLoad(false);

        LoadLevelsAhead(Pools.core.targetEntity.transform.position.y - GameConfig.CAMERA_TRACKING_POINT);
        ObjectCreator.CreateTargetCamera();
    }

    public TriggerOnEvent trigger
    {
        get
        {
            return CoreMatcher.TargetCamera.OnEntityAdded();
        }
    }

    public void Execute(List<Entity> entities)
    {
        LoadLevelsAhead(Pools.core.targetCamera.position.y);
    }

    private void LoadLevelsAhead(float cameraY)
    {
        GameStateData state = Pools.core.gameState.data;

        while (GameConfig.LEVEL_HEIGHT - state.numberOfLoadedLevels * GameConfig.LEVEL_HEIGHT > cameraY - GameConfig.CAMERA_SIZE - GameConfig.LEVEL_HEIGHT)
        {
            // GameConfig: the level range runs from INITIAL_LEVEL to MAX_LEVEL (exclusive).
            int level = Random.Range(GameConfig.INITIAL_LEVEL, GameConfig.MAX_LEVEL);
            ObjectCreator.CreateLevel(LevelManager.LoadEndlessLevel(level), false);
            state.level = level;
        }
    }
}
