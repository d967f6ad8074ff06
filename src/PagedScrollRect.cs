/*
 * Turns a horizontal ScrollRect into a three-page carousel whose pages rest at normalized
 * positions 0, 0.5 and 1. OnBeginDrag records where the drag started; OnEndDrag picks the target
 * page from how far the content moved, gives the scroll a velocity toward it, and starts
 * SnapToPosition, which stops the motion on arrival and lights the matching indicator. Starting a
 * new drag sets _isDragging, which ends any running snap loop.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PagedScrollRect : ScrollRect
{

    private float _pageWidth;

    public float pageWidth
    {
        get { return _pageWidth; }
        set { _pageWidth = value; }
    }
    
    public IndicatorPanel indicatorPanel;

    private RectTransform _rectTransform;
    private RectTransform _contentRectTransform;

    private float _startingNormalizedPosition;
    private bool _isDragging;

    private int _pageIndex;

    private void Awake()
    {
        _rectTransform = GetComponent<RectTransform>();
        _contentRectTransform = content.GetComponent<RectTransform>();
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        _isDragging = true;

        _startingNormalizedPosition = horizontalNormalizedPosition;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        _isDragging = false;

        var startingPageIndex = _pageIndex;

        // A move smaller than 0.02 keeps the current page; a larger one steps exactly one page in
        // its direction, however far it went, and stays put at either end (index 0 or 2).
        var normalizedDiff = horizontalNormalizedPosition - _startingNormalizedPosition;
        var normalizedDiscreteness = 0.02f;

        float swipeSpeed = 8000.0f;

        if (Mathf.Abs(normalizedDiff) < normalizedDiscreteness)
        {
            _pageIndex = startingPageIndex;
        }
        else if (normalizedDiff > 0.0f)
        {
            if (startingPageIndex + 1 < 3)
            {
                _pageIndex = startingPageIndex + 1;
            }
            else {
                _pageIndex = startingPageIndex;
            }
            
        }
        else if (normalizedDiff < 0.0f)
        {
            if (startingPageIndex - 1 >= 0)
            {
                _pageIndex = startingPageIndex - 1;
            }
            else
            {
                _pageIndex = startingPageIndex;
            }
            
        }

        // Example: from page 0, releasing at 0.1 gives a diff of 0.1 and so page 1 at 0.5; the
        // direction is 0.4 and velocity x is 8000 * 0.8 * -1 = -6400, negative because content
        // moves left as the normalized position rises.
        var endNormalizedPosition = _pageIndex * 0.5f;
        var normalizedVelocityDirection = endNormalizedPosition - horizontalNormalizedPosition;

        velocity = new Vector2(swipeSpeed * (normalizedVelocityDirection / 0.5f) * -1.0f, 0.0f);

        StartCoroutine(SnapToPosition(endNormalizedPosition));
    }

    IEnumerator SnapToPosition(float endNormalizedPosition)
    {
        float initialNormalizedPosition = horizontalNormalizedPosition;

        // True when the target lies at or below the start, so the loop below can detect an
        // overshoot in either direction.
        bool _normalSwipe = endNormalizedPosition - initialNormalizedPosition > 0.0f ? false : true;
        while (!_isDragging)
        {
            float _normalizedDiff = Mathf.Abs(horizontalNormalizedPosition - endNormalizedPosition);

            // Ends the snap once it is close enough or has passed the target, then pins the
            // position exactly on the page.
            if (_normalizedDiff < 0.001f
                || (_normalSwipe && horizontalNormalizedPosition < endNormalizedPosition)
                || (!_normalSwipe && horizontalNormalizedPosition > endNormalizedPosition))
            {
                velocity = Vector2.zero;
                horizontalNormalizedPosition = endNormalizedPosition;
                indicatorPanel.SetIndicatorActive(_pageIndex);
                break;
            }

            // Also ends once inertia has slowed below 4 units per second in either direction, so a
            // nearly stopped scroll still lands exactly on the page.
            if (velocity.x > 0.0f && velocity.x < 4.0f || velocity.x < 0f && velocity.x > -4.0f)
            {
                velocity = Vector2.zero;
                horizontalNormalizedPosition = endNormalizedPosition;
                indicatorPanel.SetIndicatorActive(_pageIndex);
                break;
            }

            yield return null;
        }
    }
}
