/*
 * Cell view for one song row in the scroller. SetInfo stores the song id and fills the number,
 * title, singer, stars, favourite marker and the locked or unlocked look; Play, toggleLikeSong and
 * viewAdsToUnlock all act on that stored id, so SetInfo must run before them. Unlocking counts ad
 * views per song, and once the required number is reached it marks the song unlocked and reloads
 * the list for the current tab.
 */
using UnityEngine;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

public class SongUI : EnhancedScrollerCellView
{
	public MainUI mainUI;

	//main ui
	public Text indexTxt;
	public Text songNameTxt;
	public Text singerTxt;

	public GameObject[] Stars;
	public TabHeader favoriteStar;

	public GameObject starContainer;
	public GameObject guildText;
	public GameObject playButton;
	public GameObject unlockButton;
	public GameObject iconLock;
	public Text numAdsRemainText;

	public Image mainBackground;
	public Image tabHeader;
	public Image tabHeader2;

	/// <summary>
	/// Entry 0 colours a locked row and entry 1 an unlocked one, so both arrays need at least two
	/// colours.
	/// </summary>
	public Color[] backgroundColor;
	public Color[] headerColor;

	public string songID;

	/// <summary>
	/// Re-reads the stars for the stored songID, so a recycled cell shows the stars of the song it
	/// last held until SetInfo runs again.
	/// </summary>
	void OnEnable() {
		for (int i = 0; i < Stars.Length; i++) {
			// Star i is shown when i is below the count; with 2 stars, Stars[0] and Stars[1] show
			// and the rest hide.
			Stars [i].SetActive (i < GameStatic.getHighScoreStar (songID));
		}
	}

	public void SetInfo(string index, string songName, string singer, int star, string song_id, int numAdsRemain, bool isFavorite, bool isUnlock) {
		songID = song_id;
		indexTxt.text = index;
		songNameTxt.text = songName;
		singerTxt.text = singer;
		for (int i = 0; i < Stars.Length; i++) {
			Stars [i].SetActive (i < star);
		}
		favoriteStar.setActive (isFavorite);

		// update UI
		updateSongStatus (isUnlock, numAdsRemain);
	}

	public void Play() {
		GameStatic.ins.mainUI.loadNewGame (songID);
		GameSounds.ins.playButtonClick ();
	}

	public void toggleLikeSong () {
		var isLiked = GameStatic.ins.isFavoriteSong (songID);
		favoriteStar.setActive (!isLiked);
		// Stores the opposite of the state read above, 1 for liked and 0 for not.
		GameStatic.ins.setFavoriteSong (songID, isLiked ? 0 : 1);
		GameSounds.ins.playButtonClick ();

		if (isLiked == false) {
			ToastManager.showToast ("Add to favorite success!", false);
		} else {
			ToastManager.showToast ("Remove from favorite!", false);
		}
	}

	public void viewAdsToUnlock () {
		if (GameConfig.AUTO_PLAY) {
			// With AUTO_PLAY the ad is skipped and a view is counted at once; if 3 views are
			// required and 2 were counted, this makes 3, the remainder is 0 and the song unlocks.
			int numberAdsOfSong = GameStatic.ins.getNumberAdsOfSong (songID) + 1;
			GameStatic.ins.setNumberAdsOfSong (songID, numberAdsOfSong);
			int numAdsRemain = GameConfig.NUMBER_ADS_TO_UNLOCK_SONG - numberAdsOfSong;
			if (numAdsRemain <= 0) {
				GameStatic.ins.setSongStatus (songID, 1);
				updateSongStatus (true, numAdsRemain);
				GameStatic.ins.mainUI.unlockSongID = songID;
				GameStatic.ins.mainUI.checkAndShowUnlockSong ();
				// Rebuilding the list moves or removes the placeholder row and renumbers rows now
				// that this song is unlocked.
				GameStatic.ins.mainUI.listSongController.loadListSong (GameStatic.ins.mainUI.listSongController.currentTab);
			} else {
				updateSongStatus (false, numAdsRemain);
			}
		} else {
			// A view is counted only in the success callback; the failure callback just tells the
			// player no ad is available.
			AdsManager.ins.ShowRewardedAd (() => {
				int numberAdsOfSong = GameStatic.ins.getNumberAdsOfSong (songID) + 1;
				GameStatic.ins.setNumberAdsOfSong (songID, numberAdsOfSong);
				int numAdsRemain = GameConfig.NUMBER_ADS_TO_UNLOCK_SONG - numberAdsOfSong;
				if (numAdsRemain <= 0) {
					GameStatic.ins.setSongStatus (songID, 1);
					updateSongStatus (true, numAdsRemain);
					GameStatic.ins.mainUI.unlockSongID = songID;
					GameStatic.ins.mainUI.checkAndShowUnlockSong ();
					GameStatic.ins.mainUI.listSongController.loadListSong (GameStatic.ins.mainUI.listSongController.currentTab);
				} else {
					updateSongStatus (false, numAdsRemain);
				}
			}, () => {
				Debug.Log ("No ads avaiable now");
				ToastManager.showToast ("No ads avaiable now! Please try later!", false);
			});
		}
	}

	// MARK: - Private
	private void updateSongStatus (bool isUnlock, int numAds) {
		if (!isUnlock) {
			playButton.SetActive (false);
			unlockButton.SetActive (true);
			iconLock.SetActive (true);
			// Shows the remaining ad count prefixed with "x"; stars are hidden while locked.
			numAdsRemainText.text = "x" + numAds;
			mainBackground.color = backgroundColor [0];
			tabHeader.color = headerColor [0];
			tabHeader2.color = headerColor [0];
			guildText.SetActive (true);
			starContainer.SetActive (false);
		} else {
			playButton.SetActive (true);
			unlockButton.SetActive (false);
			iconLock.SetActive (false);
			mainBackground.color = backgroundColor [1];
			tabHeader.color = headerColor [1];
			tabHeader2.color = headerColor [1];
			guildText.SetActive (false);
			starContainer.SetActive (true);
		}
	}
}
