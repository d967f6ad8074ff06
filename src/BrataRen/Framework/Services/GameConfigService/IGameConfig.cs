using System;

namespace BrataRen.Framework.Services.GameConfigService
{
    /// <summary>
    /// Any implementer must also implement IProvider and IService, so it can be used wherever those
    /// are expected.
    /// </summary>
    public interface IGameConfig : IProvider, IService
    {
        int GetInt(string key);
        string GetString(string key);
        bool IsReady();
        void AddReadyListener(Action callback);
        void RemoveReadyListener(Action callback);

        void OnABTestReady();
        void GetPersistedABTestValues();
    }
}
