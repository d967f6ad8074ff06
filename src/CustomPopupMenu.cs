/*
 * Shows a popup whose header and body text are copied from Pools.ui.customPopup each time the menu
 * is about to appear. Either button plays the UI_TAP effect and calls Pop on the menu manager.
 */
using UnityEngine;
using MenuSystem;
using UnityEngine.UI;

public class CustomPopupMenu : Menu 
{
    public Text HeaderText;
    public Text ContextText;

    public Button CloseButton;
    public Button OkButton;

    public CustomPopupMenu()
    {
    }

    private void Awake()
    {
        // Both buttons route to OnClose, so OK and close behave the same; OnDestroy removes these
        // listeners again.
        CloseButton.onClick.AddListener(OnClose);
        OkButton.onClick.AddListener(OnClose);
    }

    void OnDestroy()
    {
        CloseButton.onClick.RemoveListener(OnClose);
        OkButton.onClick.RemoveListener(OnClose);
    }

    public void OnClose()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP");
        _menuManager.Pop();
    }

    internal override void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();
        HeaderText.text = Pools.ui.customPopup.header;
        ContextText.text = Pools.ui.customPopup.context;

    }

    internal override void OnMenuWillDisappear()
    {
        base.OnMenuWillDisappear();
    }

    internal override void Present(System.Action onComplete)
    {
        // Calls back at once, with no transition.
        onComplete();
    }
}
