using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the taps of each frame as world points, for ProcessInputSystem to take in the fixed
/// step. Taps while the game is paused (time scale 0) are not kept.
/// </summary>
public class InputController : MonoBehaviour
{
    private List<Vector3> taps = new List<Vector3>();

    private void Update()
    {
        if (Input.GetMouseButtonDown(0) && Time.timeScale > 0)
        {
            taps.Add(Camera.main.ScreenToWorldPoint(Input.mousePosition));
        }
    }

    /// <summary>
    /// Returns the taps collected since the last call and forgets them.
    /// </summary>
    public List<Vector3> TakeTaps()
    {
        List<Vector3> collected = taps;
        taps = new List<Vector3>();
        return collected;
    }
}
