// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

/// <summary>
/// Wraps a GameStateData value in a component held on one entity per pool. It is read and written
/// through the pool accessors below.
/// </summary>
public static class GameStateComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public GameStateComponent gameState => (GameStateComponent)entity.GetComponent(CoreComponentIds.GameState);
        // Each call wraps newData in a new component. Replace attaches that new wrapper instead of
        // altering the one already on the entity.
        public Entitas.Entity AddGameState(GameStateData newData) => entity.AddComponent(CoreComponentIds.GameState, new GameStateComponent { data = newData });
        public Entitas.Entity ReplaceGameState(GameStateData newData) => entity.ReplaceComponent(CoreComponentIds.GameState, new GameStateComponent { data = newData });
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity gameStateEntity => pool.GetGroup(CoreMatcher.GameState).GetSingleEntity();
        // Reads through gameStateEntity without a null check, so the state entity must already
        // exist.
        public GameStateComponent gameState => pool.gameStateEntity.gameState;

        // Creates the state entity on first use. After that it replaces the component on the
        // existing entity, so the pool keeps exactly one game-state entity as long as all writes
        // go through here.
        public Entitas.Entity ReplaceGameState(GameStateData newData)
        {
            var entity = pool.gameStateEntity;
            return entity == null ? pool.CreateEntity().AddGameState(newData) : entity.ReplaceGameState(newData);
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher GameState { get; } = Entitas.Matcher.AllOf(CoreComponentIds.GameState);
}
