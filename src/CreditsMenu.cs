/*
 * Scrolls a long credits label upward until it has moved past its own height, then waits for a tap
 * on a close button. The text and close listener are set once in Start. Update then moves the
 * label a fixed step each frame, and closing puts it back at zero before popping this menu. Hiding
 * the menu also saves the advertising status.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CreditsMenu : MenuSystem.Menu
{
    public Image Background;
    public Button CloseButton;
    public Text label;
    /// <summary>
    /// Starts as the zero vector, so the first Update also sets the label's local x and z to 0.
    /// </summary>
    private Vector3 labelPos;

    /// <summary>
    /// Names, a long run of blank lines, the studio and social links, more blank lines, and a
    /// closing prompt. The blank runs space the sections apart while the label scrolls.
    /// </summary>
    private String creditsText =
        "Team Member 01\n" +
        "Team Member 02\n" +
        "Team Member 03\n" +
        "Team Member 04\n" +
        "Team Member 05\n" +
        "Team Member 06\n" +
        "Team Member 07\n" +
        "Team Member 08\n" +
        "Team Member 09\n" +
        "Team Member 10\n" +
        "Team Member 11\n" +
        "Team Member 12\n" +
        "Team Member 13\n" +
        "Team Member 14\n" +
        "Team Member 15\n" +
        "Team Member 16\n" +
        "Team Member 17\n" +
        "Team Member 18\n" +
        "Team Member 19\n" +
        "Team Member 20\n" +
        "Team Member 21\n" +
        "Team Member 22\n" +
        "Team Member 23\n" +
        "Team Member 24\n" +
        "Team Member 25\n" +
        "Team Member 26\n" +
        "Team Member 27\n" +
        "Team Member 28\n" +
        "Team Member 29\n" +
        "Team Member 30\n" +
        "Team Member 31\n" +
        "Team Member 32\n" +
        "Team Member 33\n" +
        "Team Member 34\n" +
        "Team Member 35\n" +
        "Team Member 36\n" +
        "Team Member 37\n" +
        "Team Member 38\n" +
        "Team Member 39\n" +
        "Team Member 40\n" +
        "Team Member 41\n" +
        "Team Member 42\n" +
        "Team Member 43\n" +
        "Team Member 44\n" +
        "Team Member 45\n" +
        "Team Member 46\n" +
        "Team Member 47\n" +
        "Team Member 48\n" +
        "Team Member 49\n" +
        "Team Member 50\n" +
        "Team Member 51\n" +
        "Team Member 52\n" +
        "Team Member 53\n" +
        "Team Member 54\n" +
        "Team Member 55\n" +
        "Team Member 56\n" +
        "Team Member 57\n" +
        "Team Member 58\n" +
        "Team Member 59\n" +
        "Team Member 60\n" +
        "Team Member 61\n" +
        "Team Member 62\n" +
        "Team Member 63\n" +
        "Team Member 64\n" +
        "Team Member 65\n" +
        "Team Member 66\n" +
        "Team Member 67\n" +
        "Team Member 68\n" +
        "Team Member 69\n" +
        "Team Member 70\n" +
        "Team Member 71\n" +
        "Team Member 72\n" +
        "Team Member 73\n" +
        "Team Member 74\n" +
        "Team Member 75\n" +
        "Team Member 76\n" +
        "Team Member 77\n\n\n\n\n\n\n\n\n\n\n\n\n" +
        "Example Studio" + "\n" +
        "http://studio.example" + "\n" +
        "http://puzzle.example" + "\n" +
        "https://facebook.com/ExamplePuzzleGame" + "\n" +
        "https://twitter.com/ExamplePuzzleGame" + "\n" +
        "https://instagram.com/ExamplePuzzleGame" + "\n" +
        "bitly.com/ExampleVideos" + "\n\n\n\n\n\n\n\n\n\n\n\n\n\n" +
        "Touch the screen to return";

    private void Start()
    {
        CloseButton.onClick.AddListener(onClose);
        label.text = creditsText;
    }

    private void Update()
    {
        // Each frame adds 0.21% of the screen height; for example, 1920 pixels gives about 4.03
        // units per frame. Movement stops once y reaches the label rect's height, and the speed
        // depends on frame rate.
        if (labelPos.y < label.rectTransform.rect.height)
        {
            labelPos.y += Screen.height * 0.07f * 0.03f;
            label.transform.localPosition = labelPos;
        }
    }

    private void onClose()
    {
        // Resetting the position here means the next showing scrolls from the start again.
        labelPos.y = 0;
        label.transform.localPosition = labelPos;
        _menuManager.Pop();
    }

    internal override void Present(Action onComplete)
    {
        onComplete();
    }

    internal override void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();
    }

    internal override void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();
        // Saves the advertising status each time this menu starts to disappear.
        GameServices.GetAdvertising().PersistAdStatus();
    }
}
