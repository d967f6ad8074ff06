// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class StartBoosterComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public StartBoosterComponent startBooster
        {
            get { return (StartBoosterComponent)entity.GetComponent(CoreComponentIds.StartBooster); }
        }

        public bool hasStartBooster
        {
            get { return entity.HasComponent(CoreComponentIds.StartBooster); }
        }

        public Entitas.Entity AddStartBooster(int newIteration)
        {
            var component = new StartBoosterComponent();
            component.iteration = newIteration;
            return entity.AddComponent(CoreComponentIds.StartBooster, component);
        }

        public Entitas.Entity ReplaceStartBooster(int newIteration)
        {
            var component = new StartBoosterComponent();
            component.iteration = newIteration;
            return entity.ReplaceComponent(CoreComponentIds.StartBooster, component);
        }

        public Entitas.Entity RemoveStartBooster()
        {
            return entity.RemoveComponent(CoreComponentIds.StartBooster);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity startBoosterEntity
        {
            get { return pool.GetGroup(CoreMatcher.StartBooster).GetSingleEntity(); }
        }

        public StartBoosterComponent startBooster
        {
            get { return pool.startBoosterEntity.startBooster; }
        }

        public bool hasStartBooster
        {
            get { return pool.startBoosterEntity != null; }
        }

        public Entitas.Entity ReplaceStartBooster(int newIteration)
        {
            var entity = pool.startBoosterEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddStartBooster(newIteration);
            }
            return entity.ReplaceStartBooster(newIteration);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherStartBooster;

    public static Entitas.IMatcher StartBooster
    {
        get
        {
            if (_matcherStartBooster == null)
            {
                _matcherStartBooster = Entitas.Matcher.AllOf(CoreComponentIds.StartBooster);
            }
            return _matcherStartBooster;
        }
    }
}
