using System.Collections.Generic;
using Entitas;

/// <summary>
/// Destroys the pieces that Border marked as fallen; their objects go back to the pool.
/// </summary>
public class RemoveFallenObjectSystem : IReactiveSystem
{
    public TriggerOnEvent trigger
    {
        get
        {
            return CoreMatcher.Fallen.OnEntityAdded();
        }
    }

    public void Execute(List<Entity> entities)
    {
        foreach (var entity in entities)
        {
            // A piece may have exploded after it fell and before this step.
            if (Pools.core.HasEntity(entity))
            {
                Pools.core.DestroyEntity(entity);
            }
        }
    }
}
