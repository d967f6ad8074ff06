/*
 * Fills a scroll panel with one 100 by 100 button per objective prefab, each showing the prefab's
 * sprite and carrying a PieceButton that spawns that prefab.
 */
using UnityEngine;
using UnityEngine.UI;
using BrataRen.Framework.Bridge;

public class ObjectiveTab : MonoBehaviour {

    public GameObject scroolPanel;
    public GameObject buttonPrefab;

	private GameObject[] objectivePrefabs;

	// Use this for initialization
	public void Start ()
	{
		// Reads the array from the LevelEditor singleton, so LevelEditor's Awake must have run
		// before this Start.
		objectivePrefabs = LevelEditor.Instance ().objectivePrefabs;
        CreateButtons();
    }

    private void CreateButtons()
    {
        for (int i = 0; i < objectivePrefabs.Length; i++)
        {
            GameObject g = Instantiate (buttonPrefab);
            g.transform.parent = scroolPanel.transform;
            g.GetComponent<RectTransform>().sizeDelta = new Vector2(100, 100);
            g.transform.localScale = Vector3.one;
            g.GetComponentInChildren<Image>().sprite = objectivePrefabs[i].GetComponentInChildren<SpriteRenderer>().sprite;
            PieceButton pb = g.AddComponent<PieceButton>();
            pb.SetPrefab(objectivePrefabs[i]);
        }
    }
}
