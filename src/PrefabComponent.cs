/*
 * Core-pool component carrying a prefab name string for its entity.
 */
using Entitas;

[Core]
public class PrefabComponent : IComponent
{
    public string name;
}
