/*
 * Static helpers for screen capture, image files, sharing and small array conversions. A capture
 * either reads screen pixels into a Texture2D and writes a PNG through WritePNG, or uses
 * Application.CaptureScreenshot. Outside the editor, file names are prefixed with FilePath; in the
 * editor they stay relative. The ShareWithCapture coroutines write the share image, wait for the
 * end of a frame, then pass the same resolved path to Share, which hands it to SocialConnector on
 * mobile and only logs elsewhere. GetRect maps a UI object to screen pixels from a 1080x1920
 * reference layout.
 */
using System;
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;

public class AppUtil {

	/// <summary>
	/// The reference resolution that GetRect scales from.
	/// </summary>
	public const float WIDTH = 1080f;
	public const float HEIGHT = 1920f;

	// share text
	private const string SHARE_BEFORE_TEXT = "";
	private const string SHARE_AFTER_TEXT = "";

	public const string IMAGE_FILE_NAME_SHARE = "PianoTiles.png";
	
	/// <summary>
	/// When it is not empty, this replaces persistentDataPath in every file path built here.
	/// </summary>
	public static string permitFilePath = string.Empty;
	
	public const string IMAGE_FILE_NAME = "PianoTiles1";
	public const string IMAGE_FILE_NAME_2 = "PianoTiles2";

	public static string FilePath {
		get {
			// for debug 
			if (AppUtil.permitFilePath.Length > 0)
				return AppUtil.permitFilePath;
			else return Application.persistentDataPath;
		}
	}

	public static string AndroidSdCardFilePath {
		get {
			return "/mnt/sdcard/Android/data/" + Application.bundleIdentifier + "/files";
		}
	}

	/// <summary>
	/// Meant to be called every frame, since GetKeyUp is true only in the frame the key is
	/// released. An active object tagged "Dialog" blocks the action unless isActionInSpiteOfDialog
	/// is true.
	/// </summary>
	public static void DeviceBackButton(UnityEngine.Events.UnityAction action = null, bool isActionInSpiteOfDialog = false) {
  		if (Input.GetKeyUp(KeyCode.Escape)) {
			GameObject dialog = GameObject.FindGameObjectWithTag("Dialog");
			if (dialog == null) {
		    	action();
			} else if (isActionInSpiteOfDialog) {
				action();
			}
		
		}
	}

	/// <summary>
	/// Gets the rect.
	/// </summary>
	/// <returns>The rect.</returns>
	/// <param name="obj">Object.</param>
	public static Rect GetRect(GameObject obj) {
		RectTransform rt = obj.GetComponent<RectTransform>();
		Rect rect = rt.rect;
		Vector3 pos = rt.localPosition;
		float xRate = Screen.width / WIDTH;
		float yRate = Screen.height / HEIGHT;
		// 540 and 960 are half of WIDTH and HEIGHT, so a localPosition measured from the canvas
		// center becomes a position from the bottom-left. For example, on a 540x960 screen a
		// 200x100 object at (0, 0) gives Rect(270, 480, 100, 50). x and y are the object's
		// position, not its corner.
		Rect _res = new Rect((540 + pos.x) * xRate, (960 + pos.y) * yRate, rect.width * xRate, rect.height * yRate);
		return _res;
	}
	public static Vector3 GetRectPosition(GameObject obj) {
		return GetRect(obj).position;
	}

	public static Texture2D WriteTexture(Rect? rect = null) {
		Rect _rect = (rect != null) ? (Rect)rect : new Rect(0, 0, Screen.width, Screen.height);
		Texture2D tex = new Texture2D((int)_rect.width, (int)_rect.height, TextureFormat.RGB24, false);
		// ReadPixels copies from the current render target, so callers run it after
		// WaitForEndOfFrame once the frame is drawn. RGB24 drops alpha.
		tex.ReadPixels(_rect, 0, 0);
		tex.Apply();
		return tex;
	}

	public static void WritePNG(Texture2D tex, string fileName = "", float resizeScale = 1.0f) {
		if (resizeScale != 1.0f)
			TextureScale.Point(tex, (int)(tex.width * resizeScale), (int)(tex.height * resizeScale));
		byte[] pngData = tex.EncodeToPNG();
		if (fileName.Length == 0) fileName = "image";
		// Mobile platform
		if (!Application.isEditor) fileName = AppUtil.FilePath + "/" + fileName;
		File.WriteAllBytes(fileName, pngData);
	}
	public static void WritePNGtoRect(Rect? rect = null, string fileName = "") {
		WritePNG(WriteTexture(rect), fileName);
	}

	public static void WriteTexture(string imageName, string format = "png") {
		// get texture
		Texture2D texture = Resources.Load<Texture2D>("Textures/" + imageName);

		byte[] bytes;

		// Only "jpg" gets JPG bytes; any other format gets PNG bytes, and the extension uses
		// format as given.
		switch (format) {
		case "jpg":
			bytes = texture.EncodeToJPG();
			break;
		default:
			bytes = texture.EncodeToPNG();
			break;
		}
		File.WriteAllBytes(AppUtil.FilePath + "/" + imageName + "." + format, bytes);
	}
	
	public static void Share(string text, string textureUrl = null) {
		if (Application.isMobilePlatform) {
			SocialConnector.SocialConnector.Share(SHARE_BEFORE_TEXT + text + SHARE_AFTER_TEXT, string.Empty, textureUrl);
		}
		else {
			Debug.Log(SHARE_BEFORE_TEXT + text + SHARE_AFTER_TEXT);
		}
	}

	public static IEnumerator ShareWithCapture(string text, Texture2D tex) {
		WritePNG(tex, IMAGE_FILE_NAME_SHARE, 1.0f);
		// The PNG is written before the wait, so the file exists by the time Share receives its
		// path.
		yield return new WaitForEndOfFrame();
		string fileName = AppUtil.IMAGE_FILE_NAME_SHARE;
		
		if (!Application.isEditor)
			fileName = AppUtil.FilePath + "/" + AppUtil.IMAGE_FILE_NAME_SHARE;
		Share(text, fileName);
	}

	public static IEnumerator ShareWithCapture(string text, Rect? rect = null) {
		// The first wait lets the frame finish rendering before capture. The second wait lets the
		// capture, which happens at the end of a frame, be written before the path is shared.
		yield return new WaitForEndOfFrame();
		if (rect == null)
			Application.CaptureScreenshot(AppUtil.IMAGE_FILE_NAME_SHARE);
		else 
			WritePNGtoRect(rect, AppUtil.IMAGE_FILE_NAME_SHARE);
		yield return new WaitForEndOfFrame();

		string fileName = AppUtil.IMAGE_FILE_NAME_SHARE;
		
		if (!Application.isEditor)
			fileName = AppUtil.FilePath + "/" + AppUtil.IMAGE_FILE_NAME_SHARE;
		Share(text, fileName);
	}

	public static IEnumerator ShareWithCapture(string text, GameObject obj) {
		yield return ShareWithCapture(text, GetRect(obj));
	}

	public static IEnumerator ScreenCapture(int captureCount, Rect? rect = null) {
		yield return new WaitForEndOfFrame();
		string fileName = string.Empty;

		// Alternates file names by parity so that a new capture does not overwrite the previous
		// one: a count of 4 writes PianoTiles1, and 5 writes PianoTiles2.
		if (captureCount % 2 == 0) { 
			fileName = AppUtil.IMAGE_FILE_NAME;
		} else {
			fileName = AppUtil.IMAGE_FILE_NAME_2;
		}
		if (rect == null)
			Application.CaptureScreenshot(fileName);
		else 
			WritePNGtoRect(rect, fileName);
	}

	public static Texture2D LoadTexture2D(string fileName) {
		Texture2D tex = new Texture2D(0, 0);
		if (fileName.Length == 0)
			fileName = AppUtil.IMAGE_FILE_NAME;
		
		if (!Application.isEditor)
			fileName = AppUtil.FilePath + "/" + fileName;
		// LoadImage replaces the 0x0 size with the image's own size. Null is returned when
		// there is no such file or decoding fails.
		byte[] data = LoadBin(fileName);
		if (data != null && tex.LoadImage(data))
			return tex;
		else
			return null;
	}

	/// <summary>
	/// Reads the whole file into memory, or returns null if the path does not exist.
	/// </summary>
	public static byte[] LoadBin(string path) {
		FileInfo f = new FileInfo(path);
		if (f != null && f.Exists) {
			FileStream st = new FileStream(path, FileMode.Open);
			BinaryReader bin = new BinaryReader(st);

			byte[] ret = bin.ReadBytes((int)bin.BaseStream.Length);

			bin.Close();
			return ret;
		}
		return null;
	}

	public static void SendAnalyticsEvent(string eventName, Dictionary<string, object> dict = null) {
		// Debug builds only log, so test runs send no analytics events.
		if(!Debug.isDebugBuild)
			UnityEngine.Analytics.Analytics.CustomEvent(eventName, dict);
		else
			Debug.Log("Unity Analytics CustomEvent Send : " + eventName );

	}

	public static float[] GetListXFromVector2(Vector2[] list) {
		float[] listRes = new float[list.Length];
		for (int i = 0; i < list.Length; i++)
        {
        	listRes[i] = list[i].x;
        }
		return listRes;
	}
	public static float[] GetListYFromVector2(Vector2[] list) {
		float[] listRes = new float[list.Length];
		for (int i = 0; i < list.Length; i++)
        {
        	listRes[i] = list[i].y;
        }
		return listRes;
	}
	public static Vector2[] GetListVector2FromXY(float[] listX, float[] listY) {
		// The length comes from listX, so listY must be at least as long.
		Vector2[] listRes = new Vector2[listX.Length];
		for (int i = 0; i < listRes.Length; i++)
        {
        	listRes[i] = new Vector2(listX[i], listY[i]);
        }
		return listRes;
	}
}
