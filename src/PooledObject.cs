using UnityEngine;

public class PooledObject : MonoBehaviour
{
    [SerializeField]
    public string objectKey;

    /// <summary>
    /// Made kinematic and stopped before going back to the pool, so forces stop acting on it and its next use starts at rest.
    /// </summary>
    public void ReturnObject()
    {
        Rigidbody2D rg = GetComponent<Rigidbody2D>();

        if (rg != null)
        {
            rg.isKinematic = true;
            rg.velocity = Vector2.zero;
            rg.angularVelocity = 0;
        }

        ObjectPool.GetInstance().ReturnObject(gameObject, objectKey);
    }
}
