/*
 * Runs a mouse-and-keyboard level editor. A piece spawned through a PIECE_GENERATED event, or
 * clicked while gravity is off, becomes the selection in piece. Drag then snaps it to a
 * quarter-unit grid until the mouse button is released, and keys delete, rotate, mirror or resize
 * it. Every placed piece is kept in pieces, which SaveLevelData writes as JSON and LoadLevel and
 * OpenLevel rebuild from the prefab arrays. G saves the layout to PlayerPrefs and lets physics
 * move the pieces; pressing G again restores that saved layout.
 */
using UnityEngine;
using BrataRen.Framework.Bridge;
using System.Collections.Generic;

public class LevelEditor : MonoBehaviour {

	public GameObject[] objectivePrefabs;
	public GameObject[] piecePrefabs;
    /// <summary>
    /// The selected piece, set by a PIECE_GENERATED event or a click and cleared by Drop or delete;
    /// while it is set and gravity is off, it follows the mouse every frame.
    /// </summary>
    private Piece piece;
    /// <summary>
    /// Every piece in the level, in creation order; saving, deleting, the gravity toggle and
    /// reloading all work through this list.
    /// </summary>
    private List<Piece> pieces;
    public bool isGravity = false;

    float scaleFactor = 4f;
    float incValue;

    private static LevelEditor instance;

    public static LevelEditor Instance(){
        return instance;
    }
	void Awake () {
        instance = this;
        pieces = new List<Piece> ();
		EventBridge<LevelEditorEvent>.AddListener(LevelEditorEvent.PIECE_GENERATED, OnButtonClick);

        // Step for the arrow-key size changes: 1 / 4 * 2 = 0.5 units of local scale per press.
        incValue = 1 / scaleFactor * 2;
	}
	void OnDestroy () {
		EventBridge<LevelEditorEvent>.RemoveListener(LevelEditorEvent.PIECE_GENERATED, OnButtonClick);
	}
	
	/// <summary>
	/// Makes the freshly spawned piece the selection, so it is dragged at once, gives it a random
	/// grey between 0.2 and 1, and records it in pieces; the parameters must carry the spawned
	/// GameObject under the key "piece".
	/// </summary>
	public void OnButtonClick (System.Collections.Generic.Dictionary <string, object> parameters) {
		piece = ((GameObject)(parameters ["piece"])).GetComponent<Piece>();
		float val = Random.Range(0.2f, 1);
		piece.GetComponentInChildren<SpriteRenderer>().color = new Color(val,val,val);
        pieces.Add (piece);
        Debug.Log (pieces.Count);
	}
    public bool IsGravityOn(){
        return isGravity;
    }
	void Update () {

        if(!isGravity)
        {
            if (piece == null)
            {
                Hold();
            }
            else
            {
                Drag();
            }
        }
        KeyboardFunctions();
	}
	
	void Hold () {
		if (Input.GetMouseButtonDown(0)) {
			// A zero-length ray only finds a collider under the cursor, and a hit object without a
			// Piece component leaves the selection null.
			RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
            if (hitInfo)
            {
                piece = hitInfo.transform.GetComponent<Piece>();
            }
		}
	}
	
	void Drag () {
		Vector3 pos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        // Snaps each axis to the grid: x = 1.37 gives 1.37 * 4 = 5.48, rounded to 5, divided back
        // to 1.25; z is forced to 0.
        Vector3 p = new Vector3(Mathf.Round(pos.x * scaleFactor)/scaleFactor, Mathf.Round(pos.y * scaleFactor) / scaleFactor, 0);

        piece.transform.position = p;

		if (Input.GetMouseButtonUp(0)) {
			Drop();
		}
	}

	void Drop () {
        piece = null;
	}

    void KeyboardFunctions()
    {
        DeleteControl();
        RotateControl();
        MirrorControl();
        SizeControl();
        GravityControl();

        SaveLevelToFile();
        LoadLevelFromFile();
    }

    private void LoadLevelFromFile()
    {
    }

    private void SaveLevelToFile()
    {
    }

    private void GravityControl()
    {
        if(Input.GetKeyDown(KeyCode.G))
        {
            // Turning gravity on saves the layout first, so that turning it off can restore the
            // positions physics has changed, then makes every piece's Rigidbody2D non-kinematic.
            if (isGravity == false)
            {
                PlayerPrefs.SetString("savedLevelData", SaveLevelData());

                for (int i = 0; i < pieces.Count; i++)
                {
                    pieces[i].GetComponent<Rigidbody2D>().isKinematic = false;
                }
            }
            else
            {
                // Turning gravity off rebuilds every piece from the saved JSON as new prefab
                // instances, each with a new random tint.
                LoadLevel(PlayerPrefs.GetString("savedLevelData"));
            }
            isGravity = !isGravity;
        }
    }

    private void SizeControl()
    {
        // Each arrow press changes one axis of local scale by incValue; for example, Right Arrow
        // takes x from 1 to 1.5 and Left Arrow takes it back to 1.
        if(Input.GetKeyDown(KeyCode.RightArrow) && piece != null)
        {
            Vector3 s = piece.transform.localScale;
            piece.transform.localScale = s + new Vector3(incValue, 0, 0);
            Debug.Log(piece.transform.localScale);
        }
        if (Input.GetKeyDown(KeyCode.LeftArrow) && piece != null)
        {
            Vector3 s = piece.transform.localScale;
            piece.transform.localScale = s + new Vector3(-incValue, 0, 0);
            Debug.Log(piece.transform.localScale);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow) && piece != null)
        {
            Vector3 s = piece.transform.localScale;
            piece.transform.localScale = s + new Vector3(0, incValue, 0);
            Debug.Log(piece.transform.localScale);
        }
        if (Input.GetKeyDown(KeyCode.DownArrow) && piece != null)
        {
            Vector3 s = piece.transform.localScale;
            piece.transform.localScale = s + new Vector3(0, -incValue, 0);
            Debug.Log(piece.transform.localScale);
        }
    }

    private void MirrorControl()
    {
        if (Input.GetKeyDown(KeyCode.M) && piece != null)
        {
            Vector3 scale = piece.transform.localScale;
            piece.transform.localScale = new Vector3(scale.x, -scale.y, scale.z);
        }
    }
    private void RotateControl()
    {
        if (Input.GetKeyDown(KeyCode.R) && piece != null)
        {
            piece.transform.localEulerAngles += new Vector3(0, 0, 90);
        }
    }

    private void DeleteControl ()
    {
        if (Input.GetKeyDown(KeyCode.D) && piece != null)
        {
            // The piece is removed from the list before it is destroyed, so later saves and
            // gravity toggles never reach the destroyed piece.
            pieces.Remove(piece);
            Destroy(piece.gameObject);
            piece = null;
            printPositions();
        }
    }
    
    private void printPositions ()
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            Debug.Log(pieces [i].transform.position);
        }
    }

    public string SaveLevelData()
    {
        // Records each piece's id, type, world position, local scale and local Euler angles;
        // OpenLevel reads the same fields back.
        LevelData data = new LevelData();
        for (int i = 0; i < pieces.Count; i++)
        {
            PieceData pieceData = new PieceData();
            pieceData.pieceID = pieces[i].PieceId;
            pieceData.pieceType = pieces[i].PieceType;
            pieceData.position = new CustomVector3(pieces[i].transform.position);
            pieceData.scale = new CustomVector3(pieces[i].transform.localScale);
            pieceData.eulerAngles = new CustomVector3(pieces[i].transform.localEulerAngles);
            data.pieces.Add(pieceData);
        }
        string str = Newtonsoft.Json.JsonConvert.SerializeObject(data);
        Debug.Log (str);
        return str;
    }

    public void LoadLevel (string str)
    {
        // Deserializes first, so if the JSON fails to parse, the method exits before any existing
        // piece is destroyed.
        LevelData data = Newtonsoft.Json.JsonConvert.DeserializeObject<LevelData>(str);
        for (int i = 0; i < pieces.Count; i++)
        {
            Destroy (pieces[i].gameObject);
        }
        pieces.Clear();
        OpenLevel(data);
    }

    public void OpenLevel (LevelData data)
    {
        for (int i = 0; i < data.pieces.Count; i++)
        {
            GameObject g;
            // The type picks the prefab array and pieceID indexes into it, so a saved id must be
            // below that array's length.
            if (data.pieces [i].pieceType.Equals (PieceType.PIECE))
            {
                g = Instantiate(piecePrefabs[data.pieces[i].pieceID], Vector3.zero, Quaternion.identity);
            }
            else
            {
                g = Instantiate(objectivePrefabs[data.pieces[i].pieceID], Vector3.zero, Quaternion.identity);
            }
            g.transform.SetParent(transform);
            Piece p = g.GetComponent<Piece>();
            p.transform.position = data.pieces[i].position.ToVector3();
            p.transform.localScale = data.pieces[i].scale.ToVector3();
            p.transform.localEulerAngles = data.pieces[i].eulerAngles.ToVector3();
            float val = Random.Range(0.2f, 1);
            p.GetComponentInChildren<SpriteRenderer>().color = new Color(val, val, val);
            pieces.Add(p);
        }
    }

    private void OnDrawGizmos()
    {
        float levelHeight = GameConfig.LEVEL_HEIGHT;
    }

}
