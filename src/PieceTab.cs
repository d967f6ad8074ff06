/*
 * Builds the piece palette: one 100 by 100 button per piece prefab, each with the prefab's sprite
 * and a PieceButton bound to that prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.Framework.Bridge;

public class PieceTab : MonoBehaviour {
    
    public GameObject scroolPanel;
    public GameObject buttonPrefab;

	private GameObject[] piecePrefabs;

	// Use this for initialization
	public void Start ()
	{
	piecePrefabs = LevelEditor.Instance ().piecePrefabs;
        CreateButtons();
    }

    private void CreateButtons()
    {
        for (int i = 0; i < piecePrefabs.Length; i++)
        {
            GameObject g = Instantiate (buttonPrefab);
            g.transform.parent = scroolPanel.transform;
            g.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            // Local scale is reset to one after reparenting into the panel, so the button keeps
            // its own size.
            g.transform.localScale = Vector3.one;
            g.GetComponentInChildren<Image>().sprite = piecePrefabs[i].GetComponentInChildren<SpriteRenderer>().sprite;
            PieceButton pb = g.AddComponent<PieceButton>();
            pb.SetPrefab(piecePrefabs[i]);
        }
    }

}
