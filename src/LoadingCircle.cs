/*
 * Static access to one loading indicator: Awake registers the latest instance and hides it, and
 * Show and Hide toggle it and isVisible.
 */
using UnityEngine;

public class LoadingCircle : MonoBehaviour {

	private static LoadingCircle _instance;
	public static bool isVisible { get; private set; }

	void Awake()
	{
		_instance = this;
		gameObject.SetActive(false);
	}

	public static void Show()
	{
		_instance.gameObject.SetActive(true);
		isVisible = true;
	}

	public static void Hide()
	{
		_instance.gameObject.SetActive(false);
		isVisible = false;
	}
}
