/*
 * Shows a star rating by recoloring the first three images in StarImages.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarController : MonoBehaviour
{
    [SerializeField]
    private Image[] StarImages = null;
    private Color YellowColor = new Color(1f, 0.58f, 0.01f);
    private Color GrayColor = new Color(0.85f, 0.85f, 0.85f);

    /// <summary>
    /// Resets all three images to GrayColor, then paints the first starCount with YellowColor; 0
    /// leaves every image gray.
    /// </summary>
    public void SetStar(int starCount)
    {
        for (int i = 0; i < 3; i++)
        {
            StarImages[i].color = GrayColor;
        }
        for (int i = 0; i < starCount; i++)
        {
            StarImages[i].color = YellowColor;
        }
    }
}
