using Entitas;
using UnityEngine;

/// <summary>
/// Each fixed step, a tap on a clickable piece explodes it and counts one destroyed block.
/// </summary>
public class ProcessInputSystem : IExecuteSystem
{
    public void Execute()
    {
        InputController inputController = Main.GetInstance().GetGameModeGameObject().GetComponent<InputController>();

        foreach (Vector3 tap in inputController.TakeTaps())
        {
            // A zero direction makes the raycast a point test at the tap.
            RaycastHit2D hitInfo = Physics2D.Raycast(tap, Vector2.zero);
            if (!hitInfo)
            {
                continue;
            }

            EntityLink link = hitInfo.transform.gameObject.GetComponentInParent<EntityLink>();
            if (link != null && link.entity != null && link.entity.isClickable)
            {
                Pools.core.gameState.data.blocksDestroyed++;
                // The explosion handlers destroy the entity, so it is not touched after this.
                link.entity.IsExplosion(true);
            }
        }
    }
}
