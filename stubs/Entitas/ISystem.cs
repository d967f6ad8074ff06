// Replacement for the Entitas library (entity component system), written from the game's own calls.
using System.Collections.Generic;

namespace Entitas
{
    public interface ISystem
    {
    }

    public interface IInitializeSystem : ISystem
    {
        void Initialize();
    }

    public interface IExecuteSystem : ISystem
    {
        void Execute();
    }

    /// <summary>
    /// Receives the entities its trigger collected since the last run.
    /// </summary>
    public interface IReactiveExecuteSystem : ISystem
    {
        void Execute(List<Entity> entities);
    }

    /// <summary>
    /// Pool.CreateSystem wraps it in a ReactiveSystem that collects entities on the trigger.
    /// </summary>
    public interface IReactiveSystem : IReactiveExecuteSystem
    {
        TriggerOnEvent trigger { get; }
    }

    /// <summary>
    /// Pool.CreateSystem hands the pool to the system before anything else.
    /// </summary>
    public interface ISetPool
    {
        void SetPool(Pool pool);
    }
}
