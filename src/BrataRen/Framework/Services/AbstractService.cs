namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Base of the framework's services; gives each a logger tagged with its name. A null name
    /// tags the log lines with the service's class name.
    /// </summary>
    public abstract class AbstractService
    {
        protected readonly ServiceLogger logger;

        protected AbstractService(string serviceName)
        {
            logger = new ServiceLogger(serviceName ?? GetType().Name);
        }
    }
}
