using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Finds a registered service by the type it was registered under. GetService of a type that
    /// nothing registered gives null (the default).
    /// </summary>
    public class ServiceLocator
    {
        private static readonly ServiceLocator _instance = new ServiceLocator();

        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public static ServiceLocator Instance
        {
            get { return _instance; }
        }

        /// <summary>
        /// Registering again under the same type replaces the earlier service.
        /// </summary>
        public void Register<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        public T GetService<T>()
        {
            object service;
            return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }
    }
}
