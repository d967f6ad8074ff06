using Entitas;
using System.Collections.Generic;
using UnityEngine;

[Core]
public class GravityComponent : IComponent
{

}

/// <summary>
/// Wakes kinematic gravity pieces once they come within one camera size below the target camera
/// position.
/// </summary>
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
            // Runs only when a TargetCamera component is added, not on every frame.
            return CoreMatcher.TargetCamera.OnEntityAdded();
        }
    }

    public void Execute(List<Entity> entities)
    {
        foreach (var entity in entities)
        {               
            Entity[] gravityGameObject = Pools.core.GetGroup(CoreMatcher.Gravity).GetEntities();
            float cameraSize = GameConfig.CAMERA_SIZE;

            for (int i = 0; i < gravityGameObject.Length; i ++)
            {
                // Pieces stay kinematic until the camera reaches them, and once woken they are
                // never made kinematic again here.
                if (gravityGameObject[i].transform.position.y > entity.targetCamera.position.y - cameraSize && gravityGameObject[i].view.gameObject.GetComponent<Rigidbody2D>().isKinematic)
                {
                    gravityGameObject[i].view.gameObject.GetComponent<Rigidbody2D>().isKinematic = false;
                }
            }
        }
    }
}
