/*
 * Keeps the best score in memory, loading it from the game database in Start and raising it only
 * when NewScore gets a strictly larger value. Each raise stores the value back under the same key,
 * posts it to the game service, updates the UI high-score entity if one exists, and then calls the
 * registered listeners with the new value.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services.HiScore
{
    public class HSProvider : HighScoreService, IProvider
    {
        private const string HIGH_SCORE_DB_KEY = "highscore";
        private int _highScore;
        private readonly List<Action<int>> _listeners = new List<Action<int>>();

        public HSProvider()
        {
        }

        public void Awake()
        {

        }

        public void Start()
        {
            // Until Start runs, _highScore is 0, so any positive score passed to NewScore counts
            // as a new high.
            _highScore = GameServices.GetDB().GetInt(HIGH_SCORE_DB_KEY, 0);
        }

        public void Destroy()
        {

        }

        public void NewScore(int score)
        {
            // Equal scores do nothing: with 120 stored, 120 is ignored and 121 triggers an update.
            if (score > _highScore)
            {
                UpdateHighScore(score);
            }
        }

        public int GetHighScore()
        {
            return _highScore;
        }

        public void AddListener(Action<int> listener)
        {
            // Duplicates are skipped, so each listener is called once per update.
            if (!_listeners.Contains(listener))
            {
                _listeners.Add(listener);
            }
        }

        public void RemoveListener(Action<int> listener)
        {
            if (_listeners.Contains(listener))
            {
                _listeners.Remove(listener);
            }
        }

        private void OnFacebookLogin()
        {
        }

        private void UpdateHighScore(int score)
        {
            _highScore = score;
            GameServices.GetDB().SetInt(HIGH_SCORE_DB_KEY, _highScore, true);
            GameServices.GetGameService().PostScore(score);
            if (Pools.ui.hasHighScore)
            {
                Pools.ui.highScoreEntity.ReplaceHighScore(score);
            }

            TriggerListeners();
        }

        private void TriggerListeners()
        {
            // Listeners are copied first, so a callback that adds or removes listeners doesn't
            // shift the list being walked.
            List<Action<int>> listeners = new List<Action<int>>();
            listeners.AddRange(_listeners);

            for (int i = 0; i < listeners.Count; i++)
            {
                listeners[i](_highScore);
            }
        }
    }
}
