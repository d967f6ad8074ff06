// Entitas generated layer for the components in src/, in the shape of the code generator's output.

using UnityEngine;

public static class RigidbodyComponentGeneratedExtension
{
    extension(Entitas.Entity entity)
    {
        public RigidbodyComponent rigidbody => (RigidbodyComponent)entity.GetComponent(CoreComponentIds.Rigidbody);
        public Entitas.Entity AddRigidbody(CustomVector3 newVelocity, float newAngularVelocity) => entity.AddComponent(CoreComponentIds.Rigidbody, new RigidbodyComponent { velocity = newVelocity, angularVelocity = newAngularVelocity });
    }
}

public partial class CoreMatcher
{
    public static Entitas.IMatcher Rigidbody { get; } = Entitas.Matcher.AllOf(CoreComponentIds.Rigidbody);
}
