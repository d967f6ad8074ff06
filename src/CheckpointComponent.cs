/*
 * Entitas component holding a checkpoint's id, distance and reward as plain data.
 */
using Entitas;

[Core]
public class CheckpointComponent : IComponent
{
    public int id;
    public int distance;
    public int reward;
}
