using System;

namespace BrataRen.Framework.Services.HiScore
{
    /// <summary>
    /// Keeps the best score; listeners hear of each new best.
    /// </summary>
    public interface HighScoreService
    {
        void NewScore(int score);
        int GetHighScore();
        void AddListener(Action<int> listener);
        void RemoveListener(Action<int> listener);
    }
}
