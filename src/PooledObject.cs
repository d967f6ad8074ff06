using UnityEngine;

public class PooledObject : MonoBehaviour
{
    [SerializeField]
    public string objectKey;

    /// <summary>
    /// Made kinematic before going back to the pool, so forces stop acting on it.
    /// </summary>
    public void ReturnObject()
    {
        Rigidbody2D rg = GetComponent<Rigidbody2D>();

        if (rg != null)
        {
            rg.isKinematic = true;
        }

        ObjectPool.GetInstance().ReturnObject(gameObject, objectKey);
    }
}
