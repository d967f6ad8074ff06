using UnityEngine;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Writes a service's messages to the engine log, prefixed with the service's name.
    /// </summary>
    public class ServiceLogger
    {
        private readonly string _tag;

        public ServiceLogger(string serviceName)
        {
            _tag = "[" + serviceName + "] ";
        }

        public void Info(string message)
        {
            Debug.Log(_tag + message);
        }

        public void Warning(string message)
        {
            Debug.LogWarning(_tag + message);
        }
    }
}
