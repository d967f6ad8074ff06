/*
 * Holds serialized level-pack buttons, a remaining-time label and a grey colour, without
 * behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelPack : MonoBehaviour {
	private int levelPack;
	[SerializeField]
	private Button[] buttons;
	[SerializeField]
	private Text remainingTimeText;

	Color greyColor = new Color32(57,55,47,255);
}
