/*
 * Plays a hit sound for collisions faster than velocityThreshold, at a volume scaled by impact
 * speed, then ignores collisions for cooldownTime seconds, counted down in Update.
 */
using UnityEngine;

public class CollisionController : MonoBehaviour
{
    float timer;
    float cooldownTime = 0.1f;
    float velocityThreshold = 1.5f;
    float hitExplosionThreshold = 0.1f;
    bool collisionEnabled = true;

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Volume is relative speed / 5 for loseable entities and / 10 otherwise; for example,
        // speed 3 gives 0.6 or 0.3.
        if (collisionEnabled && col.relativeVelocity.magnitude > velocityThreshold)
        {
            if (gameObject.GetComponentInParent<EntityLink>().entity.isLoseable)
            {
                //if collided with objective block
                GameServices.GetAudio().PlayEffectWithVolume("OBJECTIVE_BLOCK_HIT", col.relativeVelocity.magnitude / 5);
            }
            else
            {
                GameServices.GetAudio().PlayEffectWithVolume("BLOCK_HIT", col.relativeVelocity.magnitude / 10f);
            }
        }
        // Set after every collision, even a slow one below the threshold, so any contact starts
        // the 0.1 s mute.
        collisionEnabled = false;
    }

    void Update()
    {
        if (!collisionEnabled)
        {
            timer += Time.deltaTime;
            if (timer >= cooldownTime)
            {
                timer = 0;
                collisionEnabled = true;
            }
        }
    }
}
