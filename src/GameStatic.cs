using DG.Tweening;
using GameSparks.Api.Requests;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GameStatic : MonoBehaviour {
    //Static property
    public static GameStatic ins = null;

    public static bool IsConnectedGooglePlayService = false;

    public enum GAME_SCREEN
    {
        MAIN_MENU_SCREEN,
        GAME_SCREEN
    } ;
    public GAME_SCREEN currentScreen = GAME_SCREEN.MAIN_MENU_SCREEN;

    //Public properties
    public MainUI mainUI;
    public GameController gameController;
    public StoreController storeController;
    public Tutorial tutorial;
    public AdsModule adsPopup;

    public bool isFirstTime = true;

    public int numberRevival = 0;
    public SongData songData;
    public RatePopup ratePopup;

    public GameObject toastPool;

    private const string NUMBER_TIME_PLAY_GAME = "number_time_play_game";

    void Awake() {
        ins = this;
        isFirstTime = true;
    }

    void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            if (currentScreen == GAME_SCREEN.GAME_SCREEN) {
                if (gameController.gameState == GameController.GAME_STATE.PREPARING) {
                    mainUI.showMainMenu();
                }
                else if (gameController.gameState == GameController.GAME_STATE.GAME_OVER) {
                    if (mainUI.gameResult.isShowRevivalDialog()) {
                        mainUI.gameResult.hideRevivalDialog();
                        mainUI.gameResult.showGameResult();
                    }
                    else if (mainUI.gameResult.isShowGameResult()) {
                        mainUI.gameResult.hideGameResult();
                        mainUI.showMainMenu();
                    }
                }
            }
            else if (currentScreen == GAME_SCREEN.MAIN_MENU_SCREEN) {
                mainUI.quitGame();
            }
        }

        if (GameConfig.DEBUG) {
            if (Input.GetKeyDown(KeyCode.C)) {
                PlayerPrefs.DeleteAll();
            }
        }
    }

    public static void ConnectToGooglePlayService() {
        if ( !GameStatic.IsConnectedGooglePlayService) {
            Social.localUser.Authenticate((success) => {
                Debug.Log("Connected to google play service :: " + success);
                GameStatic.IsConnectedGooglePlayService = success;
            });
        }
    }

    public static void postScore(int score, int number) {
#if UNITY_ANDROID
        Social.ReportScore(score, "YOUR_SCORE_LEADERBOARD_ID", (success) => {
            Debug.Log("Post score " + score + " :: " + success);
        });
        Social.ReportScore(number, "YOUR_NUMBER_LEADERBOARD_ID", (success) => {
            Debug.Log("Post number " + number + " :: " + success);
        });
#endif
    }

    public void saveGameData()
    {
    }

    public static void saveGameData(string mapData) {
        PlayerPrefs.SetString("game_data", mapData);
        PlayerPrefs.Save();
    }

    public static string getGameData() {
        return PlayerPrefs.GetString("game_data", string.Empty);
    }

    public static bool canContinue() {
        return !Equals(getGameData(), string.Empty);
    }

    public static bool saveHighScore(string song, int score) {
        if (getHighScore(song) < score) {
            PlayerPrefs.SetInt("high_score_" + song, score);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public static int getHighScore(string song) {
        return PlayerPrefs.GetInt("high_score_" + song, 0);
    }

    public static bool saveHighScoreStar(string song, int star) {
        if (star > 3) {
            star = 3;
        }
        if (getHighScoreStar(song) < star) {
            PlayerPrefs.SetInt("high_score_star_" + song, star);
            PlayerPrefs.Save();
            Debug.Log("Set high star song " + song + " : " + star);
            return true;
        }
        return false;
    }

    public static int getHighScoreStar(string song) {
        return PlayerPrefs.GetInt("high_score_star_" + song, 0);
    }

    public static bool saveHighNumber(int number) {
        if (getHighNumber() < number) {
            PlayerPrefs.SetInt("high_number", number);
            PlayerPrefs.Save();
            return true;
        }
        return false;
    }

    public static int getHighNumber() {
        return PlayerPrefs.GetInt("high_number", 0);
    }

    public static void setTutorial(int tutorial) {
        PlayerPrefs.SetInt("tutorial", tutorial);
        PlayerPrefs.Save();
    }

    public static bool isTutorial() {
        return PlayerPrefs.GetInt("tutorial", 0) == 1 ? true : false;
    }

    public static void saveBallSelected(int ballID) {
        PlayerPrefs.SetInt("ball_id", ballID);
        PlayerPrefs.Save();
    }

    public static int getBallSelected() {
        return PlayerPrefs.GetInt("ball_id", 0);
    }

    public static void unLockBall(int ballID) {
        PlayerPrefs.SetInt("unlock_ball_" + ballID, 1);
        PlayerPrefs.Save();
    }

    public static bool isUnlockBall(int ballID) {
        return PlayerPrefs.GetInt("unlock_ball_" + ballID, 0) == 1;
    }

    public static void saveMusicSetting(bool isEnale) {
        PlayerPrefs.SetInt("music", isEnale ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool isMusicEnale() {
        return PlayerPrefs.GetInt("music", 1) == 1;
    }

    public static void saveSoundSetting(bool isEnable) {
        PlayerPrefs.SetInt("sound", isEnable ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool isSoundEnale() {
        return PlayerPrefs.GetInt("sound", 1) == 1;
    }

    public static int addDiamond(int num) {
        int tmp = getNumDiamond() + num;
        PlayerPrefs.SetInt("num_diamond", tmp);
        PlayerPrefs.Save();
        return tmp;
    }

    public static int getNumDiamond() {
        return PlayerPrefs.GetInt("num_diamond", 0);
    }

    public void setRemoveAdsFlag(int isRemoveAds) {
        PlayerPrefs.SetInt("remove_ads", isRemoveAds);
        PlayerPrefs.Save();
    }

    public bool isRemoveAds() {
        return PlayerPrefs.GetInt("remove_ads", 0) >= 1? true: false;
    }

    public void setNumberSongClient(int numberSong) {
        PlayerPrefs.SetInt("number_song_client", numberSong);
        PlayerPrefs.Save();
    }

    public int getNumberSongClient() {
        return PlayerPrefs.GetInt("number_song_client", GameConfig.NUMBER_SONG_OFFLINE);
    }

    public void addListSongExtends(string songID) {}

    public void setFavoriteSong(string songID, int isFavorite) {
        PlayerPrefs.SetInt("favorite_song_" + songID, isFavorite);
        PlayerPrefs.Save();
    }

    public bool isFavoriteSong(string songID) {
        return PlayerPrefs.GetInt("favorite_song_" + songID, 0) > 0 ? true : false;
    }

    public void setNumberAdsOfSong(string songID, int num) {
        PlayerPrefs.SetInt("ads_song_" + songID, num);
        PlayerPrefs.Save();
    }

    public int getNumberAdsOfSong(string songID) {
        return PlayerPrefs.GetInt("ads_song_" + songID, 0);
    }

    public static bool isClickAdsID(int ads_id) {
        return PlayerPrefs.GetInt("click_ads_" + ads_id, 0) == 0 ? false : true;
    }

    public static void setClickAdsID(int ads_id, int clicked) {
        PlayerPrefs.SetInt("click_ads_" + ads_id, clicked);
        PlayerPrefs.Save();
    }

    public void setSongStatus(string songID, int status) {
        PlayerPrefs.SetInt("unlock_song_" + songID, status);
        PlayerPrefs.Save();
    }

    public bool isSongUnlock(string songID) {
        return PlayerPrefs.GetInt("unlock_song_" + songID, 0) > 0;
    }

    public void setupStatusListSong(int version) {
        PlayerPrefs.SetInt("setup_song_data_version", version);
        PlayerPrefs.Save();
    }

    public bool isSetupStatusListSong(int version) {
        return PlayerPrefs.GetInt("setup_song_data_version", 0) >= version;
    }

    public static void setNumberTimePlayGame(int number) {
        PlayerPrefs.SetInt(NUMBER_TIME_PLAY_GAME, number);
        PlayerPrefs.Save();
    }

    public static int getNumberTimePlayGame() {
        return PlayerPrefs.GetInt(NUMBER_TIME_PLAY_GAME, 0);
    }

    public static void countNumberTimePlayGame() {
        setNumberTimePlayGame(getNumberTimePlayGame() + 1);
    }

    public static void openStore() {
        Application.OpenURL(GameConfig.GAME_URL);
    }

}
