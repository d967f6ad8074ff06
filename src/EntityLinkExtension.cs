/*
 * GameObject helpers for EntityLink. Link reuses the GameObject's EntityLink component, or adds
 * one if there is none, then links it. Unlink calls straight into the existing component, so the
 * GameObject must already carry an EntityLink.
 */
using Entitas;
using UnityEngine;

public static class EntityLinkExtension
{
    public static EntityLink GetEntityLink(this GameObject gameObject)
    {
        return gameObject.GetComponent<EntityLink>();
    }

    public static EntityLink Link(this GameObject gameObject, Entity entity, Pool pool)
    {
        var entityLink = gameObject.GetEntityLink();
        if (entityLink == null)
        {
            entityLink = gameObject.AddComponent<EntityLink>();
        }
        entityLink.Link(entity, pool);

        return entityLink;
    }

    public static void Unlink(this GameObject gameObject)
    {
        gameObject.GetEntityLink().Unlink();
    }
}
