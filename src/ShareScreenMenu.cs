/*
 * A menu that shows a screenshot delivered by the SHARE_SCREEN game event and lets the player
 * share or close it. Awake wires the two buttons and subscribes to the event, and OnDestroy
 * removes those same three handlers. When the event fires, its texture becomes the image's sprite.
 * The share button later reads that texture back and passes it to NativeShare. Each button first
 * sends a UI analytics event and plays a tap sound.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Bridge;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenMenu : Menu
{
    //SharePanel button
    public Button ShareButton;
    public Button CloseButton;
    public Image shareImage;
    
    public ShareScreenMenu()
    {
    }

    private void Awake()
    {
        ShareButton.onClick.AddListener(OnShareButton);
        CloseButton.onClick.AddListener(OnCloseButton);
        EventBridge<GameEvent>.AddListener(GameEvent.SHARE_SCREEN, ShareScreenReady);
    }

    void ShareScreenReady(Dictionary<string, object> parameters)
    {
        // The parameters must hold a Texture2D under "texture"; a missing key throws
        // KeyNotFoundException and another type throws InvalidCastException.
        var tex = (Texture2D) parameters["texture"];
        // The rect spans the whole texture (a 1080x1920 texture gives 0,0,1080,1920) with the
        // pivot centred at (0.5, 0.5).
        this.shareImage.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width , tex.height), Vector2.one * 0.5f);
    }
    
    void OnShareButton()
    {
        SendUIEvent("share");
        GameServices.GetAudio().PlayEffect(Effect.UI_TAP);
        // Shares whatever texture the last SHARE_SCREEN event supplied.
        var image = shareImage.sprite.texture;
        NativeShare.ShareImage(image);
    }

    void OnCloseButton()
    {
        SendUIEvent("close_share");
        GameServices.GetAudio().PlayEffect(Effect.UI_TAP);
        _menuManager.Pop();
    }
    
    
    //Analytics
    public void SendUIEvent(string str)
    {
        // Each UI event carries one "type" entry, such as "share" or "close_share".
        GameServices.GetAnalytics().TrackEvent(GameConfig.ANALYTICS__UI, new Dictionary<string,string>
        {
            { "type", str }
        });
    }
    
    internal override void OnMenuWillAppear()
    {
        base.OnMenuWillAppear();
    }

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
    }

    /// <summary>
    /// Skips the base call and completes at once, so no presentation step runs.
    /// </summary>
    internal override void Present(Action onComplete)
    {
        onComplete();
    }

    internal override void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
    }

    private void OnDestroy()
    {
        ShareButton.onClick.RemoveListener(OnShareButton);
        CloseButton.onClick.RemoveListener(OnCloseButton);
        EventBridge<GameEvent>.RemoveListener(GameEvent.SHARE_SCREEN, ShareScreenReady);
    }

    internal override bool HandleBackButton()
    {
        // Unlike the close button, which pops this menu, the back button presents the Main menu.
        _menuManager.PresentMenu(MenuType.Main);
        return true;
    }
}
