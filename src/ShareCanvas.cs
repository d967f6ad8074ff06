/*
 * References to a share canvas's score text, skin image and info text.
 */
using UnityEngine;
using UnityEngine.UI;
public class ShareCanvas : MonoBehaviour
{
	public Text ScoreText;
	public Image Skin;
	public Text InfoText;
}
