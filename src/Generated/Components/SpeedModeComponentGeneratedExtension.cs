// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class SpeedModeComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public SpeedModeComponent speedMode => (SpeedModeComponent)entity.GetComponent(CoreComponentIds.SpeedMode);
        // All four values are written into a new component each time. Replace does not modify the
        // attached instance, so a reference held from before keeps the previous active flag,
        // remaining time, checkpoint and max second.
        public Entitas.Entity AddSpeedMode(bool newIsActive, float newRemainingTime, int newLastCheckPoint, int newMaxSecond) => entity.AddComponent(CoreComponentIds.SpeedMode, new SpeedModeComponent { isActive = newIsActive, remainingTime = newRemainingTime, lastCheckPoint = newLastCheckPoint, maxSecond = newMaxSecond });
        public Entitas.Entity ReplaceSpeedMode(bool newIsActive, float newRemainingTime, int newLastCheckPoint, int newMaxSecond) => entity.ReplaceComponent(CoreComponentIds.SpeedMode, new SpeedModeComponent { isActive = newIsActive, remainingTime = newRemainingTime, lastCheckPoint = newLastCheckPoint, maxSecond = newMaxSecond });
    }

    extension(Entitas.Pool pool)
    {
        // The speed-mode entity is the single match of CoreMatcher.SpeedMode, or null when there
        // is none. hasSpeedMode tests exactly that null case.
        public Entitas.Entity speedModeEntity => pool.GetGroup(CoreMatcher.SpeedMode).GetSingleEntity();
        // Dereferences speedModeEntity directly, so check hasSpeedMode first if the entity may be
        // absent.
        public SpeedModeComponent speedMode => pool.speedModeEntity.speedMode;
        public bool hasSpeedMode => pool.speedModeEntity != null;

        // For example, ReplaceSpeedMode(true, 5f, 2, 8) with no speed-mode entity creates one with
        // those values. A later ReplaceSpeedMode(false, 0f, 2, 8) rewrites the same entity, so the
        // pool holds one speed-mode entity throughout.
        public Entitas.Entity ReplaceSpeedMode(bool newIsActive, float newRemainingTime, int newLastCheckPoint, int newMaxSecond)
        {
            var entity = pool.speedModeEntity;
            return entity == null ? pool.CreateEntity().AddSpeedMode(newIsActive, newRemainingTime, newLastCheckPoint, newMaxSecond) : entity.ReplaceSpeedMode(newIsActive, newRemainingTime, newLastCheckPoint, newMaxSecond);
        }
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher SpeedMode { get; } = Entitas.Matcher.AllOf(CoreComponentIds.SpeedMode);
}
