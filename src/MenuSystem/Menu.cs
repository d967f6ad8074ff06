using UnityEngine;

namespace MenuSystem
{
	/// <summary>
	/// Base for every screen the MenuManager stacks. Subclasses must implement Present and call its
	/// callback when the show animation ends, or the manager stays in its presenting state.
	/// </summary>
	public abstract class Menu : MonoBehaviour
	{
		[SerializeField]
		private MenuType	_type;

		[SerializeField]
		private bool		_isOverlay; // overlay is structured in a way that it looks like a popup over the last menu

		public MenuType	type
		{
			get { return _type; }
		}

		public bool		isOverlay
		{
			get { return _isOverlay; }
		}

		public bool		isAnimating
		{
			get;
			private set;
		}

		public Menu		presentingMenu
		{
			get; // The Menu that has caused this Menu to be presented. Nil if this is root Menu
			internal set;
		}

		public Menu		presentedMenu
		{
			get; // The Menu that is presented as a result of this Menu. Nil if no Menu presented
			internal set;
		}

		protected IMenuManager _menuManager
		{
			get;
			private set;
		}

		internal virtual void Init(IMenuManager menuManager)
		{
			_menuManager = menuManager;
		}

		internal abstract void Present(System.Action onComplete);

		internal virtual void OnMenuWillAppear()
		{
			// Cleared again only by OnMenuDidAppear or OnMenuDidDisappear; until then
			// HandleBackButton refuses to pop.
			isAnimating = true; // Should be set to false by the Menu in the Present method, once animation has ended

			gameObject.SetActive(true);
		}

		internal virtual void OnMenuWillDisappear()
		{
			// Cleared again only by OnMenuDidAppear or OnMenuDidDisappear; until then
			// HandleBackButton refuses to pop.
			isAnimating = true; // Should be set to false by the Menu in the Present method, once animation has ended

			// If another overlay menu is being presented, do not set gameObject to be inactive. If this menu is not active, no animations could occur.
			if (presentedMenu != null && presentedMenu.isOverlay)
				return;

			gameObject.SetActive(false);
		}

		internal virtual void OnMenuDidAppear()
		{
			isAnimating = false;
		}

		internal virtual void OnMenuDidDisappear()
		{
			isAnimating = false;
		}

		/// <summary>
		/// Returns true only when a pop was issued; false while animating or at the root, so the
		/// caller may handle the press itself.
		/// </summary>
		internal virtual bool HandleBackButton() 		// Indicates whether the Menu should handle back button or pass it up the chain
		{
			if (!isAnimating)
			{
				// Prevents from popping the root Menu

				if (_menuManager.rootMenu != this)
				{
					_menuManager.Pop();
					return true;
				}
			}

			return false;
		}
	}
}
