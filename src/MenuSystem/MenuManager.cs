using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace MenuSystem
{
	public class MenuManager : MonoBehaviour, IMenuManager
    {
		[SerializeField]
		private Menu _rootMenu;

        private Dictionary<MenuType, Menu> _menus = new Dictionary<MenuType, Menu>();

        public Menu rootMenu {
            get { return _rootMenu; }
            private set
            {
                _rootMenu = value;
            }
        }

		public Menu activeMenu
		{
			get;
			private set;
		}

		public bool isPresenting
		{
			get;
			private set;
		}

		/// <summary>
		/// Moves back one level. Unlinks both directions of the stack before toggling, and skips
		/// Present, so the revealed menu gets no show animation.
		/// </summary>
		public void Pop()
		{
			// The root, or any menu presented with no active menu before it, has no presentingMenu
			// and is never popped.
			if (activeMenu.presentingMenu == null)
        		return;

			Menu menuToBePresented = activeMenu.presentingMenu;

			menuToBePresented.presentedMenu = null;
			activeMenu.presentingMenu = null;

			Menu toBeDisappeared = activeMenu;
			activeMenu = menuToBePresented;

			ToggleMenus(toBeDisappeared, menuToBePresented, true, null);
		}

		public void PopToRoot()
		{
		}

		/// <summary>
		/// Returns null when the type is unregistered or already active; otherwise links the new
		/// menu above the current one and returns it.
		/// </summary>
		public Menu PresentMenu(MenuType type)
		{
			Menu requestedMenu;
			_menus.TryGetValue(type, out requestedMenu);

			Menu presentingMenu = activeMenu;

			if (requestedMenu == null)
				return null; // The menu of the given type has not been registered with the MenuManager

			if (requestedMenu == activeMenu) // Requested already present
				return null;

        	if (presentingMenu != null)
				presentingMenu.presentedMenu = requestedMenu;

			// Set from activeMenu before activeMenu is reassigned below, so the back link points
			// at the old top menu.
			requestedMenu.presentingMenu = activeMenu;

            activeMenu = requestedMenu;

			isPresenting = true;

			// With count 0 the coroutine runs the work in the same frame as StartCoroutine, so
			// only the coroutine wrapper is added.
			StartCoroutine(PerformAfterFrame(0, () => {
				ToggleMenus(presentingMenu, requestedMenu, false, () => {   isPresenting = false;   });
			}));

			return requestedMenu;
		}

        public bool HandleBackButton()
        {
            // Back presses during a push are ignored so two transitions never overlap;
            // isPresenting clears only when Present calls back.
            if (isPresenting)   // Avoid overlapping the transitions
                return false;

        	return activeMenu.HandleBackButton();
        }

		private void InitMenus()
		{
			IList<Menu> menus = GetAllMenus ();

			foreach (Menu m in menus)
			{
				m.Init (this);
				// Dictionary.Add throws if two child menus share a MenuType, so each type may
				// appear once.
				_menus.Add (m.type, m);
			}
		}

		private void Start()
		{
			InitMenus ();

			// Runs after InitMenus so the root type is already registered; the root gets no
			// presentingMenu.
			PresentMenu (rootMenu.type);
		}

		private IList<Menu> GetAllMenus()
		{
			// The true argument includes inactive children, so hidden menus are registered too.
			return GetComponentsInChildren<Menu> (true);
		}

		// Important note: call OnWillDisappear and OnWillAppear as soon as possible, in order to be able to chain animations. For loading menus, look for a Present completion callback.
		// completion is called when the newly active menu is the presented menu. In other words, PresentingMenu is nil.
		private void ToggleMenus(Menu presentingMenu, Menu requestedMenu, bool isPop, System.Action completion)
		{
			if (presentingMenu != null)
				presentingMenu.OnMenuWillDisappear();

        	requestedMenu.OnMenuWillAppear();

			System.Action presentAction = () => {
				if (presentingMenu != null)
					presentingMenu.OnMenuDidDisappear();

				requestedMenu.OnMenuDidAppear();
			};

			if (isPop) // Pop is overriden in the Menu subclasses, which means I cannot control the completion handler of a Menu the way I would like to. isPop prevents that
			{
				presentAction ();
			}
			else
			{
				requestedMenu.Present (() => {
                    presentAction();

                    if (completion != null)
						completion();
				});
			}
		}

		private IEnumerator PerformAfterFrame(int count, System.Action work)
		{
			for (var i = 0; i < count; i++)
				yield return null;

			work ();
		}
	}
}
