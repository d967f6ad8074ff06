/*
 * A menu popup that pauses the game while open: it sets Time.timeScale to 0 once it has appeared
 * and back to 1 after it disappears. Its close button plays a tap effect and calls
 * _menuManager.Pop().
 */
using MenuSystem;

using UnityEngine;
using UnityEngine.UI;


public class NoVideoAvailablePopup: Menu
{
    public Button CloseButton;


    void Awake()
    {
        CloseButton.onClick.AddListener(OnClose);


    }
    void OnDestroy()
    {
        CloseButton.onClick.RemoveListener(OnClose);

    }

    
    public void OnClose()
    {
        GameServices.GetAudio().PlayEffect(Effect.UI_TAP);
        _menuManager.Pop();
    }


    internal override void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();
       
    }

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
        Time.timeScale = 0;

    }

    internal override void Present(System.Action onComplete)
    {
        // Skips any presentation step and reports completion at once.
        onComplete.Invoke();

    }

    internal override void OnMenuDidDisappear()
    {

        base.OnMenuDidDisappear();
        Time.timeScale = 1f;
    }

}
