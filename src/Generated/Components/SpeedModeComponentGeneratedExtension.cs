// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

public static class SpeedModeComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public SpeedModeComponent speedMode
        {
            get { return (SpeedModeComponent)entity.GetComponent(CoreComponentIds.SpeedMode); }
        }

        public bool hasSpeedMode
        {
            get { return entity.HasComponent(CoreComponentIds.SpeedMode); }
        }

        public Entitas.Entity AddSpeedMode(bool newIsActive, float newRemainingTime, int newLastCheckPoint, int newMaxSecond)
        {
            var component = new SpeedModeComponent();
            component.isActive = newIsActive;
            component.remainingTime = newRemainingTime;
            component.lastCheckPoint = newLastCheckPoint;
            component.maxSecond = newMaxSecond;
            return entity.AddComponent(CoreComponentIds.SpeedMode, component);
        }

        public Entitas.Entity ReplaceSpeedMode(bool newIsActive, float newRemainingTime, int newLastCheckPoint, int newMaxSecond)
        {
            var component = new SpeedModeComponent();
            component.isActive = newIsActive;
            component.remainingTime = newRemainingTime;
            component.lastCheckPoint = newLastCheckPoint;
            component.maxSecond = newMaxSecond;
            return entity.ReplaceComponent(CoreComponentIds.SpeedMode, component);
        }

        public Entitas.Entity RemoveSpeedMode()
        {
            return entity.RemoveComponent(CoreComponentIds.SpeedMode);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity speedModeEntity
        {
            get { return pool.GetGroup(CoreMatcher.SpeedMode).GetSingleEntity(); }
        }

        public SpeedModeComponent speedMode
        {
            get { return pool.speedModeEntity.speedMode; }
        }

        public bool hasSpeedMode
        {
            get { return pool.speedModeEntity != null; }
        }

        public Entitas.Entity ReplaceSpeedMode(bool newIsActive, float newRemainingTime, int newLastCheckPoint, int newMaxSecond)
        {
            var entity = pool.speedModeEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddSpeedMode(newIsActive, newRemainingTime, newLastCheckPoint, newMaxSecond);
            }
            return entity.ReplaceSpeedMode(newIsActive, newRemainingTime, newLastCheckPoint, newMaxSecond);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherSpeedMode;

    public static Entitas.IMatcher SpeedMode
    {
        get
        {
            if (_matcherSpeedMode == null)
            {
                _matcherSpeedMode = Entitas.Matcher.AllOf(CoreComponentIds.SpeedMode);
            }
            return _matcherSpeedMode;
        }
    }
}
