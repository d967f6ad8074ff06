/*
 * Detects a target settling on the ground. While a target stays in contact and its Rigidbody2D
 * speed drops below 0.001, it creates one core entity flagged challenge completed. It then latches
 * isTriggered, so no more are created until SetTriggered(false) resets it.
 */
using Entitas;
using UnityEngine;

public class Ground : PooledObject
{
    private bool isTriggered;
    
    private void OnCollisionStay2D(Collision2D col)
    {
        var target = col.gameObject.GetEntityLink().entity;
        if (target.isTarget)
        {
            if (!isTriggered && col.gameObject.GetComponent<Rigidbody2D>().velocity.magnitude < 0.001f)
            {
                var challengeCompleteEntity = Pools.core.CreateEntity();
                
                challengeCompleteEntity.IsChallengeCompleted(true);
                isTriggered = true;
            }
        }
    }

    public void SetTriggered(bool value)
    {
        isTriggered = value;
    }
}
