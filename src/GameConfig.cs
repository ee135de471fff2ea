/*
 * Holds app-wide settings for a Unity game: constants for song data, unlocking, scoring and
 * request timeouts, plus mutable static flags, store texts and a palette derived from one main
 * color.
 */
using UnityEngine;


public class GameConfig
{
    public GameConfig()
    {
    }

    public const string APP_ID = "com.piano.tiles.katyperry";

    public const int SONG_DATA_VERSION = 3;

    public const int NUMBER_SONG_OFFLINE = 40;

    public const int NUMBER_REVIVAL_TIME = 2;

    public const int SCORE_STAR_1 = 10;
    public const int SCORE_STAR_2 = 20;
    public const int SCORE_STAR_3 = 1000;

    public const int request_time_out = 30000;

    public const int NUMBER_ADS_TO_UNLOCK_SONG = 3;

    public const int NUMBER_STAR_TO_UNLOCK_SONG = 2;

    public const float NUMBER_NOTE_STAR_1_RATIO = 0.333333343f;
    public const float NUMBER_NOTE_STAR_2_RATIO = 1;
    public const float NUMBER_NOTE_STAR_3_RATIO = 2;



    public static bool DEBUG = false;

    public static bool AUTO_PLAY = false;

    public static string MAIN_GAME_ID = "ed-sheeran_perfect";

    public static string MAIN_GAME_NAME = "Katy Perry";

    public static string GAME_URL = "https://play.google.com/store/apps/details?id=com.piano.tiles.katyperry";

    public static string DEV_URL = "https://play.google.com/store/apps/dev?id=YOUR_DEVELOPER_ID";

    /// <summary>
    /// Static initializers run in text order, so MAIN_GAME_NAME must stay declared above; changing
    /// it at runtime leaves this text unchanged.
    /// </summary>
    public static string SHARE_TEXT = "Come play this piano game : " + MAIN_GAME_NAME ;

    public static Color mainColor = new Color(253f / 255, 80f / 255, 172f / 255, 1);

    public static Color disableColor = new Color(107f / 255, 107f / 255, 107f / 255, 1);

    public static Vector3 brighterOffset = new Vector3(140f / 255, 70f / 255, 110f / 255);

    public static Color buttonColor =  Color.black;
    /// <summary>
    /// Per channel in 255ths: red 253+140=393, green 80+70=150, blue 172+110=282, so two components
    /// exceed 1; this needs mainColor and brighterOffset declared above.
    /// </summary>
    public static Color brighterColor = new Color(mainColor.r + brighterOffset.x, mainColor.g + brighterOffset.y, mainColor.b + brighterOffset.z) ;
    /// <summary>
    /// Subtracting the same offset gives red 113, green 10, blue 62 in 255ths.
    /// </summary>
    public static Color darkerColor = new Color(mainColor.r - brighterOffset.x, mainColor.g - brighterOffset.y, mainColor.b - brighterOffset.z);
}
