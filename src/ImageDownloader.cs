using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Downloads images into the game's data folder and loads them back as sprites.
/// </summary>
public class ImageDownloader {

    public static bool isFileExist(string path) {
        return File.Exists(AppUtil.FilePath + "/" + path);
    }

    /// <summary>
    /// Returns null when the file can't be read as an image.
    /// </summary>
    public static Sprite loadSprite(string path) {
        Texture2D tex = AppUtil.LoadTexture2D(path);
        if (tex == null) {
            return null;
        }
        return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
    }

    public static void download(string url, string path, string type, Action<bool> cb = null) {
        Coroutiner.StartCoroutine(downloadFile(url, path, cb));
    }

    private static IEnumerator downloadFile(string url, string path, Action<bool> cb) {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        bool isDone = request.error == null;
        if (isDone) {
            File.WriteAllBytes(AppUtil.FilePath + "/" + path, request.downloadHandler.data);
        }
        else {
            Debug.Log("download error :: " + url + " - " + request.error);
        }

        if (cb != null) {
            cb(isDone);
        }
    }
}
