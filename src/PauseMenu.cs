/*
 * Pause screen in the menu stack that freezes game time while it is fully shown and restores
 * normal speed once it has disappeared. Buttons wired in Awake resume by popping back to the
 * previous menu, restart, leave for the main menu, or flip the stored SFX setting and refresh the
 * sound icon. OnDestroy removes the same listeners.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PauseMenu : MenuSystem.Menu
{
    public Text ScoreText;
    public Text UserIDText;

    public Button ResumeButton;
    public Button SoundButton;
    public Button HomeButton;
    public Button RestartButton;

    public ToggleSprites SoundSprites;

    public GameObject RestartButtonComponent;

    void Awake()
    {
        ResumeButton.onClick.AddListener(OnResumeButton);
        SoundButton.onClick.AddListener(OnSoundButton);
        HomeButton.onClick.AddListener(OnHomeButton);
        RestartButton.onClick.AddListener(OnRestart);
    }

    void Start()
    {
        UpdateUI();
        UserIDText.text = GameServices.GetUserService().GetUserID().ToString();
    }

    public void OnSoundButton()
    {
        ToggleSound(SettingsType.SFX);
        UpdateUI();
    }

    public void OnHomeButton()
    {
        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f, false);
        GameServices.GetEventManager().SendUI("home");
        Main.GetInstance().GoToMainMenu();
    }

    public void OnResumeButton()
    {
        GameServices.GetEventManager().SendUI("resume");
        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f, false);
        _menuManager.Pop();
    }

    void OnRestart()
    {
        GameServices.GetEventManager().SendUI("restart");
        GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f, false);
        Main.GetInstance().RestartGame();
    }

    void ToggleSound(SettingsType type)
    {
        // Reads the current SFX flag and stores its inverse; the tap effect plays only in the
        // branch that turns sound back on.
        bool state = GameServices.GetDB().GetBool(type, true);

        GameServices.GetDB().SetBool(type, !state, true);

        if (state)
            GameServices.GetEventManager().SendUI("sound_off");
        else
        {
            GameServices.GetEventManager().SendUI("sound_on");
            GameServices.GetAudio().PlayEffect("UI_TAP", 1f, 1f, false);
        }
    }

    void UpdateUI()
    {
        // The icon sprite lives on the button's first child, so that child must carry an Image.
        Image SoundButtonImage = SoundButton.transform.GetChild(0).GetComponent<Image>();

        SoundButtonImage.sprite = GameServices.GetDB().GetBool(SettingsType.SFX, true) ? SoundSprites.onSprite : SoundSprites.offSprite;
    }

    internal override void OnMenuWillAppear()
    {
        // Refreshing here keeps the icon in step with the stored setting each time the menu is
        // shown, not only at Start.
        base.OnMenuWillAppear();

        UpdateUI();
    }

    internal override void OnMenuDidAppear()
    {
        base.OnMenuDidAppear();
        // Time stops only after the appear step has finished, and not while the menu is still
        // becoming visible.
        Time.timeScale = 0.0f;
    }

    internal override void Present(Action onComplete)
    {
        // With no animation, completing at once lets MenuManager run the did-appear step and clear
        // its presenting flag right away.
        onComplete.Invoke();
    }

    internal override void OnMenuDidDisappear()
    {
        base.OnMenuDidDisappear();
        // On Pop, MenuManager runs the did-disappear step straight away without calling Present,
        // so game time resumes as soon as this menu is popped.
        Time.timeScale = 1.0f;
    }

    void OnDestroy()
    {
        ResumeButton.onClick.RemoveListener(OnResumeButton);
        SoundButton.onClick.RemoveListener(OnSoundButton);
        HomeButton.onClick.RemoveListener(OnHomeButton);
        RestartButton.onClick.RemoveListener(OnRestart);
    }
}
