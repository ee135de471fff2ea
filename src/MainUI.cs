/*
 * Controls the main menu and in-game HUD, and routes the player between the song list, a running
 * game and the end-of-game screens. showGameOver saves the score and hands off to GameResult for
 * either a revival dialog or the result screen. It also sends the score for ranking and may mark
 * the next song as a pending unlock. GameResult later calls checkAndShowUnlockSong, which reads
 * that pending ID. loadNewGame and loadOldGame switch the music, hide the menu and set the current
 * screen, and showMainMenu reverses this. The song list tabs and the scrollbar are kept in step
 * through selectListSong and ValueChangeCheck.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using DG.Tweening;
using GameSparks.Core;

public class MainUI : MonoBehaviour
{


	public NumberRunning scoreResultNum;
	public NumberRunning highScoreResultNum;

	public Animator scoreAnim;
	public Animator highScoreAnim;
	public Animator numberBallAnim;
	public Animator numberDiamondAnim;

	public GameObject mainMenu;
	public GameObject btnPause;
	public GameObject bottomInfo;
	

	public GameObject removeAdsButton;
	public GameObject unlockSongScreen;
	/// <summary>
	/// Pending unlock ID, where empty means nothing to announce. showGameOver sets it,
	/// checkAndShowUnlockSong and playUnlockSong read it, and hideUnlockSongScreen clears it.
	/// </summary>
	public string unlockSongID = string.Empty;

	public Text scoreText;
	public Text highScoreText;

	public Text numberBallText;
	public Text numberDiamondText;

	public Text musicSettingText;
	public Text soundSettingText;

	public Text nameSongBottom;
	public Text highScoreBottom;

	public Text unlockSongNameText;

	public TabHeader tabAllSongs;
	public TabHeader tabFavoriteSongs;

	public Scrollbar scrollbar;

	public GameResult gameResult;

	public SongUI mainSongUI;

	public ListSongController listSongController;


	void Start()
	{	
		// Keeps the visible width at 2 × 3.125 = 6.25 world units on any screen; at a 9:16 aspect
		// (0.5625) the size becomes about 5.56.
		Camera.main.orthographicSize = 3.125f / Camera.main.aspect;
		mainSongUI.songNameTxt.text = GameConfig.MAIN_GAME_NAME;
		mainSongUI.songID = GameConfig.MAIN_GAME_ID;
		selectListSong(ListSongController.ALL_SONGS);
		scrollbar.onValueChanged.AddListener((float a) => {
			ValueChangeCheck();
		});
		removeAdsButton.SetActive (!GameStatic.ins.isRemoveAds ()); 
	}
	
	void Update()
	{
	}

	public void updateScore(int score, Boolean hasAnim = true) {
		scoreText.text = score + string.Empty;
	}

	public void updateHighScore(int number, Boolean hasAnim = true) {
		highScoreText.text = number + string.Empty;
	}

	public void updateNumberBall(int numberBall, Boolean hasAnim = false) {
		numberBallText.text = "x" + numberBall;
		if (hasAnim)
			numberBallAnim.Play("ScoreAnimation");
	}
	
	public void updateNumberDiamond(int numberDiamond, Boolean hasAnim = false) {
		numberDiamondText.text = "x" + numberDiamond;
		if (hasAnim)
			numberDiamondAnim.Play("ScoreAnimation");
	}

	public void showGameOver(string song, int score, int star, string songId, float speed) {
		
		// Saving first means the getHighScore calls below already include this run's score.
		GameStatic.saveHighScore(songId, score);
		GameStatic.saveHighScoreStar(songId, star);		
		// Revival is offered until numberRevival reaches the configured limit; loadNewGame resets
		// the counter to 0.
		if(GameStatic.ins.numberRevival < GameConfig.NUMBER_REVIVAL_TIME) {
			gameResult.showRevivalDialog(song, score, GameStatic.getHighScore(songId), star, speed);
		} else {
			gameResult.showGameResult(song, score, GameStatic.getHighScore(songId), star, speed);
		}

		// The rank arrives asynchronously inside a nested data object; a null response leaves the
		// earlier rank values in GameResult.
		GSM.sendHighScore(songId, score, star, (GSData data) => {			
			if(data != null) {
				Debug.Log ("data :: " + data.JSON);
				GSData data1 = data.GetGSData ("data").GetGSData ("data");
				int currentRank = data1.GetInt("rank").Value;
				int lastRank = data1.GetInt("last_rank").Value;
				int totalRank = data1.GetInt("total_rank").Value;
				Debug.Log("currentRank :: " + currentRank);
				gameResult.updateRankText(currentRank, lastRank, totalRank);
			}
		});

		// The next song becomes the pending unlock, with status 1, only if this run earned enough
		// stars. The song must also exist, still be locked, have a high score below 2 and have had
		// fewer than the configured number of ads.
		if(star >= GameConfig.NUMBER_STAR_TO_UNLOCK_SONG) {
			Song nextSong = listSongController.getNextSong(songId);

			if(nextSong != null) {				
				if(!GameStatic.ins.isSongUnlock(nextSong.id)) {
					int highScore = GameStatic.getHighScore(nextSong.id);
					if(highScore < 2 && GameStatic.ins.getNumberAdsOfSong(nextSong.id) < GameConfig.NUMBER_ADS_TO_UNLOCK_SONG) {
						unlockSongID = nextSong.id;
						GameStatic.ins.setSongStatus(unlockSongID, 1);
					}
				}				
			}
		}
	}

	public void updateBottomInfo(string songName, string songID) {
		this.nameSongBottom.text = "Song: " + songName;
		this.highScoreBottom.text = "HighScore: "  + GameStatic.getHighScore(songID);
	}

	public void showMainMenu() {
		GameSounds.ins.playMenuMusic();
		mainMenu.SetActive(true);
		selectListSong(ListSongController.ALL_SONGS);
		GameStatic.ins.gameController.gameState = GameController.GAME_STATE.PREPARING;
		GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.MAIN_MENU_SCREEN;
	}

	public void hideMainMenu() {
		mainMenu.SetActive(false);
	}

	public void checkAndShowUnlockSong() {
		Debug.Log("unlockSongID :: " + unlockSongID);
		if(!unlockSongID.Equals(string.Empty)) {
			Song song = listSongController.getSongByID(unlockSongID);
			if(song != null) {
				unlockSongNameText.text = song.songName;
				
				unlockSongScreen.SetActive(true);
				// Starts from zero scale and tweens to full size over 0.5 for a pop-in.
				unlockSongScreen.transform.localScale = Vector3.zero;
				unlockSongScreen.transform.DOScale(Vector3.one, 0.5f);
			}
		}
	}
	
	public void hideUnlockSongScreen() {
		unlockSongScreen.SetActive(false);		
		unlockSongID = string.Empty;
		
	}
	
	public void playUnlockSong() {
		// Must run before hideUnlockSongScreen, which clears unlockSongID; the other order would
		// load an empty song ID.
		loadNewGame(unlockSongID);
		hideUnlockSongScreen();
	}

	public void loadNewGame(string songID) {
		GameSounds.ins.playGameMusic();
		GameStatic.ins.numberRevival = 0;
		hideMainMenu();
		updateScore(0, false);
		gameResult.hideGameResult();
		GameStatic.ins.gameController.initGame(songID);
		GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.GAME_SCREEN;
		GameStatic.ins.isFirstTime = false;		
		// Bottom info is read from the controller's level data after initGame has run for songID.
		updateBottomInfo(GameStatic.ins.gameController.musicController.levelData.songName, 
			GameStatic.ins.gameController.musicController.levelData.songID);
		bottomInfo.SetActive(true);
	}

	public void loadOldGame() {
		GameSounds.ins.playGameMusic();
		hideMainMenu();
		GameStatic.ins.gameController.loadOldGame();
		GameStatic.ins.currentScreen = GameStatic.GAME_SCREEN.GAME_SCREEN;
		GameStatic.ins.isFirstTime = false;
	}

	public static void openStore() {
		Application.OpenURL("google.com");
	}

	public void quitGame() {
		Application.Quit();
	}

	public void showTutorial() {
		GameStatic.setTutorial(1);
		GameStatic.ins.tutorial.show();
	}

	public void showLeaderBoard() {
		// When not connected it only retries the connection, so the player has to tap again to see
		// the leaderboard.
		if (GameStatic.IsConnectedGooglePlayService)
		{
			Debug.Log("Show LeaderBoard");
			Social.ShowLeaderboardUI();    
		}
		else
		{
			Debug.Log("Unable connect to google play service, will connect again");
			GameStatic.ConnectToGooglePlayService ();
		}
	}

	public void toggleMusicSetting() {
		// Reads the saved setting, flips it and saves it, then updates the label and audio to
		// match.
		Boolean isMusicEnale = GameStatic.isMusicEnale();
		isMusicEnale = !isMusicEnale;
		GameStatic.saveMusicSetting(isMusicEnale);
		musicSettingText.text = isMusicEnale ? "Music: On" : "Music: Off";
		GameSounds.ins.setMusic(isMusicEnale);
	}
	
	public void toggleSoundSetting() {
		Boolean isSoundEnable = GameStatic.isSoundEnale();
		isSoundEnable = !isSoundEnable;
		GameStatic.saveSoundSetting(isSoundEnable);
		soundSettingText.text = isSoundEnable ? "Sound: On" : "Sound: Off";
		GameSounds.ins.setSound(isSoundEnable);
	}


	public void increaseSpeed() {
		// Doubles Unity's time scale, speeding up everything driven by scaled time.
		Time.timeScale = 2f;
	}

	public void RemoveAdsFail() {
		removeAdsButton.SetActive(true);
	}

	public void RemoveAdsSuccess() {
		GameStatic.ins.setRemoveAdsFlag(1);
		removeAdsButton.SetActive(false);
	}

	/// <summary>
	/// ALL_SONGS sets the scrollbar to 0 and FAVOURITE_SONGS sets it to 1. Any other value does
	/// nothing.
	/// </summary>
	public void selectListSong(int tab) {
		if(tab == ListSongController.ALL_SONGS) {
			tabAllSongs.setActive(true);
			tabFavoriteSongs.setActive(false);
			listSongController.loadListSong(ListSongController.ALL_SONGS);
			// Assigning the value can raise onValueChanged, which re-enters through
			// ValueChangeCheck with the same tab. The second assignment does not change the value,
			// so it stops there.
			scrollbar.value = 0;
		}
		else if(tab == ListSongController.FAVOURITE_SONGS) {
			tabAllSongs.setActive(false);
			tabFavoriteSongs.setActive(true);
			listSongController.loadListSong(ListSongController.FAVOURITE_SONGS);
			scrollbar.value = 1;
		}
	}

	private void ValueChangeCheck() {
		// Values above 0.5 mean Favourites; selectListSong then snaps the bar to 0 or 1, so 0.7
		// ends at 1.
		selectListSong(scrollbar.value > 0.5f ? ListSongController.FAVOURITE_SONGS : ListSongController.ALL_SONGS);
		
	}

	public void OpenDevSite () {
		Application.OpenURL(GameConfig.DEV_URL);
	}

}
