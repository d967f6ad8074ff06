namespace MenuSystem
{
	/// <summary>
	/// The screens the MenuManager knows; each Menu carries one in its serialized _type.
	/// </summary>
	public enum MenuType
	{
		Main,
		InGame,
		InGameSpeed,
		EndlessGameOver,
		Challenge,
		ChallengeInGame,
		LevelCompleted,
		LevelFailed,
		Pause,
		Settings,
		SkinShop,
		RemoveAds,
		CustomPopup,
		Credits,
		RVPopup
	}
}
