using UnityEngine;

/// <summary>
/// Implemented by the extra object of a special skin; Init receives the object the skin is shown on.
/// </summary>
public interface ISpecialSkinController
{
    void Init(GameObject topPanel);
}
