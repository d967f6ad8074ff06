/*
 * Holds shared game constants and two setup helpers. The string constants are names for stored
 * values and analytics events; values are read and written under these exact strings, so renaming
 * one loses data already saved under the old name. The numeric constants size the camera and
 * levels and set game rules. InitializeObjectPool registers every pooled prefab under the lookup
 * names that other code passes to the pool's GetObject and ReturnObject.
 */
using UnityEngine;

public class GameConfig {

    public static readonly float ExecutionTime = 0.02f;

    /// <summary>
    /// Several of these strings, such as highscore, savegame, star, tutorial and skindata, are the
    /// same names MigrateData copies from the old store, so the two lists must stay in step.
    /// </summary>
    public static readonly string SCORE_KEY         = "score";
    public static readonly string HIGH_SCORE_KEY    = "highscore";
    public static readonly string HARD_HIGH_SCORE_KEY = "hardhighscore";
    public static readonly string SPEED_HIGH_SCORE_KEY = "speedhighscore";
    public static readonly string TUTORIAL_KEY      = "tutorial";
    public static readonly string GAME_INDEX_KEY    = "gameindex";
    public static readonly string TUTORIAL_INDEX_KEY    = "tutorialindex";
    public static readonly string TEMP_SCORE_KEY    = "tempscore";
    public static readonly string HARD_TEMP_SCORE_KEY    = "hardtempscore";
    public static readonly string SPEED_TEMP_SCORE_KEY = "speedtempscore";
    public static readonly string SAVE_GAME_KEY     = "savegame";
    public static readonly string HARD_SAVE_GAME_KEY    = "hardsavegame";
    public static readonly string SPEED_SAVE_GAME_KEY = "speedsavegame";
    /// <summary>
    /// The reward, analytics, score, tutorialindex and generatechallenge names are not among the
    /// keys MigrateData copies.
    /// </summary>
    public static readonly string REWARD_SAVE_GAME_KEY = "rewardsavegame"; 
    public static readonly string REWARD_HARD_SAVE_GAME_KEY = "rewardhardsavegame"; 
    public static readonly string REWARD_SPEED_SAVE_GAME_KEY = "rewardspeedsavegame"; 
    public static readonly string REWARD_USED_GAME_INDEX = "rewardusedgameindex"; 
    public static readonly string REWARD_USED_HARD_GAME_INDEX = "rewardusedhardgameindex"; 
    public static readonly string REWARD_USED_SPEED_GAME_INDEX = "rewardusedspeedgameindex"; 
    public static readonly string SAVE_ANALYTICS_KEY = "saveanalytics"; 
    public static readonly string HARD_SAVE_ANALYTICS_KEY    = "hardsaveanalytics";
    public static readonly string SPEED_SAVE_ANALYTICS_KEY    = "speedsaveanalytics";
    public static readonly string CURRENT_SKIN_KEY  = "currentskin";
    public static readonly string SKIN_DATA_KEY     = "skindata";
    public static readonly string STAR_KEY          = "star";
    public static readonly string CHALLENGE_DATA_KEY     = "challengedata";
    public static readonly string HARD_CHALLENGE_DATA_KEY    = "hardchallengedata";
    public static readonly string GENERATE_CHALLENGE_KEY = "generatechallenge";
    public static readonly string DAILY_CHALLENGE_KEY    = "dailychallenge";
    public static readonly string DAILY_CHALLENGE_DATA_KEY  = "dailychallengedata";
    public static readonly string NEW_DAILY_CHALLENGE_KEY = "newdailychallenge";
    public static readonly string LAST_ENDLESS_MODE_KEY = "lastendlessmodekey";
    public static readonly string LAST_HAND_SELECTED_SKIN_KEY = "lasthandselectedskin";

    public static readonly float START_POINT = 5;
    public static readonly float CAMERA_SIZE = 8f;
    public static readonly float CAMERA_TRACKING_POINT = 1;
    public static readonly float CAMERA_FOLLOW_THRESHOLD = 3.75f;
    public static readonly float LEVEL_HEIGHT = 4;
    public static readonly int OBJECT_POOL__PIECE_COUNT = 1;
    /// <summary>
    /// Evaluates to 0.15625; the 5f keeps the division in floating point, where integer 5 / 32
    /// would give 0.
    /// </summary>
    public static readonly float PIECE_STROKE_VALUE = 5f / 32;
    public static readonly float INITIAL_TARGET_POSITION = 5.33f;
    public static readonly int ITERATION_COUNT = 15;
    public static readonly float ITERATION_SIZE = 4f;
    public static readonly float INITIAL_CAMERA_POSY = 4.075501f;
    public static readonly float RULER_STAR_POSITION_X = -3.25f;

    public static readonly int MAX_LEVEL = 50;
    public static readonly int INITIAL_LEVEL = 4;
    public static readonly int numberOfLoseThreshold = 5;
    public static readonly int durationThreshold = 120;
    public static readonly int scoreThreshold = 250;
    public static readonly int REWARDED_BONUS = 30;
    public static readonly int HEAD_START_COST = 30;
    public static readonly int NUMBER_OF_TUTORIAL_STEPS = 3;
    /// <summary>
    /// ANALYTICS__HIGHSCORE shares the text "highscore" with HIGH_SCORE_KEY, but the two are
    /// separate constants, so either can change without the other.
    /// </summary>
    public static readonly string ANALYTICS__START = "start";
    public static readonly string ANALYTICS__ENDGAME = "endgame";
    public static readonly string ANALYTICS__RESTART = "restart";
    public static readonly string ANALYTICS__GAMECENTER = "gamecenter";
    public static readonly string ANALYTICS__TUTORIAL_FUNNEL = "tutorial_funnel";
    public static readonly string ANALYTICS__HIGHSCORE = "highscore";
    public static readonly string ANALYTICS__UI = "ui";
    public static readonly string ANALYTICS__SKIN = "skin";
    public static readonly string ANALYTICS__ECONOMY = "economy";
    public static readonly string ANALYTICS__SHARE = "share";
    public static readonly string ANALYTICS__CROSSPROMOTION = "crosspromotion";
    public static readonly string ANALYTICS__CROSS_PROMO_BANNER = "cross_promo_banner";
    public static readonly string ANALYTICS__PRIVACY_SETTINGS = "privacy_settings";
    
    
    /// <summary>
    /// Setting antiAliasing to 0 turns off multisample anti-aliasing for the active quality level.
    /// </summary>
    public static void ChangeQualitySettings()
    {
        QualitySettings.antiAliasing = 0;
    }

    /// <summary>
    /// Calls Init(tr) first, then registers each entry with a prefab path, the name used later with
    /// GetObject and ReturnObject, and a per-entry count: 5 per piece, 1 per explosion, 36 level
    /// buttons and 32 skin buttons. It must run before anything asks the pool for these names, such
    /// as the explosionParticles lookup in TargetParticleController.
    /// </summary>
    public static void InitializeObjectPool(Transform tr)
    {
        // INIT
        ObjectPool.GetInstance().Init(tr);
        
        // PIECE PREFABS
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece0Prefab", "piece0", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece1Prefab", "piece1", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece2Prefab", "piece2", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece3Prefab", "piece3", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece4Prefab", "piece4", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece5Prefab", "piece5", 5);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece6Prefab", "piece6", 5);
        
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece0ExplosionPrefab", "piece0Explosion", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece1ExplosionPrefab", "piece1Explosion", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece2ExplosionPrefab", "piece2Explosion", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece3ExplosionPrefab", "piece3Explosion", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece4ExplosionPrefab", "piece4Explosion", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece5ExplosionPrefab", "piece5Explosion", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Piece6ExplosionPrefab", "piece6Explosion", 1);
        
        ObjectPool.GetInstance().RegisterObject("Prefabs/Target0Prefab", "target0", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Target1Prefab", "target1", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/ExplosionParticles", "explosionParticles", 1);
        
        // TUTORIAL PREFABS
        ObjectPool.GetInstance().RegisterObject("Prefabs/TutorialHand", "tutorialHand", 1);
        ObjectPool.GetInstance().RegisterObject("Prefabs/StarPrefab", "star", 1);

        // RULER PREFABS
        ObjectPool.GetInstance().RegisterObject("Prefabs/Ruler", "ruler", 2);
        ObjectPool.GetInstance().RegisterObject("Prefabs/Checkpoint", "checkpoint", 2);
        ObjectPool.GetInstance().RegisterObject("Prefabs/ChallengeRuler", "challengeRuler", 3);

        // GROUND PREFAB
        ObjectPool.GetInstance().RegisterObject("Prefabs/Ground", "ground", 1);
        
        // BUTTON PREFABS
        ObjectPool.GetInstance().RegisterObject("Prefabs/LevelButton", "levelButton", 36);
        ObjectPool.GetInstance().RegisterObject("Prefabs/SkinButton", "skinButton", 32);
    }
    
}
