/*
 * Spawns a pooled particle burst at each contact point when a collision's relative speed exceeds
 * 0.01, tints it with the skin's collision color and returns it to the pool after 0.5 seconds.
 */
using UnityEngine;

public class TargetParticleController : MonoBehaviour
{
    float hitExplosionThreshold = 0.01f;
    private void OnCollisionEnter2D(Collision2D col)
    {
        float velocity = col.relativeVelocity.magnitude;

        if(velocity > hitExplosionThreshold)
        {
            HitExplosionAnimation(col);
        }
    }
    void HitExplosionAnimation(Collision2D col)
    {
        // Animate the explosion
        foreach(ContactPoint2D contactPoint in col.contacts)
        {
            // The key must match the name registered in GameConfig.InitializeObjectPool. Each
            // contact takes its own object, so a two-point contact uses two.
            var obj = ObjectPool.GetInstance().GetObject("explosionParticles");
            obj.transform.position = contactPoint.point;
            obj.transform.localScale = Vector3.one;
            obj.GetComponent<ParticleSystem>().startColor = GameServices.GetSkinManager().GetCollisionColors();

            obj.SetActive(true);
            LeanTween.delayedCall(0.5f, () =>
            {
                obj.SetActive(false);
                ObjectPool.GetInstance().ReturnObject(obj, "explosionParticles");
            });
        }
    }

}
