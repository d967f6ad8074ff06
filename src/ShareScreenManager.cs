/*
 * Renders a share image off screen. Init or InitChallenge builds a root object holding a disabled
 * orthographic camera and a share canvas prefab, filled with the score or level, a mode label and
 * the current skin. RenderImageWrapper then renders the camera to a 1080x1920 texture and copies
 * its centred 770x510 area into a Texture2D. That texture goes to the callback before the manager
 * is destroyed; OnDestroy removes the camera and canvas but not the texture.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShareScreenManager : MonoBehaviour {
	private float height;
	private float width;
	private Camera _camera;
	private GameObject canvas;
	private Texture2D texture;

	/// <summary>
	/// Init the specified score and index.
	/// </summary>
	/// <param name="score">Score.</param>
	/// <param name="index">Index.</param>
	public static ShareScreenManager Init (int score, int index = 0) {

		GameObject rootObj = new GameObject ("ShareScreenManager");
		// Each index gets its own spot away from the scene: index 0 at (-100, -100), index 1 at
		// (-200, -200). The prefab loaded is ShareScreen/ShareCanvas followed by the index.
		rootObj.transform.position = new Vector3 (-100 - 100 * index, -100 - 100 * index, 0);

		ShareScreenManager shareScreenManager = rootObj.AddComponent<ShareScreenManager> ();

		// These only size the render texture made in RenderImage.
		shareScreenManager.width = 1080f;
		shareScreenManager.height = 1920f;

		// The camera is built first because the canvas is given it as its world camera.
		shareScreenManager._camera = shareScreenManager.GenerateCamera ();

		shareScreenManager.canvas = shareScreenManager.GenerateCanvasObj (rootObj, shareScreenManager._camera, score, "ShareScreen/ShareCanvas" + index);
		return shareScreenManager;
	}

	public static ShareScreenManager InitChallenge (int level, ChallengeType type) {

		GameObject rootObj = new GameObject ("ShareScreenManager");
		rootObj.transform.position = new Vector3 (-200, -200, 0);

		ShareScreenManager shareScreenManager = rootObj.AddComponent<ShareScreenManager> ();

		shareScreenManager.width = 1080f;
		shareScreenManager.height = 1920f;

		shareScreenManager._camera = shareScreenManager.GenerateCamera ();

		shareScreenManager.canvas = shareScreenManager.GenerateChallengeCanvasObj (rootObj, shareScreenManager._camera, level, type, "ShareScreen/ChallengeShareCanvas");
		return shareScreenManager;
	}

	public void RenderImageWrapper (System.Action<Texture2D> callback) {

		// Frees a texture left from an earlier render before starting a new one.
		if (texture != null) {
			Destroy (texture);
			texture = null;
		}

		StartCoroutine (RenderImage (callback));
	}

	/// <summary>
	/// 渲染生成分享图片
	/// </summary>
	public IEnumerator RenderImage (System.Action<Texture2D> callback) {

		// Waits until the frame's rendering is done before drawing with the share camera.
		yield return new WaitForEndOfFrame ();

		int textureWidth = 770;
		int textureHeight = 510;

		RenderTexture rt = new RenderTexture ((int)width, (int)height, 24);
		_camera.targetTexture = rt;
		texture = new Texture2D (textureWidth, textureHeight, TextureFormat.RGB24, false);
		_camera.Render ();

		// ReadPixels reads from the active render texture, so it is set first.
		RenderTexture.active = rt;
		// Reads the centre, starting at x 540 - 385 = 155 and y 960 - 255 = 705, for a 770 by 510
		// area.
		texture.ReadPixels (new Rect (width / 2 - textureWidth / 2, height / 2 - textureHeight / 2, textureWidth, textureHeight), 0, 0);
		_camera.targetTexture = null;
		RenderTexture.active = null;
		Destroy (rt);
		texture.Apply ();

		yield return new WaitForEndOfFrame ();

		// The callback runs before the root object is destroyed, so the camera and canvas still
		// exist during it.
		callback (texture);
		Destroy (gameObject);
	}

	/// <summary>
	/// Generates the canvas object.
	/// </summary>
	/// <returns>The canvas object.</returns>
	/// <param name="rootObj">Root object.</param>
	/// <param name="cameraObj">Camera object.</param>
	private GameObject GenerateCanvasObj (GameObject rootObj, Camera cameraObj, int score, string canvasPath){

		//实例化Canvas对象
		GameObject canvas = Instantiate (Resources.Load(canvasPath), new Vector3 (0, 0, 0), Quaternion.identity) as GameObject;
		// Parented without keeping world position, then zeroed, so the canvas starts at the root
		// object's off-screen spot.
		canvas.transform.SetParent(rootObj.transform, false);
		canvas.transform.localPosition = Vector3.zero;

		//设置Canvas的RenderCamera
		canvas.GetComponent<Canvas>().worldCamera = cameraObj;
		canvas.GetComponent<ShareCanvas>().ScoreText.text = score.ToString();
		canvas.GetComponent<ShareCanvas>().Skin.sprite = GameServices.GetSkinManager().GetSkinSprite();
		// Only NORMAL, HARD and SPEED set a label; other endless types keep the prefab's text.
		EndlessType type = Pools.ui.endlessInfo.type;
		if (type.Equals (EndlessType.NORMAL)) {
			canvas.GetComponent<ShareCanvas> ().InfoText.text = "CLASSIC MODE";
		} else if (type.Equals (EndlessType.HARD)) {
			// Hard mode also gives the skin image the material loaded from
			// Materials/SpriteSeperateAlpha1.
			canvas.GetComponent<ShareCanvas> ().Skin.GetComponent<Image> ().material = Resources.Load ("Materials/SpriteSeperateAlpha1")as Material;
			canvas.GetComponent<ShareCanvas> ().InfoText.text = "HARD MODE";
		} else if (type.Equals (EndlessType.SPEED)) {
			canvas.GetComponent<ShareCanvas> ().InfoText.text = "SPEED MODE";
			// Speed mode shows a distance: 5 gives 5 followed by "meters" in size 40, while 1 or
			// less uses "meter".
			if (score > 1) {
				canvas.GetComponent<ShareCanvas> ().ScoreText.text = score + "<size=40>meters</size>";
			} else {
				canvas.GetComponent<ShareCanvas> ().ScoreText.text = score + "<size=40>meter</size>";
			}
		}
		return canvas;
	}

	/// <summary>
	/// Generates the canvas object.
	/// </summary>
	/// <returns>The canvas object.</returns>
	/// <param name="rootObj">Root object.</param>
	/// <param name="cameraObj">Camera object.</param>
	private GameObject GenerateChallengeCanvasObj (GameObject rootObj, Camera cameraObj, int level, ChallengeType type, string canvasPath){

		//实例化Canvas对象
		GameObject canvas = Instantiate (Resources.Load(canvasPath), new Vector3 (0f, 0f, 0f), Quaternion.identity) as GameObject;
		canvas.transform.SetParent(rootObj.transform, false);
		canvas.transform.localPosition = Vector3.zero;

		//设置Canvas的RenderCamera
		canvas.GetComponent<Canvas>().worldCamera = cameraObj;
		canvas.GetComponent<ShareCanvas>().ScoreText.text = level.ToString();
		// Types other than NORMAL, HARD and DAILY keep the prefab's label.
		if (type.Equals (ChallengeType.NORMAL)) {
			canvas.GetComponent<ShareCanvas> ().InfoText.text = "Classic Level";
		} else if (type.Equals (ChallengeType.HARD)) {
			canvas.GetComponent<ShareCanvas> ().InfoText.text = "Hard Level";
		} else if (type.Equals (ChallengeType.DAILY)) {
			canvas.GetComponent<ShareCanvas> ().InfoText.text = "Daily Level";
		}

		canvas.GetComponent<ShareCanvas>().Skin.sprite = GameServices.GetSkinManager().GetSkinSprite();
		// The skin is drawn 1.3 times larger on the challenge canvas.
		canvas.GetComponent<ShareCanvas>().Skin.GetComponent<RectTransform>().localScale = Vector3.one * 1.3f;
		if (type.Equals (ChallengeType.HARD)) {
			canvas.GetComponent<ShareCanvas>().Skin.GetComponent<Image>().material = Resources.Load ("Materials/SpriteSeperateAlpha1") as Material;
		}
		return canvas;
	}

	/// <summary>
	/// 生成相机对象
	/// </summary>
	/// <returns>The camera.</returns>
	private Camera GenerateCamera () {
		//实例化Camera对象
		GameObject cameraObj = new GameObject ("Screenshot Camera");
		cameraObj.tag = "Untagged";
		Camera cameraCom = cameraObj.AddComponent<Camera> (); //添加Camera
		// Disabled so it draws only when RenderImage calls Render.
		cameraCom.enabled = false;
		cameraCom.depth = -1; //设置为负表示不采用任何相机拍摄
		cameraCom.orthographic = true; //设置为正交相机,非常重要
		cameraCom.clearFlags = CameraClearFlags.Depth; //设置相机的ClearFlags为Depth
		cameraCom.backgroundColor = new Color32(0, 0, 0, 0); //设置为透明
		cameraCom.orthographicSize = 5f; //相机大小

		//设置Camera的初始位置
		cameraObj.transform.SetParent(this.transform, false);
		// Sits at local z -1 facing the root's origin; an orthographic size of 5 covers 10 units
		// of height.
		cameraObj.transform.localPosition = new Vector3 (0, 0, -1);
		//设置视口矩阵
		cameraCom.rect = new Rect(0, 0, 1, 1);
		//返回Camera对象
		return cameraCom;
	}

	void OnDestroy () {
		Destroy (_camera);
		Destroy (canvas);
	}

}
