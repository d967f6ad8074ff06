using Entitas;
using UnityEngine;

/// <summary>
/// Creates the core entities that ViewController shows: each gets its pool key (Prefab) first, so
/// it has a View before its Transform and the rest are added.
/// </summary>
public static class ObjectCreator
{
    /// <summary>
    /// An endless star ruler. Its depth is the whole units below START_POINT, the depth the star
    /// collector compares with the ball's.
    /// </summary>
    public static void CreateStar(CustomVector3 position)
    {
        Entity entity = CreateObject("ruler", position);
        entity.AddStarRuler(GetDepth(position));
    }

    public static void CreateChallengeStar(CustomVector3 position, bool isEnabled, int count)
    {
        Entity entity = CreateObject("challengeRuler", position);
        entity.AddChallengeStarRuler(GetDepth(position), isEnabled, count);
    }

    public static void CreateCheckpoint(CustomVector3 position, int id, int distance, int reward)
    {
        Entity entity = CreateObject("checkpoint", position);
        entity.AddCheckpoint(id, distance, reward);
    }

    /// <summary>
    /// A piece of a level or of a saved run, moved down by offsetY and, when mirrored, flipped
    /// left to right. Plain pieces are clickable; the objective becomes the target. Both wait for
    /// GravitySystem to wake them.
    /// </summary>
    public static void CreatePiece(PieceData data, float offsetY, bool isMirrored)
    {
        CustomVector3 position = new CustomVector3(data.position.x, data.position.y + offsetY, data.position.z);
        CustomVector3 scale = data.scale;
        CustomVector3 eulerAngles = data.eulerAngles;

        if (isMirrored)
        {
            position = new CustomVector3(-position.x, position.y, position.z);
            scale = new CustomVector3(-scale.x, scale.y, scale.z);
            eulerAngles = new CustomVector3(eulerAngles.x, eulerAngles.y, -eulerAngles.z);
        }

        if (data.pieceType.Equals(PieceType.OBJECTIVE))
        {
            CreateTarget(data.pieceID, position);
            Entity target = Pools.core.targetEntity;
            if (data.velocity != null)
            {
                target.AddRigidbody(data.velocity, data.angularVelocity);
            }
            return;
        }

        Entity entity = Pools.core.CreateEntity();
        entity.AddPrefab("piece" + data.pieceID);
        entity.AddTransform(position, scale, eulerAngles);
        if (data.color != null)
        {
            entity.AddColor(data.color);
        }
        if (data.velocity != null)
        {
            entity.AddRigidbody(data.velocity, data.angularVelocity);
        }
        entity.IsGravity(true);
        entity.IsClickable(true);
    }

    /// <summary>
    /// A level's pieces, stacked under the levels loaded so far (the k-th loaded level at y
    /// LEVEL_HEIGHT - k * LEVEL_HEIGHT); the level then counts as loaded.
    /// </summary>
    public static void CreateLevel(LevelData levelData, bool isMirrored)
    {
        GameStateData state = Pools.core.gameState.data;
        float offsetY = GameConfig.LEVEL_HEIGHT - state.numberOfLoadedLevels * GameConfig.LEVEL_HEIGHT;

        foreach (PieceData pieceData in levelData.pieces)
        {
            CreatePiece(pieceData, offsetY, isMirrored);
        }

        state.numberOfLoadedLevels++;
    }

    /// <summary>
    /// The ball: pool key "target" + id. It carries the skin and is the one entity that loses the
    /// game when it leaves.
    /// </summary>
    public static void CreateTarget(int id, CustomVector3 position)
    {
        Entity entity = CreateObject("target" + id, position);
        entity.IsTarget(true);
        entity.IsLoseable(true);
        entity.IsGravity(true);
        entity.IsSkin(true);
    }

    /// <summary>
    /// The challenge floor; its one-shot completion flag is cleared, as the object may be reused.
    /// </summary>
    public static void CreateGround(CustomVector3 position)
    {
        Entity entity = CreateObject("ground", position);
        entity.view.gameObject.GetComponent<Ground>().SetTriggered(false);
    }

    /// <summary>
    /// The main camera as an entity, placed CAMERA_TRACKING_POINT above the target as
    /// TargetCameraSystem keeps it. Create it after the pieces: adding it lets GravitySystem wake
    /// the pieces in view.
    /// </summary>
    public static void CreateTargetCamera()
    {
        float targetY = Pools.core.targetEntity.transform.position.y;
        CustomVector3 position = new CustomVector3(0, targetY - GameConfig.CAMERA_TRACKING_POINT, -GameConfig.LEVEL_HEIGHT);

        Camera.main.transform.position = position.ToVector3();

        Entity entity = Pools.core.CreateEntity();
        entity.AddView(Camera.main.gameObject);
        entity.AddTargetCamera(position);
    }

    private static Entity CreateObject(string prefabName, CustomVector3 position)
    {
        Entity entity = Pools.core.CreateEntity();
        entity.AddPrefab(prefabName);
        entity.AddTransform(position, new CustomVector3(1, 1, 1), new CustomVector3(0, 0, 0));
        return entity;
    }

    private static int GetDepth(CustomVector3 position)
    {
        return (int)(GameConfig.START_POINT - position.y);
    }
}
