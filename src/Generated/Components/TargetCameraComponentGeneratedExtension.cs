// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class TargetCameraComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public TargetCameraComponent targetCamera
        {
            get { return (TargetCameraComponent)entity.GetComponent(CoreComponentIds.TargetCamera); }
        }

        public bool hasTargetCamera
        {
            get { return entity.HasComponent(CoreComponentIds.TargetCamera); }
        }

        public Entitas.Entity AddTargetCamera(CustomVector3 newPosition)
        {
            var component = new TargetCameraComponent();
            component.position = newPosition;
            return entity.AddComponent(CoreComponentIds.TargetCamera, component);
        }

        public Entitas.Entity ReplaceTargetCamera(CustomVector3 newPosition)
        {
            var component = new TargetCameraComponent();
            component.position = newPosition;
            return entity.ReplaceComponent(CoreComponentIds.TargetCamera, component);
        }

        public Entitas.Entity RemoveTargetCamera()
        {
            return entity.RemoveComponent(CoreComponentIds.TargetCamera);
        }
    }

    extension(Entitas.Pool pool)
    {
        public Entitas.Entity targetCameraEntity
        {
            get { return pool.GetGroup(CoreMatcher.TargetCamera).GetSingleEntity(); }
        }

        public TargetCameraComponent targetCamera
        {
            get { return pool.targetCameraEntity.targetCamera; }
        }

        public bool hasTargetCamera
        {
            get { return pool.targetCameraEntity != null; }
        }

        public Entitas.Entity ReplaceTargetCamera(CustomVector3 newPosition)
        {
            var entity = pool.targetCameraEntity;
            if (entity == null)
            {
                return pool.CreateEntity().AddTargetCamera(newPosition);
            }
            return entity.ReplaceTargetCamera(newPosition);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherTargetCamera;

    public static Entitas.IMatcher TargetCamera
    {
        get
        {
            if (_matcherTargetCamera == null)
            {
                _matcherTargetCamera = Entitas.Matcher.AllOf(CoreComponentIds.TargetCamera);
            }
            return _matcherTargetCamera;
        }
    }
}
