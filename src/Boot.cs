// The start: Unity would load the game's scene from its scene file; here the scene is built in
// code, with every object, field and button as the scripts find them, and then the engine
// stand-in's frame loop runs on the host commands read from standard input.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using EnhancedUI.EnhancedScroller;

/// <summary>
/// Holds only static builders. buildScene splits the work into the world, the main menu, the game
/// screens and the popups, and small helpers (make, text, button, sprite, box) create and wire each
/// object.
/// </summary>
public class Boot {
    // MainUI.Start sets the view 6.25 units wide; the screen is 1080 x 1920 pixels.
    private const float HALF_WIDTH = 3.125f;
    /// <summary>
    /// Keeps the 1080:1920 aspect: 3.125 × 1920 / 1080 ≈ 5.556, so the view spans x from −3.125 to
    /// 3.125 and y from about −5.556 to 5.556.
    /// </summary>
    private const float HALF_HEIGHT = HALF_WIDTH * 1920 / 1080;

    /// <summary>
    /// buildScene must finish before Host.Run, because the roots become active only at its end and
    /// the frame loop then drives every behaviour it created.
    /// </summary>
    public static void Main(string[] args) {
        buildScene();
        Host.Run(Console.In);
    }

    /// <summary>
    /// Order matters. GameController is made before the sounds because BGMusic keeps a reference to
    /// it. The canvas comes last because its buttons bind to methods of behaviours that must
    /// already exist when those delegates are created.
    /// </summary>
    public static void buildScene() {
        // Roots are built inactive and shown at the end, so each behaviour wakes with its fields set.
        GameObject camera = make("Main Camera", null);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // z = −10 puts the camera in front of the z = 0 plane where every world object below is
        // placed.
        camera.transform.position = new Vector3(0, 0, -10);

        GameObject manager = make("GameManager", null);
        GameStatic gameStatic = manager.AddComponent<GameStatic>();
        GameColors gameColors = manager.AddComponent<GameColors>();
        // colors(14) yields 14 shades, from (0, 0.5, 1) for the first to (13/14, 0.5, 1/14) for
        // the last.
        gameColors.boxColors = colors(14);
        AdsManager adsManager = manager.AddComponent<AdsManager>();
        ShareScript shareScript = manager.AddComponent<ShareScript>();

        GameObject prefabs = make("Prefabs", null);
        GameObject world = make("World", null);
        GameController gameController = world.AddComponent<GameController>();
        buildWorld(world, prefabs, gameController);

        GameObject sounds = make("Sounds", null);
        GameSounds gameSounds = sounds.AddComponent<GameSounds>();
        gameSounds.bgMusic = sounds.AddComponent<BGMusic>();
        gameSounds.bgMusic.gameController = gameController;
        gameSounds.audioSound = make("SoundSource", sounds).AddComponent<AudioSource>();
        // Only the sound-effect source has playOnAwake turned off; the music source keeps its
        // default.
        gameSounds.audioSound.playOnAwake = false;
        gameSounds.audioMusic = make("MusicSource", sounds).AddComponent<AudioSource>();
        // The chained assignment makes menuMusic and the music source's clip the same AudioClip
        // object, so the source starts out holding the menu music.
        gameSounds.menuMusic = gameSounds.audioMusic.clip = new AudioClip("MenuMusic", 600);
        gameSounds.gameMusic = new AudioClip("GameMusic", 600);
        gameSounds.buttonClick = new AudioClip("ButtonClick", 0.2f);
        gameSounds.addBallMusic = new AudioClip("NewBall", 1);
        gameSounds.gameOver = new AudioClip("GameOver", 2);
        // Range(1, 13) yields 13 clips, BoxTrigger1 through BoxTrigger13, at indexes 0 to 12 of
        // the array.
        gameSounds.boxTrigger = Enumerable.Range(1, 13).Select(i => new AudioClip("BoxTrigger" + i, 0.5f)).ToArray();

        SongData songData = new SongData();
        // Because songData is passed by ref, UpdateNewSongData may fill this instance or replace
        // it with another before gameStatic keeps the result.
        ListSongController.UpdateNewSongData(ref songData);
        gameStatic.songData = songData;
        gameStatic.gameController = gameController;

        // The canvas is built directly rather than through make so that the root gets a
        // RectTransform. make then gives a RectTransform to every object under it, while world
        // objects keep plain Transforms. It is set inactive by hand to match the roots that make
        // hides.
        GameObject canvas = new GameObject("Canvas", typeof(RectTransform));
        canvas.SetActive(false);
        ((RectTransform)canvas.transform).rect = new Rect(-540, -960, 1080, 1920);
        MainUI mainUI = canvas.AddComponent<MainUI>();
        gameStatic.mainUI = mainUI;
        buildMainMenu(canvas, prefabs, mainUI, gameStatic, shareScript);
        buildGameScreens(canvas, mainUI, gameController, adsManager, shareScript);
        buildPopups(canvas, prefabs, mainUI, gameStatic);

        // Roots are shown in this order, so the manager's behaviours are active before those of
        // the world, the sounds and the canvas. The Prefabs root is never shown, which keeps every
        // template under it out of view.
        foreach (GameObject root in new[] { camera, manager, world, sounds, canvas }) {
            root.SetActive(true);
        }
    }

    private static void buildWorld(GameObject world, GameObject prefabs, GameController gameController) {
        // The sprite is one unit with its pivot at its bottom centre, so scaling it to 6.25 ×
        // 11.11 and placing it at y = −HALF_HEIGHT makes it cover the whole view exactly.
        gameController.imageBackground = sprite("Background", world, Color.white);
        gameController.imageBackground.transform.localScale = new Vector3(2 * HALF_WIDTH, 2 * HALF_HEIGHT, 1);
        gameController.imageBackground.transform.position = new Vector3(0, -HALF_HEIGHT, 0);
        gameController.spriteBackgrounds = new[] { blank("Background1"), blank("Background2"), blank("Background3") };
        gameController.boxsContainer = make("Boxes", world);

        // Four lanes across the view, where boxes are born just above its top edge.
        gameController.defaulBoxPos = Enumerable.Range(0, 4).Select(i => {
            GameObject lane = make("Lane" + i, world);
            // Each lane is a quarter of the width, 1.5625 units, with its point at the lane's
            // centre. Lane 0 sits at x = −3.125 + 0.5 × 1.5625 ≈ −2.344 and lane 3 at ≈ 2.344,
            // both at y = 5.556 + 0.05 ≈ 5.606.
            lane.transform.position = new Vector3(-HALF_WIDTH + (i + 0.5f) * HALF_WIDTH / 2, HALF_HEIGHT + 0.05f, 0);
            return lane.transform;
        }).ToArray();
        gameController.topTransform = make("Top", world).transform;
        // Top and Bottom1 mark the upper and lower edges of the view, at y ≈ 5.556 and y ≈ −5.556.
        gameController.topTransform.position = new Vector3(0, HALF_HEIGHT, 0);
        gameController.bottom1Transform = make("Bottom1", world).transform;
        gameController.bottom1Transform.position = new Vector3(0, -HALF_HEIGHT, 0);

        // The three effects are plain texts under the world, created hidden.
        gameController.effectSnow = text("EffectSnow", world, "snow", false).gameObject;
        gameController.effectBubble = text("EffectBubble", world, "bubbles", false).gameObject;
        gameController.effectStar = text("EffectStar", world, "stars", false).gameObject;

        // The fail marker is a single red box kept in the world rather than a prefab. It carries
        // isBoxTouchFail and a third clip besides the two every box gets, and it stays hidden
        // until shown.
        gameController.boxSelectedFail = box("BoxSelectedFail", world, new Color(1, 0, 0));
        gameController.boxSelectedFail.isBoxTouchFail = true;
        gameController.boxSelectedFail.anim.addClip("BoxSelectedFail", 1, "endBoxSelectedFailAnimation");
        gameController.boxSelectedFail.gameObject.SetActive(false);

        // Templates go under Prefabs, which is never activated, so these boxes stay out of view
        // while the game clones them.
        gameController.boxSquarePrefab = box("BoxSquare", prefabs, Color.black).gameObject;
        gameController.boxSquareBonusPrefab = box("BoxSquareBonus", prefabs, new Color(0, 0, 1)).gameObject;
        // drawn false gives the long box no sprite of its own. Its look comes from the child
        // objects below, with the dot template nested under Overlay and scaled to 0.3.
        BoxBase longBox = box("BoxSquareLong", prefabs, Color.black, false);
        longBox.backObj = sprite("Back", longBox.gameObject, Color.black).gameObject;
        longBox.lineObj = sprite("Line", longBox.gameObject, Color.white).gameObject;
        longBox.overlayObj = make("Overlay", longBox.gameObject);
        longBox.dotObjBase = sprite("Dot", longBox.overlayObj, Color.white).gameObject;
        longBox.dotObjBase.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        longBox.selectedObj = sprite("Selected", longBox.gameObject, new Color(0, 1, 1)).gameObject;
        longBox.selectedCircleObj = sprite("SelectedCircle", longBox.gameObject, Color.white).gameObject;
        longBox.selectedCircleObj.transform.localScale = new Vector3(0.6f, 0.6f, 1);
        longBox.dotStartTransform = make("DotStart", longBox.gameObject).transform;
        gameController.boxSquareLongPrefab = longBox.gameObject;

        GameObject scoreText = make("ScoreText", prefabs);
        // The score text template pairs a HoveringText with the GUIText it writes to, and it lives
        // under Prefabs like the box templates.
        HoveringText hoveringText = scoreText.AddComponent<HoveringText>();
        hoveringText.guiText = scoreText.AddComponent<GUIText>();
        gameController.boxNumTxtPrefab = scoreText;

        // The 88 clips are named Note{START_INDEX_NOTE} through Note{START_INDEX_NOTE + 87}, so
        // array index i holds note START_INDEX_NOTE + i.
        gameController.ListNotesAudio = Enumerable.Range(GameController.START_INDEX_NOTE, 88).Select(i => new AudioClip("Note" + i, 1.5f)).ToArray();
        gameController.Instrument1 = new AudioClip("Instrument1", 1.5f);
        gameController.Instrument2 = new AudioClip("Instrument2", 1.5f);
        gameController.Instrument3 = new AudioClip("Instrument3", 1.5f);
    }

    private static void buildMainMenu(GameObject canvas, GameObject prefabs, MainUI mainUI, GameStatic gameStatic, ShareScript shareScript) {
        GameObject menu = mainUI.mainMenu = make("MainMenu", canvas);
        SongUI mainSong = mainUI.mainSongUI = make("MainSong", menu).AddComponent<SongUI>();
        mainSong.songNameTxt = text("Name", mainSong.gameObject);
        // The main song view has no stars; an empty Stars array lets any loop over them do
        // nothing.
        mainSong.Stars = new GameObject[0];
        button("Play", mainSong.gameObject, mainSong.Play);

        // The two tabs call selectListSong with 1 for all songs and 2 for favourites.
        mainUI.tabAllSongs = tab("TabAllSongs", menu, "All songs", () => mainUI.selectListSong(1));
        mainUI.tabFavoriteSongs = tab("TabFavourites", menu, "Favourites", () => mainUI.selectListSong(2));
        mainUI.scrollbar = make("TabScrollbar", menu).AddComponent<Scrollbar>();

        ListSongController listSong = mainUI.listSongController = make("SongList", menu).AddComponent<ListSongController>();
        // The scroller sits on the same object as the controller that feeds it.
        listSong.scroller = listSong.gameObject.AddComponent<EnhancedScroller>();
        listSong.songPrefab = songCell(prefabs);
        // The notice cell is a SongUI with only a text and no stars, kept as a separate template
        // from the song cell.
        listSong.textNoticeSongPrefab = make("TextNoticeCell", prefabs).AddComponent<SongUI>();
        listSong.textNoticeSongPrefab.Stars = new GameObject[0];
        text("Notice", listSong.textNoticeSongPrefab.gameObject, "Get 2 stars on the song before, or watch ads, to unlock the songs below");

        mainUI.highScoreText = text("HighScore", menu, "0");
        mainUI.numberBallText = text("Balls", menu, "x0");
        mainUI.numberBallAnim = mainUI.numberBallText.gameObject.AddComponent<Animator>();
        mainUI.numberDiamondText = text("Diamonds", menu, "x0");
        mainUI.numberDiamondAnim = mainUI.numberDiamondText.gameObject.AddComponent<Animator>();
        button("Continue", menu, mainUI.loadOldGame);
        mainUI.musicSettingText = text("Text", button("Music", menu, mainUI.toggleMusicSetting), "Music: On");
        mainUI.soundSettingText = text("Text", button("Sound", menu, mainUI.toggleSoundSetting), "Sound: On");
        button("Tutorial", menu, mainUI.showTutorial);
        button("Leaderboard", menu, mainUI.showLeaderBoard);
        // While Billing.Store.answerPaid is false, the purchase answers unpaid at once and calls
        // RemoveAdsFail; with it set to true, RemoveAdsSuccess runs instead.
        mainUI.removeAdsButton = button("RemoveAds", menu, () => Billing.Store.Purchase("remove_ads", mainUI.RemoveAdsSuccess, mainUI.RemoveAdsFail));
        button("Share", menu, shareScript.Share);
        button("MoreGames", menu, mainUI.OpenDevSite);
        button("Speed", menu, mainUI.increaseSpeed);

        // The store dialog must exist before the Store button below, because binding
        // store.showSelectedBallMenu as a delegate needs a non-null store.
        StoreController store = gameStatic.storeController = dialog("Store", canvas).AddComponent<StoreController>();
        button("Store", menu, store.showSelectedBallMenu);
        store.diamondText = text("Diamonds", store.gameObject, "0");
        store.ballContainer = make("Balls", store.gameObject);
        store.gridLayout = store.ballContainer.AddComponent<GridLayoutGroup>();
        store.ballsSprite = Enumerable.Range(1, 7).Select(i => blank("Ball" + i)).ToArray();
        store.ballsColor = colors(10);
        // Prices line up with the sprites Ball1 to Ball7 by index, so the first ball costs 0.
        store.ballsPrice = new[] { 0, 100, 200, 300, 500, 800, 1000 };
        button("Close", store.gameObject, store.hideSelectedBallMenu);
        GameObject ball = make("BallCell", prefabs);
        BallInfo ballInfo = ball.AddComponent<BallInfo>();
        ballInfo.img = ball.AddComponent<Image>();
        ballInfo.selectedText = text("State", ball);
        ballInfo.priceObj = make("Price", ball);
        ballInfo.priceText = text("Text", ballInfo.priceObj);
        // Each cloned ball cell gets its own Button, whose click calls that cell's selectBall.
        ball.AddComponent<Button>().onClick.AddListener(ballInfo.selectBall);
        store.ballStorePrefab = ball;
    }

    private static void buildGameScreens(GameObject canvas, MainUI mainUI, GameController gameController, AdsManager adsManager, ShareScript shareScript) {
        GameObject game = make("GameContainer", canvas);
        gameController.buttonStart = button("ButtonStart", game, () => gameController.startGame());
        // The start button is created and then hidden, so it shows only when the game turns it on.
        gameController.buttonStart.SetActive(false);
        mainUI.scoreText = text("Score", game, "0");
        mainUI.bottomInfo = make("BottomInfo", game, false);
        mainUI.nameSongBottom = text("Song", mainUI.bottomInfo);
        mainUI.highScoreBottom = text("HighScore", mainUI.bottomInfo);
        // The countdown object is hidden and gets its Text directly rather than through text(), so
        // TimeCountDown and its Text share one object.
        GameObject countDown = make("StartCountDown", game, false);
        gameController.startTimeCountDown = countDown.AddComponent<TimeCountDown>();
        gameController.startTimeCountDown.text = countDown.AddComponent<Text>();
        gameController.numRoundText = text("Round", game, "", false);
        // Each star marker's text has as many asterisks as its number, and all of them start
        // hidden.
        gameController.numStar1 = text("Star1", game, "*", false).gameObject;
        gameController.numStar2 = text("Star2", game, "**", false).gameObject;
        gameController.numStar3 = text("Star3", game, "***", false).gameObject;

        // GameResult sits on its own active object, while the result screen and revival dialog
        // under it start hidden.
        GameResult result = mainUI.gameResult = make("GameResult", canvas).AddComponent<GameResult>();
        result.resultScreen = make("ResultScreen", result.gameObject, false);
        result.songNameText = text("Song", result.resultScreen);
        result.currentScoreText = text("Score", result.resultScreen);
        result.highScoreText = text("Best", result.resultScreen);
        result.star1 = text("Star1", result.resultScreen, "*").gameObject;
        result.star2 = text("Star2", result.resultScreen, "*").gameObject;
        result.star3 = text("Star3", result.resultScreen, "*").gameObject;
        result.speedText = text("Speed", result.resultScreen);
        result.rankTextRunning = make("Rank", result.resultScreen).AddComponent<NumberRunning>();
        result.rankTextRunning.text = result.rankTextRunning.gameObject.AddComponent<Text>();
        result.rankTextRunning.isDotFormat = true;
        // Listeners run in the order they were added. Replay hides the result, restarts the game,
        // then shows an ad; Home does the same but returns to the main menu instead.
        button("Replay", result.resultScreen, result.hideGameResult, gameController.replay, adsManager.showAds);
        button("Home", result.resultScreen, result.hideGameResult, mainUI.showMainMenu, adsManager.showAds);
        button("Share", result.resultScreen, shareScript.Share);

        // The revival dialog is a child of the GameResult object rather than of the canvas, so it
        // hides along with it.
        result.revivalDialog = dialog("RevivalDialog", result.gameObject);
        result.timeImage = make("Time", result.revivalDialog).AddComponent<Image>();
        result.dialogStar1 = text("Star1", result.revivalDialog, "*").gameObject;
        result.dialogStar2 = text("Star2", result.revivalDialog, "*").gameObject;
        result.dialogStar3 = text("Star3", result.revivalDialog, "*").gameObject;
        result.dialogCurrentScoreText = text("Score", result.revivalDialog);
        result.dialogHighScoreText = text("Best", result.revivalDialog);
        GameObject timeRemain = make("CountDown", result.revivalDialog);
        result.timeRemainCountDown = timeRemain.AddComponent<TimeCountDown>();
        result.timeRemainCountDown.text = timeRemain.AddComponent<Text>();
        // Revive hides the dialog and asks for a rewarded ad; No thanks hides it and shows the
        // result screen.
        button("Revive", result.revivalDialog, result.hideRevivalDialog, result.showAdsRewardToRevival);
        button("NoThanks", result.revivalDialog, result.hideRevivalDialog, result.showGameResult);
    }

    private static void buildPopups(GameObject canvas, GameObject prefabs, MainUI mainUI, GameStatic gameStatic) {
        // Popups are dialogs, tagged "Dialog" and hidden until their own code shows them.
        mainUI.unlockSongScreen = dialog("UnlockSong", canvas);
        text("Title", mainUI.unlockSongScreen, "New song unlocked");
        mainUI.unlockSongNameText = text("Song", mainUI.unlockSongScreen);
        button("Play", mainUI.unlockSongScreen, mainUI.playUnlockSong);
        button("Close", mainUI.unlockSongScreen, mainUI.hideUnlockSongScreen);

        Tutorial tutorial = gameStatic.tutorial = dialog("Tutorial", canvas).AddComponent<Tutorial>();
        // The three tutorial images and the three descriptions pair up by index.
        tutorial.sprites = new[] { blank("Tutorial1"), blank("Tutorial2"), blank("Tutorial3") };
        tutorial.descriptions = new[] {
            "Tap each black tile as it comes down the four lanes; a tap in an empty lane beside a tile ends the game.",
            "Hold a long tile as it passes: the longer you hold it, the more it scores. No tile may reach the bottom untouched.",
            "Pass the song's tiles to earn stars 1 to 3; each star and each round speeds the tiles up. Then comes bonus time."
        };
        tutorial.currentImage = make("Image", tutorial.gameObject).AddComponent<Image>();
        tutorial.currentDescription = text("Description", tutorial.gameObject);
        button("Next", tutorial.gameObject, tutorial.nextStep);
        button("Close", tutorial.gameObject, tutorial.hide);

        RatePopup ratePopup = gameStatic.ratePopup = dialog("RatePopup", canvas).AddComponent<RatePopup>();
        text("Text", ratePopup.gameObject, "Enjoying the game? Rate it!");
        button("Rate", ratePopup.gameObject, ratePopup.rate);
        button("Close", ratePopup.gameObject, ratePopup.hide);

        AdsModule adsPopup = gameStatic.adsPopup = dialog("AdsPopup", canvas).AddComponent<AdsModule>();
        adsPopup.imgAds = make("Image", adsPopup.gameObject).AddComponent<Image>();
        adsPopup.nameAds = text("Name", adsPopup.gameObject);
        adsPopup.desAds = text("Description", adsPopup.gameObject);
        button("Download", adsPopup.gameObject, adsPopup.onClickDownload);
        button("Close", adsPopup.gameObject, adsPopup.hide);

        // The toast is one hidden Text under the canvas. ToastManager reuses it for every message,
        // replacing its text and showing it.
        gameStatic.toastPool = text("Toast", canvas, "", false).gameObject;
    }

    // A cell of the song list, as the scroller clones it.
    private static SongUI songCell(GameObject prefabs) {
        GameObject cell = make("SongCell", prefabs);
        SongUI song = cell.AddComponent<SongUI>();
        song.mainBackground = cell.AddComponent<Image>();
        song.tabHeader = make("Header", cell).AddComponent<Image>();
        song.tabHeader2 = make("Header2", cell).AddComponent<Image>();
        // colors(2) gives two colours, (0, 0.5, 1) and (0.5, 0.5, 0.5), used for both the
        // backgrounds and the headers.
        song.backgroundColor = colors(2);
        song.headerColor = colors(2);
        song.indexTxt = text("Index", cell);
        song.songNameTxt = text("Name", cell);
        song.singerTxt = text("Singer", cell);
        song.starContainer = make("Stars", cell);
        // Three star texts, Star1 to Star3, are created under the Stars container.
        song.Stars = Enumerable.Range(1, 3).Select(i => text("Star" + i, song.starContainer, "*").gameObject).ToArray();
        song.guildText = text("Guide", cell, "Watch ads to unlock").gameObject;
        song.iconLock = text("Lock", cell, "locked").gameObject;
        song.playButton = button("Play", cell, song.Play);
        song.unlockButton = button("Unlock", cell, song.viewAdsToUnlock);
        // The ads-left count is a child of the Unlock button, so it shows and hides with that
        // button.
        song.numAdsRemainText = text("AdsLeft", song.unlockButton);
        GameObject like = button("Like", cell, song.toggleLikeSong);
        // The Like button carries a TabHeader whose two child texts show liked or not liked.
        song.favoriteStar = like.AddComponent<TabHeader>();
        song.favoriteStar.objActive = text("Liked", like, "liked").gameObject;
        song.favoriteStar.objInActive = text("NotLiked", like, "not liked").gameObject;
        return song;
    }

    private static GameObject make(string name, GameObject parent, bool active = true) {
        // A child gets a RectTransform when its parent has one. So everything built under the
        // canvas is a UI object, and everything under the world or Prefabs has a plain Transform.
        GameObject go = parent != null && parent.transform is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) {
            go.transform.SetParent(parent.transform);
        }
        // A root is always inactive. A child follows its active argument, but it shows only when
        // all its parents are active too.
        go.SetActive(parent != null && active);
        return go;
    }

    private static GameObject dialog(string name, GameObject parent) {
        // Dialogs are always created hidden and tagged "Dialog".
        GameObject go = make(name, parent, false);
        go.tag = "Dialog";
        return go;
    }

    private static Text text(string name, GameObject parent, string value = "", bool active = true) {
        Text text = make(name, parent, active).AddComponent<Text>();
        text.text = value;
        return text;
    }

    /// <summary>
    /// With no calls the button has no listener; with several, they run in the order given.
    /// </summary>
    private static GameObject button(string name, GameObject parent, params UnityAction[] calls) {
        GameObject go = make(name, parent);
        Button button = go.AddComponent<Button>();
        foreach (UnityAction call in calls) {
            button.onClick.AddListener(call);
        }
        return go;
    }

    private static TabHeader tab(string name, GameObject parent, string label, UnityAction call) {
        GameObject go = button(name, parent, call);
        // The tab is a button carrying a TabHeader, with a label and Active and Inactive child
        // objects, both created active.
        TabHeader tab = go.AddComponent<TabHeader>();
        tab.text = text("Text", go, label);
        tab.objActive = make("Active", go);
        tab.objInActive = make("Inactive", go);
        return tab;
    }

    // A unit sprite with its pivot at the bottom centre, sized by its scale.
    private static SpriteRenderer sprite(string name, GameObject parent, Color color) {
        SpriteRenderer renderer = make(name, parent).AddComponent<SpriteRenderer>();
        renderer.sprite = blank(name);
        renderer.color = color;
        return renderer;
    }

    private static BoxBase box(string name, GameObject parent, Color color, bool drawn = true) {
        // drawn picks between a sprite object and a bare one. Either way the box gets an Animator
        // with BoxInit and BoxDestroy clips.
        GameObject go = drawn ? sprite(name, parent, color).gameObject : make(name, parent);
        BoxBase box = go.AddComponent<BoxBase>();
        box.anim = go.AddComponent<Animator>();
        box.anim.addClip("BoxInit", 0.2f);
        box.anim.addClip("BoxDestroy", 0.3f);
        return box;
    }

    private static Sprite blank(string name) {
        Texture2D texture = new Texture2D(1, 1) { name = name };
        // The pivot (0.5, 0) is a fraction of the rect, so it sits at the bottom centre of the 1 ×
        // 1 texture.
        return Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5f, 0));
    }

    private static Color[] colors(int count) {
        // Red rises with i/count, blue falls from 1, and green stays 0.5. For count 4, i = 1 gives
        // (0.25, 0.5, 0.75); a count of 0 yields an empty array.
        return Enumerable.Range(0, count).Select(i => new Color((float)i / count, 0.5f, 1 - (float)i / count)).ToArray();
    }
}
