/*
 * Entitas component that carries a single checkpoint id and no other data.
 */
using Entitas;

[Core]
public class CollectCheckpointComponent : IComponent
{
    public int id;
}
