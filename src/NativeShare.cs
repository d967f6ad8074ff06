/*
 * Shares a texture through Android's share sheet. The texture is encoded as PNG and written to
 * share.png in persistentDataPath. It is then sent in an ACTION_SEND intent of type image/png,
 * with its file URI as the stream, wrapped in a chooser titled Share and started from Unity's
 * current activity.
 */
using System.IO;
using UnityEngine;

/// <summary>
/// Shares an image with Android's share sheet: the PNG is written to persistentDataPath and sent
/// with an ACTION_SEND intent through the Android bridge.
/// </summary>
public static class NativeShare
{
    public static void ShareImage(Texture2D texture)
    {
        // The file name is fixed, so each share overwrites the previous image.
        string path = Path.Combine(Application.persistentDataPath, "share.png");
        File.WriteAllBytes(path, texture.EncodeToPNG());

        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));

        AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
        AndroidJavaObject uriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + path);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_STREAM"), uriObject);
        intentObject.Call<AndroidJavaObject>("setType", "image/png");

        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser lets the user pick the receiving app each time.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share");
        currentActivity.Call("startActivity", chooser);
    }
}
