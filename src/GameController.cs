/*
 * Runs a falling-tile music game as a Unity MonoBehaviour: it turns note groups from a
 * MusicController into pooled boxes inside a container that scrolls down, hit-tests touches
 * against those boxes, and plays note audio through pooled AudioSources. Each PLAYING frame,
 * Update advances currentTimeMusic and calls playMusic, which generates boxes ahead of time. Once
 * the lead-in has passed, Update moves the container and sends each touch phase to the note
 * handlers. Boxes call back through countBoxInScreen, countBoxPass and the isTrigger checks, and
 * once every generated box has passed, play alternates between bonus time and the next round.
 * initGame must run before play starts, because it creates musicController and most methods read
 * levelData from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GameController : MonoBehaviour
{
    /// <summary>
    /// Update acts only on PLAYING and PAUSE. PRE_GAME_OVER is set by the two showPreGameOver
    /// methods, and GAME_OVER by gameOver.
    /// </summary>
    public enum GAME_STATE
    {
        PREPARING,
        PLAYING,
        PAUSE,
        GAME_OVER,
        PRE_GAME_OVER
    }

    /// <summary>
    /// Box kind codes that are compared with numNote in getBox. Only BOX_SQUARE and
    /// BOX_SQUARE_BONUS are tested there, so every other value goes to the long-box pool.
    /// </summary>
    public static int BOX_SQUARE = 1;
    public static int BOX_CIRCLE = 2;
    public static int BOX_TRIANGLE = 3;
    public static int BOX_BALL_ADDED = 4;
    public static int BOX_DIAMOND = 5;
    /// <summary>
    /// State arguments for startGame. Any value above zero runs the countdown coroutine, and
    /// _playPreGame picks the round label or the bonus label by which of these two values it gets.
    /// </summary>
    public const int NEXT_ROUND_STATE = 1;

    public const int SCORE_NOTE_SINGLE = 1;
    public const int SCORE_NOTE_BONUS = 2;
    public const int NUMBER_NOTE_BONUS = 50;
    public const int NEXT_BONUS_TIME = 2;
    /// <summary>
    /// Base fall speed in units per second; resetSpeed adds the level's offsetSpeed to it.
    /// </summary>
    public const float DEFAULT_BOX_SPEED = 10f;
    public const float DEFAULT_BOX_SIZE = 3f;

    // Sound
    public static int START_INDEX_NOTE = 21;
    /// <summary>
    /// Note ids from START_INDEX_NOTE to END_INDEX_NOTE map to ListNotesAudio[id -
    /// START_INDEX_NOTE]. For example, id 21 maps to element 0 and id 108 to element 87, so the
    /// array needs 88 clips to cover the whole range.
    /// </summary>
    public static int END_INDEX_NOTE = 108;
    /// <summary>
    /// getBox sends a numNote equal to this value to the bonus pool, and _playSound returns at once
    /// for a note id equal to its negative.
    /// </summary>
    public static int BOX_SQUARE_BONUS = 999;
    /// <summary>
    /// Equals START_INDEX_NOTE, so the fail sound is ListNotesAudio[0] played at pitch 1.
    /// </summary>
    public const int NOTE_SOUND_FAIL_ID = 21;

    /// <summary>
    /// Set in Awake to the instance that woke most recently.
    /// </summary>
    public static GameController THIS = null;

    public ArrayList balls;
    public GameObject worldGame, worldCanvas, boxsContainer, boxSquarePrefab, boxSquareBonusPrefab, boxSquareLongPrefab, boxNumTxtPrefab;
    /// <summary>
    /// Lane anchors. _getBoxPos draws lane indices 0 to 3, so the array needs at least four
    /// entries; revival uses the y of entry 0 as its reference.
    /// </summary>
    public Transform[] defaulBoxPos;
    public BoxBase boxSelectedFail;

    // Sound
    public AudioClip[] ListNotesAudio;
    public AudioClip Instrument1, Instrument2, Instrument3;
    /// <summary>
    /// Volume that _playSound reads. playSound(int, float) and the fail sounds raise it for one
    /// call and then set it back to Vol1.
    /// </summary>
    private float CurrentVol;

    [SerializeField]
    private int OctaveOffset;
    public int TransposeOffset;

    /// <summary>
    /// Inst1Offset feeds the pitch formula for note ids outside the clip range in _playSound.
    /// </summary>
    public int Inst1Offset = -9;
    public float Vol1 = 0.5f;
    public int Inst2Offset = -12;
    public float Vol2 = 0.5f;
    public int Inst3Offset = -21;
    public float Vol3 = 0.5f;

    public GAME_STATE gameState = GAME_STATE.PREPARING;
    public float boxMoveUp;
    /// <summary>
    /// The callback that hides the star icon in countBoxPass hides it only while currentTimeMusic
    /// exceeds this value.
    /// </summary>
    public float timeWaitNextBox;
    public int score = 0;
    public int maxRound = 3;
    public int currentStar = 0;

    /// <summary>
    /// getBoxTouched and showPreGameOver scan the listInUse of the square, long and bonus pools.
    /// </summary>
    public PoolGameObject boxSquarePool = new PoolGameObject();
    public PoolGameObject boxSquareLongPool = new PoolGameObject();
    public PoolGameObject boxSquareBonusPool = new PoolGameObject(); // box square bonus
    public PoolGameObject boxNumPool = new PoolGameObject();

    /// <summary>
    /// Lanes of the previous generated group. playMusic copies them from currentBoxPos after each
    /// group, and _getBoxPos excludes them so back-to-back groups never reuse a lane.
    /// </summary>
    private int lastBoxPos1 = -1;
    private int lastBoxPos2 = -1;

    /// <summary>
    /// Lanes picked for the group being generated. They return to -1 after each group.
    /// </summary>
    private int currentBoxPos1 = -1;
    private int currentBoxPos2 = -1;

    /// <summary>
    /// Container fall speed. It goes up by one for each star gained and for each new round, and
    /// resetSpeed restores it.
    /// </summary>
    public float boxSpeed;

    /// <summary>
    /// Starts at 1; from round 4 on, _playPreGame shows "Endless" instead of a round number.
    /// </summary>
    private int currentRound = 1;
    /// <summary>
    /// Boxes generated in the current segment. After the increment in generateBox it is also the id
    /// given to initBox, so box ids start at 1 after each reset.
    /// </summary>
    private int numBoxGen = 0;
    private int numBoxInScreen = 0;
    /// <summary>
    /// numBoxPass resets with every segment and decides when the segment ends. totalNumBoxPass
    /// skips bonus-time boxes, survives round changes, and drives the star count.
    /// </summary>
    private int numBoxPass = 0;
    private int totalNumBoxPass = 0;
    private float currentTime = 0;
    private bool isBonusTime = false;

    /// <summary>
    /// Height of the previous group's first box. The next group's first box is placed this far
    /// above it, which stacks the groups.
    /// </summary>
    private float lastScaleY = 0;

    /// <summary>
    /// Box objects that were under a finger during the last frame that had touches; Update compares
    /// them with the current frame to find boxes a finger has left.
    /// </summary>
    ArrayList touchedBoxs = new ArrayList(); // list box on touched

    /// <summary>
    /// Mirrors Time.timeScale as set through changeGameSpeed.
    /// </summary>
    private float gameSpeed = 1;

    private bool isNoteMoving;
    private GameObject lastObjectTouched;
    /// <summary>
    /// Transform of the first box of the most recent group, used as the y reference when
    /// generateBox places the next box.
    /// </summary>
    private Transform lastTransformNote;

    /// <summary>
    /// Scaled seconds since the segment started. The container does not move until this exceeds
    /// timeWaitBeforStart.
    /// </summary>
    public float currentTimeMusic;
    public float timeOffset = 0.6f;
    /// <summary>
    /// Lead-in length in seconds; the countdown runs from one less than this value.
    /// </summary>
    public int timeWaitBeforStart = 4;
    private WaitForSeconds waitHalfSecond = new WaitForSeconds(0.5f);

    public MusicController musicController;
    public TimeCountDown startTimeCountDown;
    public Text numRoundText;
    public GameObject numStar1, numStar2, numStar3, buttonStart, effectSnow, effectBubble, effectStar;
    public HoveringText textScoreAdd;
    public SpriteRenderer imageBackground;
    public Sprite[] spriteBackgrounds;
    public Transform bottom1Transform;
    public Transform topTransform;

    /// <summary>
    /// Created in Start rather than at its declaration, so getSound relies on Start having run.
    /// </summary>
    PoolGameObject soundsPool;

    private void Awake()
    {
        THIS = this;


    }

    /// <summary>
    /// Starts audio at instrument 1's volume and offset.
    /// </summary>
    void Start()
    {
        soundsPool = new PoolGameObject();

        CurrentVol = Vol1;
        OctaveOffset = Inst1Offset;
    }

    /// <summary>
    /// Returns true only when speed is positive and differs from the current speed. Time.timeScale
    /// scales deltaTime and WaitForSeconds, so a speed of 2 doubles the container's fall rate and
    /// halves the sound and countdown waits.
    /// </summary>
    public bool changeGameSpeed(float speed)
    {
        if (gameSpeed != speed && speed > 0f)
        {
            Time.timeScale = speed;
            this.gameSpeed = speed;
            return true;
        }

        return false;
    }

    #region box control

    /// <summary>
    /// _resetBox runs before startGame so the new round starts with an empty container and zeroed
    /// counters. The boxSpeed increment adds to the speed gained from stars and is not reset here.
    /// </summary>
    public void startNextRound()
    {
        isBonusTime = false;
        currentRound++;
        boxSpeed++;
        updateNumStarUI(currentStar);
        updateEffectByStar(currentStar);
        _resetBox();
        startGame(NEXT_ROUND_STATE);

        Debug.Log("startNextRound :: " + currentRound);
    }

    /// <summary>
    /// isBonusTime is set after the reset and before startGame, so the first getNextNotes call
    /// already receives true.
    /// </summary>
    public void startBonusTime()
    {
        _resetBox();
        isBonusTime = true;
        startGame(NEXT_BONUS_TIME);

        Debug.Log("startBonusTime :: ");
    }

    /// <summary>
    /// Called on every PLAYING frame, but generates one group only while notes remain and fewer
    /// than five generated boxes are not yet counted as on screen. For example, with numBoxGen 12
    /// and numBoxInScreen 8, the gap is 4, so a group is generated.
    /// </summary>
    private void playMusic()
    {
        if (numBoxGen < musicController.levelData.numNote && (numBoxGen - numBoxInScreen) < 5)
        {
            ArrayList nextNotes = this.musicController.getNextNotes(isBonusTime);
            if (nextNotes != null)
            {
                int index = 0;
                foreach (Hashtable nextNote in nextNotes)
                {
                    ArrayList currentNotes = (ArrayList)nextNote["notes"];
                    ArrayList extraNotes = (ArrayList)nextNote["extra_notes"];
                    int numCurrentNote = (int)nextNote["num"];
                    // Values go through ToString and float.Parse, so the hashtable may hold any
                    // numeric type. float.Parse uses the current culture's number format.
                    float lengthNote = float.Parse(nextNote["length"].ToString());
                    float speed = float.Parse(nextNote["speed"].ToString());
                    float sizeY = float.Parse(nextNote["size_y"].ToString());
                    // index 0 makes a group's first box; later indexes share its row in the
                    // opposite half of the lanes.
                    generateBox(currentNotes, extraNotes, numCurrentNote, lengthNote, speed, sizeY, index);
                    index++;
                }

                // The group's lanes become the lanes that the next group must avoid.
                lastBoxPos1 = currentBoxPos1;
                lastBoxPos2 = currentBoxPos2;

                currentBoxPos1 = -1;
                currentBoxPos2 = -1;
            }
        }
    }

    #endregion

    public int Multicast = 1;
    public int music_index = 0;

    /// <summary>
    /// Reuses a cached sound object when the pool has one; otherwise it builds a new object with an
    /// AudioSource whose clip defaults to Instrument1 and registers it with cacheNew.
    /// </summary>
    private GameObject getSound()
    {
        GameObject soundObj = soundsPool.getInCache();

        if (soundObj == null)
        {
            soundObj = new GameObject();
            soundObj.AddComponent<AudioSource>();
            soundObj.GetComponent<AudioSource>().clip = Instrument1;
            soundsPool.cacheNew(soundObj);
            soundObj.name = "Sound" + soundsPool.listInUse.Count;
        }

        return soundObj;
    }


    #region UPDATE

    void Update()
    {
        #region DEBUG

        // Key shortcuts that play ids 18 to 22 for 1000 ms. Ids 18, 19 and 20 are below
        // START_INDEX_NOTE, so they take the pitched Instrument1 path.
        if (Input.GetKeyDown(KeyCode.A))
        {
            this._playSound(18, 1000, false);
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            this._playSound(19, 1000, false);
        }

        if (Input.GetKeyDown(KeyCode.D))
        {
            this._playSound(20, 1000, false);
        }

        if (Input.GetKeyDown(KeyCode.F))
        {
            this._playSound(GameController.NOTE_SOUND_FAIL_ID, 1000, false);
        }

        if (Input.GetKeyDown(KeyCode.G))
        {
            this._playSound(22, 1000, false);
        }

        if (Input.GetKeyDown(KeyCode.H))
        {
        }
        else if (Input.GetKeyDown(KeyCode.K))
        {
            isNoteMoving = !isNoteMoving;
        }

        // P pauses and L resumes. While paused, a held mouse button only logs the box under the
        // pointer.
        if (Input.GetKeyDown(KeyCode.P))
        {
            gameState = GAME_STATE.PAUSE;
        } else if (Input.GetKeyDown(KeyCode.L))
        {
            gameState = GAME_STATE.PLAYING;
        }
        #endregion

        if (gameState == GAME_STATE.PLAYING)
        {
            // Uses scaled time, so changeGameSpeed also shortens the lead-in.
            currentTimeMusic += Time.deltaTime;
            playMusic();

            if (currentTimeMusic > this.timeWaitBeforStart)
            {
                isNoteMoving = true;

                // Boxes are children of the container, so their local positions stay fixed while
                // it falls. For example, boxSpeed 10 with deltaTime 0.02 moves the container down
                // 0.2 units.
                boxsContainer.transform.position = boxsContainer.transform.position + (boxSpeed * Vector3.down * Time.deltaTime);

                int touchCount = Input.touchCount;
                if (touchCount > 0)
                {
                    ArrayList listPosTouch = new ArrayList();

                    for (int i = 0; i < touchCount; i++)
                    {
                        Touch touch = Input.GetTouch(i);
                        TouchPhase t = touch.phase;
                        Vector3 posInWorld = Camera.main.ScreenToWorldPoint(touch.position);
                        Vector2 mousePos2D = new Vector2(posInWorld.x, posInWorld.y);
                        // Converts the touch's world y into a distance from the container origin.
                        // With the container at y -5 and the touch at y 2, this gives 7, which
                        // equals touchY minus containerY while the touch is above the origin.
                        Vector3 newPos = new Vector3(posInWorld.x, Mathf.Abs(boxsContainer.transform.position.y - posInWorld.y), 0); // ty le
                        BoxBase boxBase = getBoxTouched(newPos);

                        // A press on a box plays its notes. A press that hits no box goes to
                        // showPreGameOver, which fails the game only if the point is level with an
                        // in-use square or long box and inside a lane's x band.
                        if (t == TouchPhase.Began)
                        {
                            if (boxBase != null)
                            {
                                this.handleTouchOnNote(boxBase, i, newPos);

                                listPosTouch.Add(boxBase.gameObject);
                            }
                            else
                            {
                                this.showPreGameOver(mousePos2D);
                            }
                        }
                        else if (t == TouchPhase.Moved)
                        {
                            if (boxBase != null)
                            {
                                this.handleLongTouchedOnNote(boxBase, i, newPos);

                                listPosTouch.Add(boxBase.gameObject);
                            }
                        }
                        else if (t == TouchPhase.Stationary)
                        {
                            if (boxBase != null)
                            {
                                this.handleLongTouchedOnNote(boxBase, i, newPos);

                                listPosTouch.Add(boxBase.gameObject);
                            }
                        }
                        else if (t == TouchPhase.Ended)
                        {
                            if (boxBase != null)
                            {
                                this.handleTouchEndOnNote(boxBase.gameObject, i);
                            }
                        }
                    }

                    // Any box that was held last frame but is under no began, moved or stationary
                    // touch this frame, for example because the finger slid off, gets touchEnd.
                    // Boxes are matched by boxID, and this check runs only in frames with at least
                    // one touch.
                    foreach (GameObject box in touchedBoxs)
                    {
                        bool have = false;
                        BoxBase boxAdded = box.GetComponent<BoxBase>();
                        foreach (GameObject boxBase in listPosTouch)
                        {
                            BoxBase boxInScreen = boxBase.GetComponent<BoxBase>();
                            if (boxInScreen.boxID == boxAdded.boxID)
                            {
                                have = true;
                            }
                        }

                        if (!have)
                        {
                            boxAdded.touchEnd();
                        }
                    }
                    touchedBoxs = listPosTouch;
                }
            }
        }
        else if (gameState == GAME_STATE.PAUSE)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 mousePosWorld = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                handleTouch(mousePosWorld);
            }
        }
    }

    private void handleTouch(Vector3 mousePosWorld)
    {
        Vector3 newPos = new Vector3(mousePosWorld.x, Mathf.Abs(boxsContainer.transform.position.y - mousePosWorld.y), 0);
        BoxBase boxBase = getBoxTouched(newPos);
        if (boxBase != null)
        {
            Debug.Log("boxBaseTouched :: " + boxBase.gameObject.name);
        }
    }

    /// <summary>
    /// Searches the square, long and bonus pools in that order and returns the first hit, so where
    /// boxes overlap, that order decides which one is picked.
    /// </summary>
    private BoxBase getBoxTouched(Vector3 pos)
    {
        foreach (GameObject gameObj in boxSquarePool.listInUse)
        {
            BoxBase boxBase = gameObj.GetComponent<BoxBase>();
            if (isTouchedBox(pos, boxBase))
            {
                return boxBase;
            }
        }

        foreach (GameObject gameObj in boxSquareLongPool.listInUse)
        {
            BoxBase boxBase = gameObj.GetComponent<BoxBase>();
            if (isTouchedBox(pos, boxBase))
            {
                return boxBase;
            }
        }

        foreach (GameObject gameObj in boxSquareBonusPool.listInUse)
        {
            BoxBase boxBase = gameObj.GetComponent<BoxBase>();
            if (isTouchedBox(pos, boxBase))
            {
                return boxBase;
            }
        }

        return null;
    }

    /// <summary>
    /// pos is in container-local units. A hit needs x within 0.95 of the box's centre and y from
    /// 0.5 below the box to 0.5 above its top. For example, a box at (1.5, 10) with sizeY 3 accepts
    /// x from 0.55 to 2.45 and y from 9.5 to 13.5.
    /// </summary>
    private bool isTouchedBox(Vector3 pos, BoxBase boxBase)
    {
        if ((boxBase.transform.localPosition.x - 0.95f) <= pos.x
               && (boxBase.transform.localPosition.x + 0.95f) >= pos.x)
        {
            if ((boxBase.transform.localPosition.y - 0.5f) <= pos.y
            && (boxBase.transform.localPosition.y + boxBase.sizeY + 0.5f) >= pos.y)
                return true;
        }
        return false;
    }

    /// <summary>
    /// Raycast variant that measures the distance from the hit point's world y to the box's world
    /// y.
    /// </summary>
    private void handleTouchOnNote(GameObject boxObj, int index, RaycastHit2D hit)
    {
        BoxBase boxBase = boxObj.GetComponent<BoxBase>();
        float distanceTouch = (hit.point.y - boxObj.transform.position.y);

        if (boxBase.touchedBox(distanceTouch, boxsContainer.transform.position.y))
        {
            // get list note will play:
            ArrayList listNoteWillPlay = boxBase.getListNotes(distanceTouch);
            if (listNoteWillPlay.Count > 0)
                this.playListSound(listNoteWillPlay);
        }

        lastObjectTouched = boxObj;
    }

    /// <summary>
    /// distanceTouch is how far above the box's bottom the touch landed. touchedBox decides whether
    /// the press counts, and getListNotes picks the notes at that height. lastObjectTouched is
    /// recorded even when the press does not count.
    /// </summary>
    private void handleTouchOnNote(BoxBase boxBase, int index, Vector3 posTouched)
    {
        float distanceTouch = posTouched.y - boxBase.transform.localPosition.y;

        if (boxBase.touchedBox(distanceTouch, boxsContainer.transform.position.y))
        {
            // get list note will play:
            ArrayList listNoteWillPlay = boxBase.getListNotes(distanceTouch);
            if (listNoteWillPlay.Count > 0)
                this.playListSound(listNoteWillPlay);
        }

        lastObjectTouched = boxBase.gameObject;
    }

    /// <summary>
    /// Raycast variant of the long-touch handler, measured in world positions.
    /// </summary>
    private void handleLongTouchedOnNote(GameObject boxObj, int index, RaycastHit2D hit)
    {
        BoxBase boxBase = boxObj.GetComponent<BoxBase>();
        if (boxBase.canTouchLong)
        {
            float distanceTouch = (hit.point.y - boxObj.transform.position.y);
            boxBase.longTouchedBox(distanceTouch);

            ArrayList listNoteWillPlay = boxBase.getListNotes(distanceTouch);
            if (listNoteWillPlay.Count > 0)
                this.playListSound(listNoteWillPlay);
        }
    }

    /// <summary>
    /// Only boxes with canTouchLong respond. The distance is recomputed every frame, so notes
    /// higher up a long box play as it scrolls down under a held finger.
    /// </summary>
    private void handleLongTouchedOnNote(BoxBase boxBase, int index, Vector3 posTouched)
    {
        if (boxBase.canTouchLong)
        {
            float distanceTouch = posTouched.y - (boxBase.transform.localPosition.y);
            boxBase.longTouchedBox(distanceTouch);

            ArrayList listNoteWillPlay = boxBase.getListNotes(distanceTouch);
            if (listNoteWillPlay.Count > 0)
                this.playListSound(listNoteWillPlay);
        }
    }

    /// <summary>
    /// After touchEnd, removes at most one entry from touchedBoxs: the last one whose boxID
    /// matches.
    /// </summary>
    private void handleTouchEndOnNote(GameObject boxObj, int index)
    {
        if (boxObj != null)
        {
            BoxBase boxBase = boxObj.GetComponent<BoxBase>();
            boxBase.touchEnd();
            lastObjectTouched = null;

            int indexRemoved = -1;
            for (int i = 0; i < touchedBoxs.Count; i++)
            {
                GameObject gameObj = (GameObject)touchedBoxs[i];
                BoxBase boxBaseTouched = gameObj.GetComponent<BoxBase>();
                if (boxBaseTouched.boxID == boxBase.boxID)
                {
                    indexRemoved = i;
                }
            }

            if (indexRemoved != -1)
            {
                touchedBoxs.RemoveAt(indexRemoved);
            }
        }
    }
    #endregion

    #region SOUND

    /// <summary>
    /// Every element must be a MusicNoteData; isExtra plays notes 0.2 quieter.
    /// </summary>
    public void playListSound(ArrayList listNote, bool isExtra = false)
    {
        foreach (MusicNoteData note in listNote)
        {
            this.playSound(note, isExtra);
        }
    }

    /// <summary>
    /// Plays at volume 0.8 and then restores Vol1. _playSound sets the volume before it returns, so
    /// the restore does not affect the sound already playing.
    /// </summary>
    public void playSound(int id, float length)
    {
        CurrentVol = 0.8f;
        this._playSound(id, length);
        CurrentVol = Vol1;
    }

    private void playSound(MusicNoteData note, bool isExtra = false)
    {
        this._playSound(note.id, note.noteLength, isExtra);
    }

    /// <summary>
    /// length is in milliseconds. In-range ids use their own clip. Other ids use Instrument1
    /// pitched by 2^((id - 45 - Inst1Offset) / 12); for example, id 18 with offset -9 gives 2^-1.5,
    /// about 0.354.
    /// </summary>
    private void _playSound(int id, float length, bool isExtra = false)
    {
        if (id == -BOX_SQUARE_BONUS)
        {
            return;
        }

        GameObject soundObj = getSound();

        // A pooled source may still be playing, so it is stopped before its clip changes.
        if (soundObj.GetComponent<AudioSource>().isPlaying)
            soundObj.GetComponent<AudioSource>().Stop();
        if (id >= START_INDEX_NOTE && id <= END_INDEX_NOTE)
        {
            // Pitch is reset to 1 because a reused source may keep the pitch from an out-of-range
            // note.
            soundObj.GetComponent<AudioSource>().pitch = 1;
            soundObj.GetComponent<AudioSource>().clip = this.ListNotesAudio[id - START_INDEX_NOTE];
        }
        else
        {
            Debug.LogWarning("PLAY UNWANT NOTE ID " + id);

            soundObj.GetComponent<AudioSource>().clip = this.Instrument1;
            soundObj.GetComponent<AudioSource>().pitch = Mathf.Pow(2, (id - 45 - Inst1Offset) / 12f);
        }
        soundObj.GetComponent<AudioSource>().volume = isExtra ? CurrentVol - 0.2f : CurrentVol;
        soundObj.GetComponent<AudioSource>().Play();

        StartCoroutine(backSoundToCache(soundObj, length));
    }

    /// <summary>
    /// Waits length / 1000 seconds in scaled time, fades the volume to zero over 0.3 s, and then
    /// returns the object to the pool; for example, 2000 ms gives 2.3 s in all. The fade is tagged
    /// with this instance so that DOTween.Kill in OnDestroy stops pending fades.
    /// </summary>
    IEnumerator backSoundToCache(GameObject soundObj, float length)
    {
        AudioSource sound = soundObj.GetComponent<AudioSource>();
        float timeLength = length / 1000;
        yield return new WaitForSeconds(timeLength);
        sound.DOFade(0, 0.3f).SetId(this).OnComplete(delegate ()
        {
            soundsPool.backToCache(soundObj);
        });
    }
    #endregion


    #region Generate box

    /// <summary>
    /// A zero length becomes the level's minLength. The segment's first box sits exactly on its
    /// lane anchor. A later group's first box sits lastScaleY above the previous group's first box,
    /// and the other boxes in a group share their first box's y. For example, if the previous first
    /// box is at y 20 with height 3, both boxes of the next group go to y 23.
    /// </summary>
    private void generateBox(ArrayList listNote, ArrayList listNoteExtra, int numNote, float lengthNote, float speed, float sizeY, int index = 0)
    {
        GameObject boxObj = getBox(numNote);

        BoxBase boxBase = boxObj.GetComponent<BoxBase>();

        // init box
        int minLength = musicController.levelData.minLength;
        lengthNote = lengthNote == 0 ? minLength : lengthNote;
        float newSizeY = sizeY;

        Vector3 posBox;
        if (numBoxGen == 0)
        {
            posBox = _getBoxPos(0);
        }
        else if (index == 0)
        {
            posBox = new Vector3(_getBoxPos(index).x, lastTransformNote.position.y + this.lastScaleY, 1);
        }
        else
        {
            posBox = new Vector3(_getBoxPos(index).x, lastTransformNote.position.y, 1);
        }       

        numBoxGen++;
        boxBase.initBox(numBoxGen, numNote, speed, lengthNote, listNote, listNoteExtra, posBox);
        boxBase.setScaleBox(newSizeY, numNote);

        // Only a group's first box becomes the reference, so the partner boxes never shift the
        // stacking.
        if (index == 0)
        {
            lastTransformNote = boxObj.transform;
            lastScaleY = newSizeY;
        }
    }

    /// <summary>
    /// Instantiates only when the pool has no cached object. New boxes are parented under
    /// boxsContainer so they scroll with it, and setInfo gives each one this controller and its
    /// owning pool.
    /// </summary>
    private GameObject getBox(int numNote)
    {
        if (numNote == BOX_SQUARE_BONUS) // bonus box
        {
            GameObject gameObj = this.boxSquareBonusPool.getInCache();
            if (gameObj == null)
            {
                gameObj = UnityEngine.Object.Instantiate(this.boxSquareBonusPrefab);
                // set parrent
                gameObj.transform.SetParent(boxsContainer.transform);
                this.boxSquareBonusPool.cacheNew(gameObj);
                BoxBase boxBase = gameObj.GetComponent<BoxBase>();
                boxBase.setInfo(this, this.boxSquareBonusPool);
            }

            return gameObj;
        }
        else if (numNote == GameController.BOX_SQUARE) // 1 note
        {
            GameObject gameObj = this.boxSquarePool.getInCache();
            if (gameObj == null)
            {
                gameObj = UnityEngine.Object.Instantiate(this.boxSquarePrefab);
                // set parrent
                gameObj.transform.SetParent(boxsContainer.transform);
                this.boxSquarePool.cacheNew(gameObj);
                BoxBase boxBase = gameObj.GetComponent<BoxBase>();
                boxBase.setInfo(this, this.boxSquarePool);
            }

            return gameObj;
        }
        else
        {
            GameObject gameObj = this.boxSquareLongPool.getInCache();
            if (gameObj == null)
            {
                gameObj = UnityEngine.Object.Instantiate(this.boxSquareLongPrefab);
                // set parrent
                gameObj.transform.SetParent(boxsContainer.transform);
                this.boxSquareLongPool.cacheNew(gameObj);
                BoxBase boxBase = gameObj.GetComponent<BoxBase>();
                boxBase.setInfo(this, this.boxSquareLongPool);
            }

            return gameObj;
        }
    }
    #endregion

    #region Manager Box
    /// <summary>
    /// Called back by boxes; it feeds the look-ahead limit in playMusic.
    /// </summary>
    public void countBoxInScreen()
    {
        this.numBoxInScreen++;
    }

    /// <summary>
    /// The star count comes from totalNumBoxPass. On a new star, the icon scales from 3 to 1 over 1
    /// s and may hide 2 s later, effects update, speed goes up by one, and the background
    /// cross-fades to spriteBackgrounds[star - 1].
    /// </summary>
    public void countBoxPass()
    {
        this.numBoxPass++;

        if (!isBonusTime)
        {
            totalNumBoxPass++;
        }

        int star = this.getGameStarByNotePass(totalNumBoxPass);
        if (star > this.currentStar)
        {
            currentStar = star;

            GameObject numStarObj = updateNumStarUI(getGameStarByNotePass(totalNumBoxPass));

            if (numStarObj != null)
            {
                numStarObj.transform.localScale = new Vector3(3, 3, 3);
                Sequence mySequence = DOTween.Sequence();

                mySequence.Append(numStarObj.transform.DOScale(new Vector3(1, 1, 1), 1)).AppendInterval(2f).AppendCallback(delegate ()
                {
                    if (currentTimeMusic > this.timeWaitNextBox)
                        numStarObj.SetActive(false);
                });
            }

            this.updateEffectByStar(currentStar);
            boxSpeed++;

            // The array must hold at least star sprites; for example, star 2 needs a length of 2
            // and uses index 1.
            if (spriteBackgrounds.Length >= star && imageBackground != null) {
                imageBackground.DOFade(0, 0.5f).OnComplete(delegate () {
                    imageBackground.sprite = spriteBackgrounds[star - 1];
                    imageBackground.DOFade(1, 0.5f);
                });
            }
        }


        // Ends the segment when every box generated so far has passed: a normal segment leads to
        // bonus time, and bonus time leads to the next round.
        if (numBoxPass == this.numBoxGen)
        {
            if (isBonusTime)
            {
                this.startNextRound();
            }
            else
            {
                this.startBonusTime();
            }
        }
    }

    /// <summary>
    /// Lanes are 0 to 3. A first box takes a random lane not used by the previous group. A later
    /// box takes a lane from the other half (0–1 versus 2–3), avoiding the previous lanes and the
    /// first box's lane, and retries until it finds a valid one. For example, with previous lanes 1
    /// and 3 and a first box in lane 0, the second box lands in lane 2.
    /// </summary>
    Vector3 _getBoxPos(int index = 0)
    {
        if (index == 0)
        {
            int index1 = UnityEngine.Random.Range(0, 4);

            while (index1 == lastBoxPos1 || index1 == lastBoxPos2)
            {
                index1 = UnityEngine.Random.Range(0, 4);
            }

            this.currentBoxPos1 = index1;

            return this.defaulBoxPos[index1].position;
        }
        else
        {
            int index2;

            if (currentBoxPos1 < 2)
            {
                index2 = UnityEngine.Random.Range(2, 4);
            }
            else
            {
                index2 = UnityEngine.Random.Range(0, 2);
            }

            while (index2 == lastBoxPos1 || index2 == lastBoxPos2 || index2 == currentBoxPos1)
            {
                if (currentBoxPos1 < 2)
                {
                    index2 = UnityEngine.Random.Range(2, 4);
                }
                else
                {
                    index2 = UnityEngine.Random.Range(0, 2);
                }
            }

            this.currentBoxPos2 = index2;

            return this.defaulBoxPos[index2].position;
        }
    }

    public bool isPlaying()
    {
        return gameState == GAME_STATE.PLAYING;
    }

    /// <summary>
    /// Checks square boxes, then long boxes, whose world y span contains the touch y; a square
    /// box's span is its localScale.y, and a long box's is its backObj's scale. If the touch x lies
    /// within 0.78 of any lane anchor, the game enters PRE_GAME_OVER, plays the fail sound at full
    /// volume for 2000 ms, and shows the fail marker in that lane at the box's height. Bonus boxes
    /// are not checked, and the method returns after the first match.
    /// </summary>
    public void showPreGameOver(Vector2 mousePos2D)
    {
        foreach (GameObject gameObj in boxSquarePool.listInUse)
        {
            if (gameObj.transform.position.y <= mousePos2D.y &&
                gameObj.transform.position.y + gameObj.transform.localScale.y > mousePos2D.y)
            {

                for (int i = 0; i < this.defaulBoxPos.Length; i++)
                {
                    Transform transform = this.defaulBoxPos[i];
                    if (mousePos2D.x >= (transform.position.x - 0.78f)
                    && mousePos2D.x < (transform.position.x + 0.78f))
                    {
                        gameState = GAME_STATE.PRE_GAME_OVER;
                        this.CurrentVol = 1;
                        this._playSound(GameController.NOTE_SOUND_FAIL_ID, 2000f, false);
                        this.CurrentVol = Vol1;

                        this.boxSelectedFail.showBoxSelectedFail(this,
                            new Vector3(this.boxSelectedFail.transform.localScale.x, gameObj.transform.localScale.y, gameObj.transform.localScale.z),
                            new Vector3(transform.position.x, gameObj.transform.position.y, gameObj.transform.position.z));
                        return;
                    }
                }
            }
        }

        foreach (GameObject gameObj in boxSquareLongPool.listInUse)
        {
            BoxBase boxBase = gameObj.GetComponent<BoxBase>();

            if (gameObj.transform.position.y <= mousePos2D.y &&
                gameObj.transform.position.y + boxBase.backObj.transform.localScale.y > mousePos2D.y)
            {

                for (int i = 0; i < this.defaulBoxPos.Length; i++)
                {
                    Transform transform = this.defaulBoxPos[i];
                    if (mousePos2D.x >= (transform.position.x - 0.78f)
                    && mousePos2D.x < (transform.position.x + 0.78f))
                    {
                        gameState = GAME_STATE.PRE_GAME_OVER;
                        this.CurrentVol = 1;
                        this._playSound(GameController.NOTE_SOUND_FAIL_ID, 2000f, false);
                        this.CurrentVol = Vol1;

                        this.boxSelectedFail.showBoxSelectedFail(this,
                            new Vector3(this.boxSelectedFail.transform.localScale.x, boxBase.backObj.transform.localScale.y, gameObj.transform.localScale.z),
                            new Vector3(transform.position.x, gameObj.transform.position.y, gameObj.transform.position.z));
                        return;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enters PRE_GAME_OVER, uses iTween to move the container 3 units up over 2 s, plays the fail
    /// sound at the current volume, and sizes the marker to the box; a long box is sized by its
    /// backObj.
    /// </summary>
    public void showPreGameOverByNoteOver(GameObject boxObj, bool isLongNote)
    {
        gameState = GAME_STATE.PRE_GAME_OVER;
        iTween.MoveTo(boxsContainer, boxsContainer.transform.position + (3f * Vector3.up), 2f);
        this._playSound(GameController.NOTE_SOUND_FAIL_ID, 2000f, false);
        if (isLongNote)
        {
            BoxBase boxBase = boxObj.GetComponent<BoxBase>();
            boxSelectedFail.showBoxSelectedFail(this, boxBase.backObj.transform.localScale, boxObj.transform.position);
        }
        else
        {
            boxSelectedFail.showBoxSelectedFail(this, boxObj.transform.localScale, boxObj.transform.position);
        }
    }

    /// <summary>
    /// Clears the star UI and effects, then hands the note-based star count and the reached
    /// boxSpeed to the main UI.
    /// </summary>
    public void gameOver()
    {
        Debug.Log("GameOver");
        gameState = GAME_STATE.GAME_OVER;
        this.updateNumStarUI(0);
        this.updateEffectByStar(0);

        GameStatic.ins.mainUI.showGameOver(musicController.levelData.songName, score, getGameStarByNotePass(totalNumBoxPass), musicController.levelData.songID, boxSpeed);
    }

    /// <summary>
    /// resetSpeed reads musicController, so initGame must have created it. gameState is not changed
    /// here; startGame sets PLAYING.
    /// </summary>
    public void replay()
    {
        resetSpeed();
        _resetBox(true);
        currentRound = 1;
        currentStar = 0;
        score = 0;
        totalNumBoxPass = 0;
        buttonStart.SetActive(true);

        GameStatic.ins.mainUI.updateScore(score, false);      
        GameStatic.ins.mainUI.updateBottomInfo(musicController.levelData.songName, musicController.levelData.songID);
        GameStatic.countNumberTimePlayGame();
    }

    public void resetSpeed()
    {
        // For example, an offsetSpeed of 2 gives a speed of 12.
        boxSpeed = DEFAULT_BOX_SPEED + musicController.levelData.offsetSpeed;
    }

    /// <summary>
    /// Zeroes currentTimeMusic so the lead-in runs again. Boxes that were already touched go back
    /// to their pools and count as passed, and the container is moved so that the lowest untouched
    /// square or long box lines up with lane anchor 0.
    /// </summary>
    public void revival()
    {
        GameStatic.ins.numberRevival++;
        if (buttonStart == null)
        {
            buttonStart = GameObject.Find("Canvas").transform.Find("GameContainer/ButtonStart").gameObject;
        }
        buttonStart.SetActive(true);

        currentTimeMusic = 0;
        float boxToY = -1;
        ArrayList listToRemove = new ArrayList();

        foreach (GameObject gameObj in boxSquarePool.listInUse)
        {
            // -1 marks no reference yet, so the first untouched box in use sets it.
            if (boxToY == -1 && !gameObj.GetComponent<BoxBase>().isTouched)
            {
                boxToY = gameObj.transform.localPosition.y;
            }
            else if (!gameObj.GetComponent<BoxBase>().isTouched && gameObj.transform.localPosition.y < boxToY)
            {
                boxToY = gameObj.transform.localPosition.y;
            }
            else if (gameObj.GetComponent<BoxBase>().isTouched)
            {
                listToRemove.Add(gameObj);
            }
        }

        // remove
        foreach (GameObject gameObj in listToRemove)
        {
            if (gameObj == null)
            {
                continue;
            }

            gameObj.SetActive(false);
            boxSquarePool.backToCache(gameObj);
            // Each removal runs the full pass logic, so it can award a star or end the segment
            // during the revival.
            countBoxPass();
        }

        ArrayList listBoxSquareLongToRemove = new ArrayList();
        foreach (GameObject gameObj in boxSquareLongPool.listInUse)
        {
            if (boxToY == -1 && !gameObj.GetComponent<BoxBase>().isTouched)
            {
                boxToY = gameObj.transform.localPosition.y;
            }
            else if (!gameObj.GetComponent<BoxBase>().isTouched && gameObj.transform.localPosition.y < boxToY)
            {
                boxToY = gameObj.transform.localPosition.y;
            }
            else if (gameObj.GetComponent<BoxBase>().isTouched)
            {
                listBoxSquareLongToRemove.Add(gameObj);
            }
        }

        // remove
        foreach (GameObject gameObj in listBoxSquareLongToRemove)
        {
            if (gameObj == null)
            {
                continue;
            }

            gameObj.SetActive(false);
            boxSquareLongPool.backToCache(gameObj);
            countBoxPass();
        }

        // For example, with the lowest untouched box at local y 30 and the anchor at y -4, offsetY
        // is 34 and the container moves to -34, which puts the box's world y at -4.
        float offsetY = Mathf.Abs(boxToY - this.defaulBoxPos[0].position.y);
        boxsContainer.transform.position = new Vector3(boxsContainer.transform.position.x, -offsetY, boxsContainer.transform.position.z);

    }

    /// <summary>
    /// Replay destroys pooled objects, and forgets the boxes still under a finger; a round change
    /// only returns them to the pools. Both reset counters and move the container back to the origin.
    /// </summary>
    private void _resetBox(bool isDestroy = false)
    {
        if (isDestroy)
        {
            touchedBoxs.Clear();
            this.boxSquareBonusPool.destroyAll();
            this.boxSquarePool.destroyAll();
            this.boxSquareLongPool.destroyAll();

            this.boxNumPool.destroyAll();
        }

        else
        {
            this.boxSquareBonusPool.deleteAllCurrent();
            this.boxSquarePool.deleteAllCurrent();
            this.boxSquareLongPool.deleteAllCurrent();

            this.boxNumPool.deleteAllCurrent();
        }

        // Rewinds the note data so getNextNotes starts over. numBoxGen at zero makes the next
        // generateBox place its box on a lane anchor.
        this.musicController.resetData();

        this.currentTimeMusic = 0;
        this.numBoxGen = 0;
        this.numBoxPass = 0;
        this.numBoxInScreen = 0;
        boxsContainer.transform.position = Vector3.zero;
    }

    /// <summary>
    /// Calls reset on each in-use box before returning all of them with deleteAllCurrent.
    /// </summary>
    private void _resetNote(PoolGameObject pool)
    {
        foreach (GameObject gameObj in pool.listInUse)
        {
            BoxBase boxBase = gameObj.GetComponent<BoxBase>();
            boxBase.reset();
        }

        pool.deleteAllCurrent();
    }
    #endregion

    /// <summary>
    /// Creates the MusicController that the rest of the class reads, resets the time scale to 1,
    /// runs replay, and clears the star UI and effects.
    /// </summary>
    public void initGame(string songID)
    {
        this.musicController = new MusicController(songID, this);
        this.changeGameSpeed(1);

        this.replay();

        this.updateNumStarUI(0);
        this.updateEffectByStar(0);
    }

    public void loadOldGame()
    {

    }

    public void updateScore(int score)
    {
        this.score = score;
        // Passes true to the UI, whereas replay passes false when it zeroes the score.
        GameStatic.ins.mainUI.updateScore(score, true);
    }

    /// <summary>
    /// Takes pooled hover text, which is not parented to the container, points it at the target
    /// box, shows "+score", and stores it on the box's scoreText.
    /// </summary>
    public void playAddScoreText(BoxBase target, int score)
    {
        GameObject gameObj = this.boxNumPool.getInCache();
        if (gameObj == null)
        {
            gameObj = UnityEngine.Object.Instantiate(this.boxNumTxtPrefab);
            this.boxNumPool.cacheNew(gameObj);
        }

        HoveringText hoveringText = gameObj.GetComponent<HoveringText>();
        hoveringText.gameObject.SetActive(true);
        hoveringText.setTarget(target);
        hoveringText.guiText.text = "+" + score;

        target.scoreText = hoveringText;
    }

    /// <summary>
    /// gameState becomes PLAYING at once, so boxes start generating during the countdown. With
    /// state at or below zero, currentTimeMusic jumps to the lead-in length and the next frame's
    /// deltaTime pushes it past the threshold.
    /// </summary>
    public void startGame(int state = 0)
    {
        this.gameState = GAME_STATE.PLAYING;
        this.buttonStart.SetActive(false);
        GameStatic.ins.mainUI.bottomInfo.SetActive(false);



        if (state <= 0)
        {
            currentTimeMusic = timeWaitBeforStart;
        }
        else
        {
            StartCoroutine(_playPreGame(state));
        }
    }

    /// <summary>
    /// Compares how far the container has scrolled past bottom1 with the top of the box in
    /// container space. For example, container at -20 and bottom at -4 give 16; a box at local 12
    /// with sizeY 3 has its top at 15, which is not more than 16, so this returns true.
    /// </summary>
    public bool isTriggerExitBottom1(BoxBase boxBase)
    {
        if (Mathf.Abs(boxsContainer.transform.position.y - bottom1Transform.position.y) >= (boxBase.transform.localPosition.y + boxBase.sizeY))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same measure as the exit check, but against the box's bottom edge, so it turns true earlier.
    /// </summary>
    public bool isTriggerEnterBottom1(BoxBase boxBase)
    {
        if (Mathf.Abs(boxsContainer.transform.position.y - bottom1Transform.position.y) >= (boxBase.transform.localPosition.y))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Uses the top marker with the box's bottom edge.
    /// </summary>
    public bool isTriggerEnterTop(BoxBase boxBase)
    {
        if (Mathf.Abs(boxsContainer.transform.position.y - topTransform.position.y) >= (boxBase.transform.localPosition.y))
        {
            return true;
        }

        return false;
    }

    /**
	 * Show Text: 4.. 3.. 2.. 1.. start
	 */
    private IEnumerator _playPreGame(int state)
    {
        yield return new WaitForEndOfFrame();
        this.startTimeCountDown.gameObject.SetActive(true);
        // Counts down from timeWaitBeforStart - 1, for example 3 when the lead-in is 4. At zero it
        // stops the automatic text and shows "Start", and when the countdown completes the overlay
        // hides 1 second later.
        this.startTimeCountDown.StartRun(timeWaitBeforStart - 1, (bool done) =>
        {
            StartCoroutine(startDisableTimeCountDown(1));
        }, (int sec) =>
        {
            if (sec == 0)
            {
                this.startTimeCountDown.setUpdateTextFlag(false);
                this.startTimeCountDown.setText("Start");
            }
        });

        if (state == NEXT_ROUND_STATE)
        {
            this.numRoundText.gameObject.SetActive(true);
            this.buttonStart.SetActive(false);
            // From round 4 on, the label reads "Endless".
            this.numRoundText.text = currentRound > 3 ? "Endless" : "Round " + currentRound;
        }
        else if (state == NEXT_BONUS_TIME)
        {
            this.numRoundText.gameObject.SetActive(true);
            this.buttonStart.SetActive(false);
            this.numRoundText.text = "Bonus Time";
        }
    }

    /// <summary>
    /// For 1 to 3, shows exactly that star's icon and returns it; any other value hides all three
    /// and returns null.
    /// </summary>
    private GameObject updateNumStarUI(int star)
    {
        if (star == 1)
        {
            numStar1.SetActive(true);
            numStar2.SetActive(false);
            numStar3.SetActive(false);

            return numStar1;
        }
        else if (star == 2)
        {
            numStar1.SetActive(false);
            numStar2.SetActive(true);
            numStar3.SetActive(false);

            return numStar2;
        }
        else if (star == 3)
        {
            numStar1.SetActive(false);
            numStar2.SetActive(false);
            numStar3.SetActive(true);

            return numStar3;
        }
        else
        {
            numStar1.SetActive(false);
            numStar2.SetActive(false);
            numStar3.SetActive(false);
        }

        return null;
    }

    /// <summary>
    /// Snow is always on, bubbles appear from one star, and the star effect appears from two stars.
    /// </summary>
    private void updateEffectByStar(int star)
    {
        if (star >= 2)
        {
            effectStar.SetActive(true);
            effectBubble.SetActive(true);
            effectSnow.SetActive(true);
        }
        else if (star == 1)
        {
            effectStar.SetActive(false);
            effectBubble.SetActive(true);
            effectSnow.SetActive(true);
        }
        else
        {
            effectStar.SetActive(false);
            effectBubble.SetActive(false);
            effectSnow.SetActive(true);
        }
    }

    /// <summary>
    /// Waits the given seconds in scaled time, hides the countdown, round label and star icons, and
    /// sets PLAYING again.
    /// </summary>
    private IEnumerator startDisableTimeCountDown(float ms)
    {
        yield return new WaitForSeconds(ms);
        this.startTimeCountDown.gameObject.SetActive(false);
        this.numRoundText.gameObject.SetActive(false);
        this.numStar1.SetActive(false);
        this.numStar2.SetActive(false);
        this.numStar3.SetActive(false);

        gameState = GAME_STATE.PLAYING;
    }

    private void OnDestroy()
    {
        // Kills tweens tagged with this instance, which are the sound fades from backSoundToCache.
        DOTween.Kill(this);
    }

    /// <summary>
    /// Score thresholds: scoreStar3 is inclusive, while scoreStar2 and scoreStar1 must be exceeded.
    /// For example, with scoreStar1 at 100, a score of 100 gives 0 and 101 gives 1.
    /// </summary>
    private int getGameStar(int score)
    {
        if (score >= musicController.levelData.scoreStar3)
        {
            return 3;
        }
        else if (score > musicController.levelData.scoreStar2)
        {
            return 2;
        }
        else if (score > musicController.levelData.scoreStar1)
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// All thresholds are inclusive and are checked from the highest down. For example, with
    /// thresholds 10, 20 and 30, 25 passed notes give 2 stars.
    /// </summary>
    private int getGameStarByNotePass(int numNote)
    {
        if (numNote >= musicController.levelData.numberNoteStar3)
        {
            return 3;
        }
        else if (numNote >= musicController.levelData.numberNoteStar2)
        {
            return 2;
        }
        else if (numNote >= musicController.levelData.numberNoteStar1)
        {
            return 1;
        }

        return 0;
    }


}
