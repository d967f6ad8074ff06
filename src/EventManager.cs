/*
 * Turns the current game state into string-keyed analytics events. These cover endless and
 * challenge starts and endings, economy, high score, UI, share, cross-promotion, purchases, store
 * funnel and restores. Endless and challenge types map to short game_t codes: "en", "hen" and
 * "sen" for endless, "dch", "ch" and "hch" for challenges. The game-over methods also report a
 * stars-earned economy event, and the endless one adds achievement progress and high score
 * tracking. Values are read from the shared Pools state and saved challenge progress at call time.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.SocialPlatforms;
using BrataRen.Framework;
using BrataRen.Framework.Services;
using System.Linq;

public class EventManager : IProvider
{
	#region Analytics events
	/// <summary>
	/// isNewGame picks "newg" or "midg" as the type. An endless type outside the three handled
	/// cases sends the event with no game_t entry. Level is always "0" for endless play.
	/// </summary>
	public void SendEndlessStart(bool isNewGame)
    {
        GameStateData dt = Pools.core.gameState.data;
        Dictionary<string, string> tracking = new Dictionary<string, string>();

        EndlessType type = Pools.ui.endlessInfo.type;
        if (isNewGame)
        {
            tracking.Add("type", "newg");
        }
        else
        {
            tracking.Add("type", "midg");
        }

        if (type.Equals(EndlessType.NORMAL))
        {
            tracking.Add("game_t", "en");
        }
        else if (type.Equals(EndlessType.HARD))
        {
            tracking.Add("game_t", "hen");
        }
        else if (type.Equals(EndlessType.SPEED))
        {
            tracking.Add("game_t", "sen");
        }

        tracking.Add("skin_id", GameServices.GetDB().GetInt(GameConfig.CURRENT_SKIN_KEY).ToString());
        tracking.Add("level", "0");

        tracking.Add("star_currency", Pools.ui.star.value.ToString());

        // Each key is added exactly once, because Dictionary.Add throws on a repeated key.
        GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__START, tracking);
        
    }

    /// <summary>
    /// Challenge starts are always reported as "newg", with level set to the challenge id.
    /// </summary>
    public void SendChallengeStart()
    {
        ChallengeType type = Pools.core.challenge.type;
        GameStateData dt = Pools.core.gameState.data;

        Dictionary<string, string> tracking = new Dictionary<string, string>();
        tracking.Add("type", "newg");
        
        if (type.Equals(ChallengeType.DAILY))
        {
            tracking.Add("game_t", "dch");
        }
        else if (type.Equals(ChallengeType.NORMAL))
        {
            tracking.Add("game_t", "ch");
        }
        else if (type.Equals(ChallengeType.HARD))
        {
            tracking.Add("game_t", "hch");
        }

        tracking.Add("skin_id", GameServices.GetDB().GetInt(GameConfig.CURRENT_SKIN_KEY).ToString());
        tracking.Add("level", Pools.core.challenge.data.id.ToString());
        tracking.Add("star_currency", Pools.ui.star.value.ToString());

        GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__START, tracking);
    }

    /// <summary>
    /// isRestart chooses between the restart and end-game event names; both carry the same
    /// parameters. The challenge-only fields level and star_count are fixed at "0".
    /// </summary>
    public void SendEndlessGameOver(bool isRestart)
    {
        EndlessType type = Pools.ui.endlessInfo.type;
        GameStateData dt = Pools.core.gameState.data;
        Dictionary<string, string> tracking = new Dictionary<string, string>();

        string gameType = string.Empty;
        if (type.Equals(EndlessType.NORMAL))
        {
            gameType = "en";
        }
        else if (type.Equals(EndlessType.HARD))
        {
            gameType = "hen";
        }
        else if (type.Equals(EndlessType.SPEED))
        {
            gameType = "sen";
        }

        tracking.Add("score", dt.score.ToString());
        tracking.Add("b_destroy", dt.blocksDestroyed.ToString());
        tracking.Add("b_on_last", dt.blocksDestroyedBeforeLastCall.ToString());
        tracking.Add("b_destroy_last", dt.blocksDestroyedAfterLastCall.ToString());
        tracking.Add("duration", dt.duration.ToString());
        tracking.Add("game_t", gameType);
        tracking.Add("star_earn", dt.starEarn.ToString());
        tracking.Add("level", "0");
        tracking.Add("star_count", "0");
        tracking.Add("star_spent", dt.starSpent.ToString());
        tracking.Add("headstart_booster", dt.headStart);

		GameServices.GetAnalytics().TrackEvent(isRestart ? GameConfig.ANALYTICS__RESTART : GameConfig.ANALYTICS__ENDGAME, tracking);

        //Achievement Stars & Score;
        GameServices.GetAchievementService().SetProgress(AchievementType.SCORE, dt.score);
        // Achievement progress receives this game's score and stars earned.
        GameServices.GetAchievementService().SetProgress(AchievementType.STAR, dt.starEarn);



        // High score tracking runs only when this game set a high score, and SendHighScore checks
        // the flag again.
        if (dt.highscoreTriggered)
        {
            SendHighScore();
        }

        // Reports stars earned this game, tagged with the game_t code, or with an empty string for
        // an unhandled type.
        SendEconomy("earn", dt.starEarn, gameType);

    }

    public void SendChallengeOver(bool isRestart)
    {

        // Star progress comes from the daily manager for daily challenges and from the challenge
        // manager, by type, otherwise. Both keep it under "challenge" plus the id.
        ChallengeSaveData savedChallengeData = null;

        ChallengeType type = Pools.core.challenge.type;
        if (type.Equals(ChallengeType.DAILY))
        {

            savedChallengeData = GameServices.GetDailyChallengeManager().GetDailySavedChallengeData();
        }
        else
        {
            savedChallengeData = GameServices.GetChallengeManager().GetSavedChallengeData(type);
        }


        string gameType = string.Empty;
        if (type.Equals(ChallengeType.DAILY))
        {
            gameType = "dch";
        }
        else if (type.Equals(ChallengeType.NORMAL))
        {
            gameType = "ch";
        }
        else if (type.Equals(ChallengeType.HARD))
        {
            gameType = "hch";
        }

        GameStateData dt = Pools.core.gameState.data;
        Dictionary<string, string> tracking = new Dictionary<string, string>();
        // For challenges, score is sent as "0" and b_on_last carries the total blocks destroyed.
        tracking.Add("score", "0");
        tracking.Add("b_destroy", dt.blocksDestroyed.ToString());
        tracking.Add("b_on_last", dt.blocksDestroyed.ToString());								
        tracking.Add("b_destroy_last", "0");
        tracking.Add("duration", dt.duration.ToString());
        tracking.Add("game_t", gameType);
        tracking.Add("star_earn", dt.starEarn.ToString());
        tracking.Add("level", Pools.core.challenge.data.id.ToString());
        // Sends the best stored star count for this challenge id; the entry must exist in the
        // chosen save data.
        tracking.Add("star_count", savedChallengeData.data["challenge" + Pools.core.challenge.data.id].ToString());
        tracking.Add("star_spent", dt.starSpent.ToString());
        tracking.Add("headstart_booster", dt.headStart);

        GameServices.GetAnalytics().TrackEvent(isRestart ? GameConfig.ANALYTICS__RESTART : GameConfig.ANALYTICS__ENDGAME, tracking);

        SendEconomy("earn", dt.starEarn, gameType);

    }

    public void SendEconomy(string type, int value, string where)
    {
        Dictionary<string, string> economy = new Dictionary<string, string>();
        economy.Add("e_type", type);
        economy.Add("amount", value.ToString());
        economy.Add("type", where);

        GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__ECONOMY, economy);

    }

    /// <summary>
    /// Sends the score event only when highscoreTriggered is set. It submits the score to the high
    /// score manager only for NORMAL endless games, so hard and speed scores are tracked but not
    /// submitted.
    /// </summary>
    public void SendHighScore()
    {
        GameStateData dt = Pools.core.gameState.data;

        if (dt.highscoreTriggered)
        {

            Dictionary<string, string> endless = new Dictionary<string, string>();
            endless.Add("score", dt.score.ToString());

    		GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__HIGHSCORE, endless);


            if (Pools.ui.endlessInfo.type.Equals(EndlessType.NORMAL))
            {
                GameServices.GetHighScoreManager().NewScore(dt.score);
            }
        }
    }

    public void SendUI(string str)
    {
        Dictionary<string, string> ui = new Dictionary<string, string>();
        ui.Add("type", str);

		GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__UI, ui);
    }

    public void SendShare(string gameType, int type)
    {
        Dictionary<string, string> share = new Dictionary<string, string>();
        share.Add("game_t", gameType);
        share.Add("type", type.ToString());

		GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__SHARE, share);
    }

    public void SendCrossPromotion(string from, string game)
    {
        Dictionary<string, string> crosspro = new Dictionary<string, string>();
        crosspro.Add("game_t", from);
        crosspro.Add("type", game);

		GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__CROSSPROMOTION, crosspro);
    }

    /// <summary>
    /// isFirst defaults to true when the key was never stored, and this method does not change it.
    /// First throws if no store product has the given type. amount is the default price times 100,
    /// rounded, so 1.99 becomes 199.
    /// </summary>
    public void SendIAP(int productType)
    {
        var db = GameServices.GetDB();

        var isFirst = db.GetBool("is_first_purchase", true);
        var product = GameServices.GetStore().products.First(p => p.type == productType);

        GameServices.GetAnalytics().TrackEvent("iap",
            new Dictionary<string, string>
            {
            {"isFirst", isFirst ? "true" : "false"},
            {"amount", Mathf.RoundToInt(product.defaultPrice * 100).ToString()},
            {"item", product.id},
            {"game_id", db.GetInt(GameConfig.GAME_INDEX_KEY).ToString() },
            });
    }

    /// <summary>
    /// Passes both strings straight through as type and screen.
    /// </summary>
    public void SendStoreFunnel(string type, string from)
    {
        GameServices.GetAnalytics().TrackEvent("store_funnel", new Dictionary<string, string> { {"type", type}, {"screen", from} });
    }

    public void SendRestorePurchase(string type, string from)
    {
        GameServices.GetAnalytics().TrackEvent("restore_purchase", new Dictionary<string, string> { { "type", type }, { "screen", from } });
    }
    #endregion


    #region IProvider implementation

    /// <summary>
    /// These IProvider lifecycle hooks are empty. The class keeps no fields, so its methods do not
    /// depend on them running first.
    /// </summary>
    public void Awake()
    {
    }

    public void Destroy()
    {
    }

    public void Start()
    {
    }
    #endregion


}
