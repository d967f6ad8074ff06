/*
 * Entitas reactive system that switches Core entities tagged with the empty Gravity component from
 * kinematic to physics-driven Rigidbody2D bodies once a camera target comes into range. It fires
 * when a TargetCamera component is added to an entity. For each such entity it scans the whole
 * Gravity group and releases every body above the target's y position minus CAMERA_SIZE.
 */
using Entitas;
using System.Collections.Generic;
using UnityEngine;

[Core]
public class GravityComponent : IComponent
{

}

public class GravitySystem : IReactiveSystem, ISetPool
{
    private Pool pool;

    public void SetPool(Pool pool)
    {
        this.pool = pool;
    }

    public TriggerOnEvent trigger
    {
        get
        {
            return CoreMatcher.TargetCamera.OnEntityAdded();
        }
    }

    public void Execute(List<Entity> entities)
    {
        foreach (var entity in entities)
        {               
            // The group is read from Pools.core on each pass, not from the pool handed to SetPool.
            Entity[] gravityEntities = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities();

            for (int i = 0; i < gravityEntities.Length; i ++)
            {
                // With a target at y 10 and CAMERA_SIZE 5, bodies above y 5 are released; bodies
                // already dynamic are skipped.
                if (gravityEntities[i].transform.position.y > entity.targetCamera.position.y - GameConfig.CAMERA_SIZE && gravityEntities[i].view.gameObject.GetComponent<Rigidbody2D>().isKinematic)
                {
                    gravityEntities[i].view.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                }
            }
        }
    }
}
