// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

/// <summary>
/// Holds a camera target position on one entity per pool, with readers going through
/// targetCameraEntity or targetCamera.
/// </summary>
public static class TargetCameraComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TargetCameraComponent targetCamera => (TargetCameraComponent)entity.GetComponent(CoreComponentIds.TargetCamera);
        // Add and Replace each wrap the position in a new component. Replace installs that
        // instance instead of moving the existing one.
        public Entitas.Entity AddTargetCamera(CustomVector3 newPosition) => entity.AddComponent(CoreComponentIds.TargetCamera, new TargetCameraComponent { position = newPosition });
        public Entitas.Entity ReplaceTargetCamera(CustomVector3 newPosition) => entity.ReplaceComponent(CoreComponentIds.TargetCamera, new TargetCameraComponent { position = newPosition });
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity targetCameraEntity => pool.GetGroup(CoreMatcher.TargetCamera).GetSingleEntity();
        // Reads off targetCameraEntity without a null check, so the entity must exist. No
        // pool-level write method is defined here, so the entity is created elsewhere.
        public TargetCameraComponent targetCamera => pool.targetCameraEntity.targetCamera;
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher TargetCamera { get; } = Entitas.Matcher.AllOf(CoreComponentIds.TargetCamera);
}
