/*
 * Spawns a copy of its prefab at the origin when pressed and announces it through a
 * PIECE_GENERATED event, which LevelEditor turns into the dragged selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;

using BrataRen.Framework.Bridge;

public class PieceButton : MonoBehaviour, IPointerDownHandler {
    public GameObject prefab;
    private bool clickable = true;

    public void SetPrefab(GameObject p)
    {
        prefab = p;
    }

    public void SetClickable (bool b)
    {
        clickable = b;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses do nothing while gravity is on or after SetClickable(false).
        if (clickable && LevelEditor.Instance().IsGravityOn () == false)
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("piece", Instantiate(prefab, Vector3.zero, Quaternion.identity));
            EventBridge<LevelEditorEvent>.PublishEvent(LevelEditorEvent.PIECE_GENERATED, parameters);
        }
    }
}
