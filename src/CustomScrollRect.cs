/*
 * Lays buttons out in a grid inside a scroll rect. The constructor sizes the rect's RectTransform
 * from the row and column counts. Each button is then parented to the rect and placed by index,
 * filling each row before the next, relative to the rect's centre.
 */
using UnityEngine;

public class CustomScrollRect
{

    Transform scrollRectTransform;
    int rowCount, columnCount;
    float buttonWidth, buttonHeight, xSpacing, ySpacing, topSpacing, scrollRectWidth, scrollRectHeight;

    public CustomScrollRect(Transform tr, int rc, int cc, float bw, float bh, float xs, float ys, float ts)
    {
        scrollRectTransform = tr;
        rowCount = rc;
        columnCount = cc;
        buttonWidth = bw;
        buttonHeight = bh;
        xSpacing = xs;
        ySpacing = ys;
        topSpacing = ts;

        // Gaps fall only between columns: 3 columns of width 100 with spacing 10 give 320.
        scrollRectWidth = (columnCount * buttonWidth) + ((columnCount - 1) * xSpacing);
        // Each row adds one ySpacing, including the last row.
        scrollRectHeight = (rowCount * (buttonHeight + ySpacing));

        scrollRectTransform.gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(scrollRectWidth, scrollRectHeight);
    }

    public Vector2 GetPositionForButton(int index)
    {
        // With width 320, index 4 in 3 columns is column 1, so x = -160 + 50 + 110 = 0.
        float x = -(scrollRectWidth / 2) + (buttonWidth / 2) + ((index % columnCount) * (buttonWidth + xSpacing));
        // Integer division picks the row, counted down from the top edge less topSpacing.
        float y = (scrollRectHeight / 2) - topSpacing - (buttonHeight / 2) - ((index / columnCount) * (buttonHeight + ySpacing));

        return new Vector2(x, y);
    }

    public void SetPositionForButton(Transform buttonTransform, int index)
    {
        buttonTransform.SetParent(scrollRectTransform);
        buttonTransform.localPosition = GetPositionForButton(index);
    }
}
