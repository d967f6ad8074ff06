// Entitas generated layer for this project, kept in the shape of the Entitas code generator
// output and following the component classes in src/ (no generator runs in this build).

using UnityEngine;

public static class RigidbodyComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public RigidbodyComponent rigidbody
        {
            get { return (RigidbodyComponent)entity.GetComponent(CoreComponentIds.Rigidbody); }
        }

        public bool hasRigidbody
        {
            get { return entity.HasComponent(CoreComponentIds.Rigidbody); }
        }

        public Entitas.Entity AddRigidbody(CustomVector3 newVelocity, float newAngularVelocity)
        {
            var component = new RigidbodyComponent();
            component.velocity = newVelocity;
            component.angularVelocity = newAngularVelocity;
            return entity.AddComponent(CoreComponentIds.Rigidbody, component);
        }

        public Entitas.Entity ReplaceRigidbody(CustomVector3 newVelocity, float newAngularVelocity)
        {
            var component = new RigidbodyComponent();
            component.velocity = newVelocity;
            component.angularVelocity = newAngularVelocity;
            return entity.ReplaceComponent(CoreComponentIds.Rigidbody, component);
        }

        public Entitas.Entity RemoveRigidbody()
        {
            return entity.RemoveComponent(CoreComponentIds.Rigidbody);
        }
    }
}

public partial class CoreMatcher
{
    static Entitas.IMatcher _matcherRigidbody;

    public static Entitas.IMatcher Rigidbody
    {
        get
        {
            if (_matcherRigidbody == null)
            {
                _matcherRigidbody = Entitas.Matcher.AllOf(CoreComponentIds.Rigidbody);
            }
            return _matcherRigidbody;
        }
    }
}
