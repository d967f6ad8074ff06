using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Short UI texts that rise from a point and go: a text lives for duration seconds, rises by
/// riseDistance (local units) meanwhile, and is destroyed at the end. They are kept under the
/// "FloatingTextController" object unless a parent is given.
/// </summary>
public static class FloatingTextManager
{
    private const string ContainerName = "FloatingTextController";

    private static GameObject container;
    private static List<GameObject> texts = new List<GameObject>();

    public static void CreateFloatingText(string text, Vector3 position, float duration, int riseDistance, float scale,
        Vector2 size = default(Vector2), Transform parent = null, Color? color = null, System.Action onComplete = null,
        TextAnchor anchor = TextAnchor.MiddleCenter)
    {
        GameObject floatingText = new GameObject("FloatingText");
        floatingText.transform.SetParent(parent != null ? parent : GetContainer());
        floatingText.transform.position = position;
        floatingText.transform.localScale = Vector3.one * scale;

        Text label = floatingText.AddComponent<Text>();
        label.text = text;
        label.alignment = anchor;
        if (color.HasValue)
        {
            label.color = color.Value;
        }
        if (size.x != 0 || size.y != 0)
        {
            label.rectTransform.sizeDelta = size;
        }

        texts.Add(floatingText);

        LeanTween.moveLocal(floatingText, floatingText.transform.localPosition + new Vector3(0, riseDistance, 0), duration).setOnComplete(() =>
        {
            // A text already removed by ClearTexts is not destroyed twice.
            if (texts.Remove(floatingText))
            {
                Object.Destroy(floatingText);
            }
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    public static void ClearTexts()
    {
        foreach (GameObject floatingText in texts)
        {
            Object.Destroy(floatingText);
        }
        texts.Clear();
    }

    /// <summary>
    /// The scene's "FloatingTextController" object while it is there (GameObject.Find sees active
    /// objects only), else one of its own with that name.
    /// </summary>
    private static Transform GetContainer()
    {
        if (container == null)
        {
            container = GameObject.Find(ContainerName);
        }
        if (container == null)
        {
            container = new GameObject(ContainerName);
        }
        return container.transform;
    }
}
