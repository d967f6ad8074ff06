/*
 * Data-free core-pool flag; adding it drives TutorialSystem's reactive step.
 */
using Entitas;

[Core]
public class ExplosionComponent : IComponent
{
}
