using BrataRen.Framework.SceneAttach;

/// <summary>
/// Sets up the scene context before the services start: the persistent object that
/// SceneAttachment gives the services for their coroutines and pause events.
/// </summary>
public static class ContextInitializer
{
    public static void Initialize()
    {
        SceneAttachment.Initialize();
    }
}
