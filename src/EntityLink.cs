/*
 * Ties one Entitas entity and its pool to a GameObject, and retains the entity while linked so
 * this link counts as one of its owners. Link and Unlink must alternate: linking twice, or
 * unlinking when not linked, throws.
 */
using System;
using UnityEngine;
using Entitas;

public class EntityLink : MonoBehaviour
{
    Entity _entity;
    Pool _pool;

    public Entity entity
    {
        get { return _entity; }
    }

    public Pool pool
    {
        get { return _pool; }
    }

    public void Link(Entity entity, Pool pool)
    {
        if (_entity != null)
        {
            throw new Exception("EntityLink is already linked to " + _entity + "!");
        }

        _entity = entity;
        _pool = pool;
        _entity.Retain(this);
    }

    public void Unlink()
    {
        if (_entity == null)
        {
            throw new Exception("EntityLink is already unlinked!");
        }

        // Release comes before clearing the fields, because it needs the entity reference.
        _entity.Release(this);
        _entity = null;
        _pool = null;
    }
}
