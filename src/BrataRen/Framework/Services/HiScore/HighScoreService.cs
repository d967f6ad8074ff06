namespace BrataRen.Framework.Services.HiScore
{
    /// <summary>
    /// Keeps the best score.
    /// </summary>
    public interface HighScoreService
    {
        void NewScore(int score);
        int GetHighScore();
    }
}
