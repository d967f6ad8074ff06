// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class GameStateComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public GameStateComponent gameState
        {
            get { return (GameStateComponent)entity.GetComponent(CoreComponentIds.GameState); }
        }

        public bool hasGameState
        {
            get { return entity.HasComponent(CoreComponentIds.GameState); }
        }

        public Entitas.Entity AddGameState(GameStateData newData)
        {
            var component = new GameStateComponent();
            component.data = newData;
            return entity.AddComponent(CoreComponentIds.GameState, component);
        }

        public Entitas.Entity ReplaceGameState(GameStateData newData)
        {
            var component = new GameStateComponent();
            component.data = newData;
            return entity.ReplaceComponent(CoreComponentIds.GameState, component);
        }

        public Entitas.Entity RemoveGameState()
        {
            return entity.RemoveComponent(CoreComponentIds.GameState);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity gameStateEntity
        {
            get { return pool.GetGroup(CoreMatcher.GameState).GetSingleEntity(); }
        }

        public GameStateComponent gameState
        {
            get { return pool.gameStateEntity.gameState; }
        }

        public bool hasGameState
        {
            get { return pool.gameStateEntity != null; }
        }

        public Entitas.Entity ReplaceGameState(GameStateData newData)
        {
            var entity = pool.gameStateEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddGameState(newData);
            }
            return entity.ReplaceGameState(newData);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherGameState;

    public static Entitas.IMatcher GameState
    {
        get
        {
            if (_matcherGameState == null)
            {
                _matcherGameState = Entitas.Matcher.AllOf(CoreComponentIds.GameState);
            }
            return _matcherGameState;
        }
    }
}
