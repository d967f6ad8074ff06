/*
 * Lets the player pick one of three modes by dragging an indicator sideways or by tapping a
 * button, then glides the indicator to the centre of the chosen page. While the pointer is held,
 * Update moves the object to the pointer's world x; a release or a button click goes through
 * ChangeMode, which notifies OnModeChanged, enlarges the matching label and starts the SnapToMode
 * coroutine. Start must run before any drag, because it derives pageWidth from the panel width
 * divided by the mode count.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
public class ModeSelectionIndicator : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public RectTransform panel;
    public Button[] buttons;
    public Text[] texts;
    private bool isDragging;
    private int currentPage;
    private float pageWidth;
    private Coroutine currentCoroutine;

    private int modes = 3;

    public Action<int> OnModeChanged;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDragging = true;
        // Stops a running snap so it does not pull the indicator away from the pointer during the
        // drag.
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isDragging = false;
        // Truncating division: with pageWidth 100, x = 250 gives page 2, and any x below 100
        // gives page 0. A release beyond either end snaps to the first or last mode.
        ChangeMode(Mathf.Clamp((int)(GetComponent<RectTransform>().anchoredPosition.x / pageWidth), 0, modes - 1), true);
    }

    void Start()
    {
        // With a 300-unit panel and three modes, pageWidth is 100, so the page centres used by
        // SnapToMode sit at 50, 150 and 250.
        pageWidth = panel.rect.size.x / modes;
        for (int i = 0; i < buttons.Length; i++)
        {
            // Copying the loop variable gives each listener its own index; capturing i directly
            // would make every button use the value i ends with.
            int index = i;
            buttons[i].onClick.AddListener(() => ChangeMode(index, true));

        }
    }

    void Update()
    {
        if (isDragging)
        {
            int draggedPage = (int)(GetComponent<RectTransform>().anchoredPosition.x / pageWidth);

            // The indicator follows the pointer only inside world x -2.7 to 2.7; outside that band
            // it is not moved, and if its position already lies past either end, the mode is
            // forced to that end.
            if (Camera.main.ScreenToWorldPoint(Input.mousePosition).x > -2.7f && Camera.main.ScreenToWorldPoint(Input.mousePosition).x < 2.7f)
            {
                transform.position = new Vector2(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, transform.position.y);
            }
            else if (draggedPage >= modes)
            {
                ChangeMode(modes - 1, true);
            }
            else if (draggedPage < 0)
            {
                ChangeMode(0, true);
            }
        }
    }

    /// <summary>
    /// mode must be a valid index into texts, or the scaling below throws. Listeners are told before
    /// the snap starts.
    /// </summary>
    public void ChangeMode(int mode, bool hasAudio = true, float snapSpeed = 40f)
    {
        if (hasAudio) GameServices.GetAudio().PlayEffect("MODE_SELECTED", 1f, 1f, false);
        if (OnModeChanged != null)
        {
            OnModeChanged(mode);
        }
        currentPage = mode;
        if (currentCoroutine != null)
        {
            StopCoroutine(currentCoroutine);
        }

        for (int j = 0; j < texts.Length; j++)
        {
            texts[j].transform.localScale = Vector3.one;
        }
        texts[mode].transform.localScale = Vector3.one*1.2f;

        // Coroutines cannot start on an inactive object, so while hidden only the page and the
        // label scale change and the indicator stays where it was.
        if (gameObject.activeInHierarchy)
        {
            currentCoroutine = StartCoroutine(SnapToMode(snapSpeed));
        }
    }

    System.Collections.IEnumerator SnapToMode(float snapSpeed)
    {
        Vector2 position = GetComponent<RectTransform>().anchoredPosition;
        // MoveTowards steps at most snapSpeed per frame, so at the default 40 a 150-unit gap
        // closes in four frames; the final assignment removes any leftover under 0.1, and y stays
        // at its value from the start of the snap.
        while (Mathf.Abs(GetComponent<RectTransform>().anchoredPosition.x - pageWidth * (currentPage + 0.5f)) > 0.1f)
        {
            GetComponent<RectTransform>().anchoredPosition = new Vector2(Mathf.MoveTowards(GetComponent<RectTransform>().anchoredPosition.x, pageWidth * (currentPage + 0.5f), snapSpeed), position.y);
            yield return null;
        }
        GetComponent<RectTransform>().anchoredPosition = new Vector2(pageWidth * (currentPage + 0.5f), position.y);
    }
}
