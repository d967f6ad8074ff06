using UnityEngine;

/// <summary>
/// The game's debug log.
/// </summary>
public static class CustomLog
{
    public static class C_Debug_
    {
        public static void Log(string message)
        {
            Debug.Log(message);
        }
    }
}
