/*
 * Colours a row of indicator images so that the one at the given index is dark grey-blue and the
 * rest are light grey. Index 1 is highlighted on Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class IndicatorPanel : MonoBehaviour 
{
    public Image[] indicatorImages;

    public IndicatorPanel()
    {
    }

    private void Awake()
    {
        SetIndicator(1);
    }

    public void SetIndicatorActive(int index)
    {
        for (var i = 0; i < indicatorImages.Length; i++)
        {
            // An index that is negative or past the end leaves every image light grey.
            if (i != index)
            {
                indicatorImages[i].color = new Color(193f / 255f, 196f / 255f, 192f / 255f);
            }
            else
            {
                indicatorImages[i].color = new Color(116f / 255f,121f / 255f, 134f / 255f);
            }
        }
    }

    public void SetIndicator(int i)
    {
        SetIndicatorActive(i);
    }
}
