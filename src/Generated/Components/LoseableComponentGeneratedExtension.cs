// Entitas generated layer for the components in src/, in the shape of the code generator's output.

public static class LoseableComponentGeneratedExtension
{
    static readonly LoseableComponent loseableComponent = new LoseableComponent();

    extension(Entitas.Entity entity)
    {
        public bool isLoseable => entity.HasComponent(CoreComponentIds.Loseable);

        public Entitas.Entity IsLoseable(bool value)
        {
            if (value && !entity.isLoseable)
            {
                entity.AddComponent(CoreComponentIds.Loseable, loseableComponent);
            }
            else if (!value && entity.isLoseable)
            {
                entity.RemoveComponent(CoreComponentIds.Loseable);
            }
            return entity;
        }
    }
}
