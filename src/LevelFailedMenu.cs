/*
 * Drives the results screen shown after a failed challenge. On appearing it colours the stars by
 * the earned count, writes the level number, the type label and the star total. Close pops the
 * menu, while Retry pops it, restarts a challenge and presents the in-game menu. Button listeners
 * are added in Start and removed in OnDestroy.
 */
using System;
using Entitas;
using MenuSystem;
using UnityEngine;
using UnityEngine.UI;

public class LevelFailedMenu : Menu {
	public Text LevelText, LevelTypeText, StarText;
	public Button CloseButton, RetryButton;
	public Image[] StarImages;

	public Color disabledColor 	= new Color32(195,193,187,255);
	public Color enabledColor 	= new Color32(226,168,21,255);

	void Start () {
		CloseButton.onClick.AddListener (OnClose);
		RetryButton.onClick.AddListener (OnRetry);
	}
	void OnDestroy() {
		CloseButton.onClick.RemoveListener (OnClose);
		RetryButton.onClick.RemoveListener (OnRetry);
	}
	void OnClose () {
		GameServices.GetAudio ().PlayEffect ("UI_TAP");
		_menuManager.Pop ();
	}
	void OnRetry() {
		_menuManager.Pop ();
		// The level passed is the stored level minus one, so a stored level 5 starts challenge 4.
		Main.GetInstance().StartChallengeGame(Pools.ui.challengeInfo.level - 1, Pools.ui.challengeInfo.type);
		_menuManager.PresentMenu(MenuType.ChallengeInGame);
		GameServices.GetEventManager().SendUI ("restart");
	}
	private void SetStarImages(){
		for (int i = 0; i < StarImages.Length; i++) {
			// With starCount 2 and three images, images 0 and 1 get enabledColor and image 2 gets
			// disabledColor.
			StarImages [i].gameObject.GetComponent<Image> ().color = i + 1 <= Pools.ui.challengeInfo.starCount ? enabledColor : disabledColor;
		}
	}
	private void SetLevelText(){
		LevelText.text = Pools.ui.challengeInfo.level.ToString();
		ChallengeType type = Pools.ui.challengeInfo.type;
		// Any type other than these three leaves LevelTypeText unchanged.
		if (type.Equals(ChallengeType.NORMAL))
			LevelTypeText.text = "Classic Level";
		else if (type.Equals(ChallengeType.HARD))
			LevelTypeText.text = "Hard Level";
		else if (type.Equals(ChallengeType.DAILY))
			LevelTypeText.text = "Daily Level";
	}

	internal override void OnMenuWillAppear () {
		base.OnMenuWillAppear ();
		SetStarImages ();
		SetLevelText ();
		StarText.text = Pools.ui.star.value.ToString ();
	}
	internal override void OnMenuWillDisappear ()
	{
		base.OnMenuWillDisappear ();
	}
	internal override void OnMenuDidDisappear ()
	{
		base.OnMenuDidDisappear ();
	}
	internal override void OnMenuDidAppear ()
	{
		base.OnMenuDidAppear ();
	}

	internal override void Present (Action onComplete)
	{
		onComplete.Invoke ();
	}
}
