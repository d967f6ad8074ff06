// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

/// <summary>
/// Keeps a start-booster iteration count on at most one entity per pool. Presence is checked
/// through hasStartBooster, and writes go through ReplaceStartBooster.
/// </summary>
public static class StartBoosterComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StartBoosterComponent startBooster => (StartBoosterComponent)entity.GetComponent(CoreComponentIds.StartBooster);
        // Each call stores the iteration in a new component. Replace attaches that new instance
        // instead of editing the current one.
        public Entitas.Entity AddStartBooster(int newIteration) => entity.AddComponent(CoreComponentIds.StartBooster, new StartBoosterComponent { iteration = newIteration });
        public Entitas.Entity ReplaceStartBooster(int newIteration) => entity.ReplaceComponent(CoreComponentIds.StartBooster, new StartBoosterComponent { iteration = newIteration });
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity startBoosterEntity => pool.GetGroup(CoreMatcher.StartBooster).GetSingleEntity();
        // True when any entity matches CoreMatcher.StartBooster. There is no pool-level component
        // getter here, so the value is read through startBoosterEntity.
        public bool hasStartBooster => pool.startBoosterEntity != null;

        // When no booster entity exists, one is created with the iteration, for example 1. A later
        // call with 2 updates that entity rather than making another.
        public Entitas.Entity ReplaceStartBooster(int newIteration)
        {
            var entity = pool.startBoosterEntity;
            return entity == null ? pool.CreateEntity().AddStartBooster(newIteration) : entity.ReplaceStartBooster(newIteration);
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher StartBooster { get; } = Entitas.Matcher.AllOf(CoreComponentIds.StartBooster);
}
