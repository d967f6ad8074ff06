// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class EndlessInfoComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public EndlessInfoComponent endlessInfo => (EndlessInfoComponent)entity.GetComponent(UiComponentIds.EndlessInfo);
        // Add is meant for an entity that lacks EndlessInfo. Replace swaps in a new instance
        // holding the given EndlessType rather than mutating the current one.
        public Entitas.Entity AddEndlessInfo(EndlessType newType) => entity.AddComponent(UiComponentIds.EndlessInfo, new EndlessInfoComponent { type = newType });
        public Entitas.Entity ReplaceEndlessInfo(EndlessType newType) => entity.ReplaceComponent(UiComponentIds.EndlessInfo, new EndlessInfoComponent { type = newType });
    }

    extension(Entitas.Pool pool)
    {
        // Finds the one entity matching UiMatcher.EndlessInfo, or null when none exists. Both
        // endlessInfo and ReplaceEndlessInfo build on this lookup.
        public Entitas.Entity endlessInfoEntity => pool.GetGroup(UiMatcher.EndlessInfo).GetSingleEntity();
        public EndlessInfoComponent endlessInfo => pool.endlessInfoEntity.endlessInfo;

        // A missing entity leads to CreateEntity plus AddEndlessInfo, and an existing one is
        // updated in place. Calling this twice with different types therefore leaves one entity
        // holding the second type.
        public Entitas.Entity ReplaceEndlessInfo(EndlessType newType)
        {
            var entity = pool.endlessInfoEntity;
            return entity == null ? pool.CreateEntity().AddEndlessInfo(newType) : entity.ReplaceEndlessInfo(newType);
        }
    }
}

public partial class UiMatcher
{
    public static Entitas.IMatcher EndlessInfo { get; } = Entitas.Matcher.AllOf(UiComponentIds.EndlessInfo);
}
