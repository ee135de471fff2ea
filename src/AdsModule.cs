/*
 * Shows one house ad taken from a JSON list cached in PlayerPrefs under "list_ads". cacheAds saves
 * a newly received list and starts image downloads for entries that are new or whose version
 * changed. loadAds picks a random entry that has not been clicked and fills in its name and
 * description. Once the image sprite is available it shows the panel and logs a view. A click logs
 * the event, marks the id in GameStatic so that loadAds skips it later, hides the panel and opens
 * the ad's url.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class AdsModule : MonoBehaviour {

	public Image imgAds;
	public Text nameAds;
	public Text desAds;

	// for ads
	public int ads_id;
	public string url = string.Empty;
	
	void Start () {
	
	}
	
	void Update () {
		
	}

	public void show() {
		gameObject.SetActive(true);
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Raises the click download event.
	/// </summary>
	public void onClickDownload() {
		GSM.logAds(ads_id, "click");
		GameStatic.setClickAdsID(ads_id, 1);
		hide();
		Application.OpenURL(url);
	}

	/// <summary>
	/// With no list given, only entries whose id GameStatic has not marked as clicked are
	/// considered. An empty list returns early and leaves the panel as it was.
	/// </summary>
	public void loadAds(JSONArray listAds = null) {
		if (listAds == null) {
			listAds = getListAdsNotClicked();
		}
		int size = listAds.Count;
		Debug.Log("List ads size " + size);
		if (size < 1)
		{
			return;
		}
		int index = UnityEngine.Random.Range(0, size);
		//select one 
		JSONNode ads = listAds[index].AsObject;
		ads_id = ads["id"].AsInt;
		string img_url = ads["img_url"];
		string image_id = ads["image_id"];
		string urlLink = ads["url"] == null ? string.Empty : (string)ads["url"];
		string name = ads["name"] == null ? string.Empty : (string)ads["name"];
		string des = ads["description"] == null ? string.Empty : (string)ads["description"];
		string image_path = getImagePath(image_id);
		
		nameAds.text = name + string.Empty;
		desAds.text = des + string.Empty;
		// If the image file is missing, it is downloaded first and shown from the callback, so
		// show can happen after loadAds returns. The callback reloads the sprite whatever done
		// reports.
		if (ImageDownloader.isFileExist(image_path)) {
			Sprite imgSprite = ImageDownloader.loadSprite(image_path);
			if (imgSprite != null){
				imgAds.sprite = imgSprite;
				show();
				GSM.logAds(ads_id, "view");
			}else{
				Debug.Log("imgSprite is null");
			}
		}
		else {
			Debug.Log("downLoadUrl :: " + img_url);
			ImageDownloader.download(img_url, image_path, "image", delegate (bool done) {
				Sprite imgSprite = ImageDownloader.loadSprite(image_path);
				if (imgSprite != null){
					imgAds.sprite = imgSprite;
					show();
					GSM.logAds(ads_id, "view");
				}else{
					Debug.Log("imgSprite is null");
				}
			});
		}
		url = urlLink;
	}

	public void cacheAds(JSONArray listAds) {
		// Must run before the new list is saved, because it compares the new list against the
		// previously saved one in PlayerPrefs.
		checkAndDownloadImage(listAds);
		PlayerPrefs.SetString("list_ads", listAds.ToString());
		PlayerPrefs.Save();
	}

	#region  for ads

	public JSONArray getListAds() {
		string listAdsStr = PlayerPrefs.GetString("list_ads", string.Empty);
		if (listAdsStr.Equals(string.Empty)) {
			return new JSONArray();
		}
		JSONArray listAds = JSON.Parse(listAdsStr).AsArray;
		return listAds;
	}

	public JSONArray getListAdsNotClicked() {
		JSONArray listAds = getListAds();
		JSONArray listAdsNotclick = new JSONArray();
		for (int i = 0; i < listAds.Count; i++)
        {
			JSONClass item = listAds[i].AsObject;
        	int id = item["id"].AsInt;
			if (!GameStatic.isClickAdsID(id)) {
				listAdsNotclick.Add(item);
			}
        }
		return listAdsNotclick;
	}
	/// <summary>
	/// image_id alone names the cache file, so loadAds and checkAndDownloadImage resolve the same
	/// path and find each other's downloads.
	/// </summary>
	private string getImagePath(string image_id) {
		return image_id + ".png";
	}

	private void checkAndDownloadImage(JSONArray listAds) {
		JSONArray listAdsOld = getListAds();
		
		for (int i = 0; i < listAds.Count; i++) {
			JSONNode ads = listAds[i].AsObject;
			// -1 marks an entry with no id, and such entries are skipped.
			int id = ads["id"] == null ? -1 : ads["id"].AsInt;
			if (id == -1) { continue; }
			JSONNode oldAds = _getAds(listAdsOld, id);
			// compare and download 
			if (oldAds == null || oldAds["version"].AsInt != ads["version"].AsInt) {
				string img_url = ads["img_url"] == null ? string.Empty : (string)ads["img_url"];
				if (!img_url.Equals(string.Empty)) {
					string image_id = ads["image_id"];
					string image_path = getImagePath(image_id);
					ImageDownloader.download(img_url, image_path, "image");
				}
			}
		}
	}

	/// <summary>
	/// Returns the first entry whose id matches, or null if there is none.
	/// </summary>
	private JSONNode _getAds(JSONArray list, int id) {
		for (int i = 0; i < list.Count; i++)
		{
			JSONNode ads = list[i].AsObject;
			int _id = ads["id"] == null ? -1 : ads["id"].AsInt;
			if (_id == id) {
				return ads;
			}
		}
		return null;
	}
	#endregion
}
