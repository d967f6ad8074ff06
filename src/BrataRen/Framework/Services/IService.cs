namespace BrataRen.Framework.Services
{
    /// <summary>
    /// Marks a type as a service; it asks nothing of its implementers.
    /// </summary>
    public interface IService
    {
    }
}
