/*
 * Loads the list of challenge levels from a bundled JSON resource and keeps two star records,
 * normal and hard, each stored as JSON under its own key in the game database. Init has to run
 * before anything else. It loads the level list, then for each mode reads the saved record, adds
 * any missing levels with zero stars, writes the record back and works out the last level.
 * SetChallengeData only ever raises a level's stars, and it saves at once.
 */
using UnityEngine;
using BrataRen.Framework.Services;
using BrataRen.Six.Util;

public class ChallengeManager : IProvider {

    private ChallengeGenerator challengeGenerator;
    /// <summary>
    /// Each record maps "challenge" plus a level id to the stars earned there. Three stars count as
    /// done, going by the checks against 3 below.
    /// </summary>
    private ChallengeSaveData savedChallengeData,savedHardChallengeData;

    /// <summary>
    /// Holds the id just before the first level, in list order, that has fewer than 3 stars, or the
    /// level count when every keyed level has 3.
    /// </summary>
    private int normalModeLastLevel, hardModeLastLevel;

    public ChallengeManager() { }

    public void Init() {

        LoadChallenges();
        InitializeNormalChallengeData();
        InitializeHardChallengeData();

    }

    public void LoadChallenges() {

        string path = "ChallengeLevels/Challenges";
        TextAsset textAsset = Resources.Load(path) as TextAsset;

        if (textAsset == null) {
            Debug.Log("null");
        }
        string json = textAsset.text;

        challengeGenerator = Json.Deserialize<ChallengeGenerator>(json);

        if (challengeGenerator == null) {
            Debug.Log("null");
            challengeGenerator = new ChallengeGenerator();
        }
    }

    private void InitializeNormalChallengeData() {

        if (GameServices.GetDB().HasKey (GameConfig.CHALLENGE_DATA_KEY)) {
            string json = GameServices.GetDB().GetString(GameConfig.CHALLENGE_DATA_KEY, string.Empty);
            savedChallengeData = Json.Deserialize<ChallengeSaveData>(json);
        }
        if (savedChallengeData == null) {
            savedChallengeData = new ChallengeSaveData();
        }
        // The merge runs only when the saved record has no more entries than the level list. It
        // keeps the stars already stored and adds new ids with 0.
        if (savedChallengeData.data.Count <= challengeGenerator.challengeData.Count) {
            for (int i = 0; i < challengeGenerator.challengeData.Count; i++) {
                if (!savedChallengeData.data.ContainsKey ("challenge" + challengeGenerator.challengeData [i].id)) {
                    savedChallengeData.data.Add ("challenge" + challengeGenerator.challengeData [i].id, 0);
                }
            }
            SaveChallengeData (ChallengeType.NORMAL);
        }
        // Worked example: ids 1, 2, 3 with stars 3, 3, 1 stop at id 3, so the last level is 2.
        // With stars 3, 3, 3 the loop ends with the last level at 3.
        for (int i = 0; i < challengeGenerator.challengeData.Count; i++) {
            if (savedChallengeData.data.ContainsKey ("challenge" + challengeGenerator.challengeData [i].id)) {
                if (savedChallengeData.data ["challenge" + challengeGenerator.challengeData [i].id] < 3) {
                    normalModeLastLevel = challengeGenerator.challengeData [i].id - 1;
                    break;
                }
                // This is reassigned for each keyed level with 3 stars. An early break leaves the
                // id-based value in place instead.
                normalModeLastLevel = challengeGenerator.challengeData.Count;
            }
        }
        
    }

    private void InitializeHardChallengeData() {

        if (GameServices.GetDB().HasKey (GameConfig.HARD_CHALLENGE_DATA_KEY)) {
            string json = GameServices.GetDB().GetString(GameConfig.HARD_CHALLENGE_DATA_KEY, string.Empty);
            savedHardChallengeData = Json.Deserialize<ChallengeSaveData>(json);
        }
        if (savedHardChallengeData == null) {
            savedHardChallengeData = new ChallengeSaveData();
        }
        if (savedHardChallengeData.data.Count <= challengeGenerator.challengeData.Count) {
            for (int i = 0; i < challengeGenerator.challengeData.Count; i++) {
                if (!savedHardChallengeData.data.ContainsKey ("challenge" + challengeGenerator.challengeData [i].id)) {
                    savedHardChallengeData.data.Add ("challenge" + challengeGenerator.challengeData [i].id, 0);
                }
            }
            SaveChallengeData (ChallengeType.HARD);
        }
        // Same scan as the normal mode, but reading the hard record.
        for (int i = 0; i < challengeGenerator.challengeData.Count; i++) {
            if (savedHardChallengeData.data.ContainsKey ("challenge" + challengeGenerator.challengeData [i].id)) {
                if (savedHardChallengeData.data ["challenge" + challengeGenerator.challengeData [i].id] < 3) {
                    hardModeLastLevel = challengeGenerator.challengeData [i].id - 1;
                    break;
                }
                hardModeLastLevel = challengeGenerator.challengeData.Count;
            }
        }

    }

    public int GetChallengeCount() {
        return challengeGenerator.challengeData.Count;
    }

    /// <summary>
    /// The level must already be a key in the record, or the dictionary indexer throws. A star
    /// count equal to or below the stored one changes nothing and saves nothing. A 3-star result
    /// moves the last level forward to this level without rescanning.
    /// </summary>
    public void SetChallengeData(int challengeLevel, int starCounter, ChallengeType type) {

        if (type.Equals(ChallengeType.NORMAL)) {
            if (savedChallengeData.data ["challenge" + challengeLevel] < starCounter) {
                savedChallengeData.data ["challenge" + challengeLevel] = starCounter;
                SaveChallengeData (ChallengeType.NORMAL);
                if (starCounter == 3 && challengeLevel > normalModeLastLevel) {
                    normalModeLastLevel = challengeLevel;
                }
            }
        }
        else{
            if (savedHardChallengeData.data ["challenge" + challengeLevel] < starCounter) {
                savedHardChallengeData.data ["challenge" + challengeLevel] = starCounter;
                SaveChallengeData (ChallengeType.HARD);
                if (starCounter == 3 && challengeLevel > hardModeLastLevel) {
                    hardModeLastLevel = challengeLevel;
                }
            }
        }

    }

    /// <summary>
    /// Serializes the whole record for the given mode and overwrites that mode's key. Any type
    /// other than NORMAL is treated as hard.
    /// </summary>
    public void SaveChallengeData(ChallengeType type) {

        if (type.Equals (ChallengeType.NORMAL)) {
            string json = Json.Serialize (savedChallengeData);
            GameServices.GetDB ().SetString (GameConfig.CHALLENGE_DATA_KEY, json, true);
        } else {
            string json = Json.Serialize (savedHardChallengeData);
            GameServices.GetDB ().SetString (GameConfig.HARD_CHALLENGE_DATA_KEY, json, true);
        }

    }

    public ChallengeSaveData GetSavedChallengeData(ChallengeType type) {
        
        if(type.Equals(ChallengeType.NORMAL))
            return savedChallengeData;
        return savedHardChallengeData;
    }

    /// <summary>
    /// Any type other than NORMAL returns the hard-mode value.
    /// </summary>
    public int GetLastLevel(ChallengeType type) {
        if(type.Equals(ChallengeType.NORMAL))
            return normalModeLastLevel;
        return hardModeLastLevel;
    }

    public ChallengeGenerator GetChallengeGenerator() {
        return challengeGenerator;
    }

    #region IProvider

    /// <summary>
    /// These lifecycle hooks are empty, so the real setup is done in Init.
    /// </summary>
    public void Awake() { }

    public void Start() { }

    public void Destroy() { }

    #endregion
}
