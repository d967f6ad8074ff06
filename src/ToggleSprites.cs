using System;
using UnityEngine;

/// <summary>
/// The two sprites of an on/off button.
/// </summary>
[Serializable]
public class ToggleSprites
{
    public Sprite onSprite;
    public Sprite offSprite;
}
