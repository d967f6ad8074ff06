namespace MenuSystem
{
	/// <summary>
	/// What a Menu may ask of the manager that stacks it.
	/// </summary>
	public interface IMenuManager
	{
		Menu rootMenu { get; }

		void Pop();

		Menu PresentMenu(MenuType type);
	}
}
