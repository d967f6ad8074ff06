/*
 * Drives the results screen shown after a completed challenge. On appearing it hides the
 * next-level button at the last challenge, colours the stars and writes the star total. It also
 * subscribes to star-entity additions and to the share-screen event, and removes both
 * subscriptions once it has disappeared. The share event supplies a texture that becomes the share
 * sprite, and Close or Next destroys it. Button listeners are added in Start and removed in
 * OnDestroy.
 */
using System;
using System.Collections.Generic;
using Entitas;
using BrataRen.Framework.Bridge;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletedMenu : Menu {
	public Text LevelText;
	public Text StarText;
	public Button CloseButton, NextLevelButton, ShareButton;
	public Image ShareImage;
	public Image[] StarImages;
	/// <summary>
	/// Texture from the latest SHARE_SCREEN event, kept so DeleteTexture can destroy it when the
	/// menu is left through Close or Next.
	/// </summary>
	Texture2D shareTexture;

	public Color disabledColor 	= new Color32(195,193,187,255);
	public Color enabledColor 	= new Color32(226,168,21,255);

	void Start () {
		shareTexture = null;
		CloseButton.onClick.AddListener (OnClose);
		NextLevelButton.onClick.AddListener (OnNextLevel);
		ShareButton.onClick.AddListener (OnShare);
	}
	void OnDestroy() {
		CloseButton.onClick.RemoveListener (OnClose);
		NextLevelButton.onClick.RemoveListener (OnNextLevel);
		ShareButton.onClick.RemoveListener (OnShare);
	}
	void OnClose () {
		DeleteTexture();
		GameServices.GetAudio ().PlayEffect ("UI_TAP");
		_menuManager.Pop ();
	}
	void OnNextLevel() {
		DeleteTexture();
		_menuManager.Pop ();
		// This menu is popped first, then the game starts with the level stored in challengeInfo,
		// and only then is the in-game menu presented on top.
		Main.GetInstance().StartChallengeGame(Pools.ui.challengeInfo.level, Pools.ui.challengeInfo.type);
		_menuManager.PresentMenu(MenuType.ChallengeInGame);
		GameServices.GetEventManager().SendUI ("next");
	}
	void OnShare() {
		string type;
		ChallengeInfoComponent info = Pools.ui.challengeInfo;
		// The share tag is "ch" for NORMAL and "hch" for every other challenge type.
		if (info.type.Equals(ChallengeType.NORMAL))
			type = "ch";
		else
			type = "hch";
		GameServices.GetEventManager().SendShare (type, info.level);
		GameServices.GetAudio ().PlayEffect ("UI_TAP");
		// This shares whatever sprite ShareImage currently shows, which is the share-screen
		// texture once that event has arrived.
		NativeShare.ShareImage(ShareImage.sprite.texture);
		GameServices.GetEventManager().SendUI("share");
	}
	private void OnStarChanged(Entitas.Group group, Entity entity, int index, IComponent component){
		// Runs for each star entity added to the group while the menu is subscribed, animating the
		// label to the new value.
		StarText.GetComponent<AnimatedText>().SetInt(entity.star.value);
	}
	private void SetStarImages(){
		for (int i = 0; i < StarImages.Length; i++) {
			StarImages [i].gameObject.GetComponent<Image> ().color = enabledColor;
		}
	}
	private void SetLevelText(){
	}
	private void ShareScreenReady(Dictionary<string, object> parameters) {
	    // The parameters must hold a Texture2D under "texture": a missing key throws
	    // KeyNotFoundException and a wrong type throws InvalidCastException.
	    Texture2D texture = (Texture2D)parameters ["texture"];
		shareTexture = texture;
		// The sprite covers the whole texture with a centred pivot (0.5, 0.5).
		ShareImage.sprite = Sprite.Create(texture, new Rect(0f, 0f, 
			texture.width, texture.height), Vector2.one * .5f);
	}
	internal override void OnMenuWillAppear () {
		base.OnMenuWillAppear ();
		// When the level equals the challenge count, for example level 30 of 30, there is no next
		// level, so the button is hidden.
		if (Pools.ui.challengeInfo.level == GameServices.GetChallengeManager ().GetChallengeCount ())
			NextLevelButton.gameObject.SetActive (false);
		else
			NextLevelButton.gameObject.SetActive (true);
		SetStarImages ();
		SetLevelText ();
		StarText.text = Pools.ui.star.value.ToString ();
		// Paired with the removals in OnMenuDidDisappear, so handlers do not pile up each time the
		// menu appears.
		Pools.ui.GetGroup (UiMatcher.Star).OnEntityAdded += OnStarChanged;
		EventBridge<GameEvent>.AddListener (GameEvent.SHARE_SCREEN, ShareScreenReady);
	}
	internal override void OnMenuWillDisappear ()
	{
		base.OnMenuWillDisappear ();
	}
	internal override void OnMenuDidDisappear ()
	{
		base.OnMenuDidDisappear ();
		Pools.ui.GetGroup (UiMatcher.Star).OnEntityAdded -= OnStarChanged;
		EventBridge<GameEvent>.RemoveListener (GameEvent.SHARE_SCREEN, ShareScreenReady);
	}
	internal override void OnMenuDidAppear ()
	{
		base.OnMenuDidAppear ();
	}

	internal override void Present (Action onComplete)
	{
		// Presentation completes at once, with no animation.
		onComplete.Invoke ();
	}
	private void DeleteTexture(){
		Destroy (shareTexture);
		shareTexture = null;
	}
}
