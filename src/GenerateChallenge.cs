/*
 * Loads the bundled challenge catalog from Resources, appends randomly built challenges for a
 * range of ids, and logs the combined catalog as JSON. Start runs the load before the creation
 * because creation appends to the loaded list. Each new challenge gets random levels from 1 to
 * MAX_LEVEL minus 1 and patterns of 0 or 1.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework;
using BrataRen.Framework.Services;
using BrataRen.Six.Util;
using UnityEngine;
using Newtonsoft.Json;

public class GenerateChallenge : MonoBehaviour
{

    private ChallengeGenerator challenges = null;

    /// <summary>
    /// New ids run from startID up to endID minus 1, that is 199 to 297.
    /// </summary>
    int startID = 199;
    int endID = 298;
    // Use this for initialization
    void Start()
    {
        LoadChallenges();
        CreateChallenges();

    }

    public void LoadChallenges()
    {

        string resourceName = "ChallengeLevels/Challenges";
        TextAsset json = Resources.Load(resourceName) as TextAsset;
        // A missing resource and a failed deserialize both end with an empty ChallengeGenerator,
        // so generation still proceeds.
        if (json == null)
        {
            Debug.Log("null");
        } else
        {
            challenges = Json.Deserialize<ChallengeGenerator>(json.text);
        }

        if(challenges == null)
        {
            Debug.Log("null");
            challenges = new ChallengeGenerator();
        }
    }

    public void CreateChallenges()
    {
        for (int i = startID; i < endID; i++)
        {
            ChallengeData challengeData = new ChallengeData();
            challengeData.id = i;
            challengeData.star = 0;
            challengeData.challengePatternData = new List<ChallengePatternData>();
            // Below id 54 the pattern count grows with the id: 3 + i / 6 using integer division.
            // So id 0 gets 3 patterns and id 30 gets 8.
            if(i < 54)
            {
                for (int j = 0; j < 3 + i / 6; j++)
                {
                    ChallengePatternData challengePattern = new ChallengePatternData();
                    challengePattern.challenge = UnityEngine.Random.Range(1, GameConfig.MAX_LEVEL);
                    challengePattern.challengePattern = UnityEngine.Random.Range(0, 2);
                    challengeData.challengePatternData.Add(challengePattern);
                }
            } else
            {
                // The count is drawn once, a uniform pick from 17 to 24.
                int patternCount = UnityEngine.Random.Range(17, 25);
                for (int j = 0; j < patternCount; j++)
                {
                    ChallengePatternData challengePattern = new ChallengePatternData();
                    challengePattern.challenge = UnityEngine.Random.Range(1, GameConfig.MAX_LEVEL);
                    challengePattern.challengePattern = UnityEngine.Random.Range(0, 2);
                    challengeData.challengePatternData.Add(challengePattern);
                }
            }

            
            Debug.Log(challenges == null);
            // Challenges are added in memory; the whole catalog is logged as JSON after the loop.
            challenges.challengeData.Add(challengeData);
        }
        Debug.Log(JsonConvert.SerializeObject(challenges));
    }   
}
