namespace BrataRen.Framework.Services.GameService
{
    /// <summary>
    /// The sign-in and leaderboard service.
    /// </summary>
    public interface IGameService : IProvider
    {
        bool isAuthenticated { get; }

        void Authenticate();

        void PostScore(long score);
        void ShowLeaderboard();
    }
}
