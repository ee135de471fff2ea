/*
 * A falling note tile. initBox loads its note lists and position; each frame Update asks the
 * GameController whether the tile has crossed the top and bottom lines. The top line counts it as
 * on screen. The bottom line auto-touches it in autoplay, or otherwise checks for a missed note;
 * exit retires it to the pool. The physics triggers OnTriggerEnter2D and OnTriggerExit2D repeat
 * this for colliders named "Bottom1" and "Top". touchedBox, longTouchedBox and touchEnd carry a
 * touch from start to score. Meanwhile notes whose sizeY offset the container has scrolled past go
 * to playListSound, and each one is marked isPlayed so it plays once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BoxBase : MonoBehaviour {

	public int boxID;
    public int num;

    public ArrayList listNotes;
    public ArrayList listNotesExtra;

    public GUIText text;

    public bool isTouched;

    public float speed;
    
    public int lengthNote;
    
    public bool canTouchLong;
    
    public float sizeY;
    
    public bool isBoxTouchFail;

    public GameObject backObj;
    public GameObject lineObj;
    public GameObject overlayObj;
    public GameObject dotObjBase;
    public GameObject selectedObj;
    public GameObject selectedCircleObj;
    public Transform dotStartTransform;

    public BoxCollider2D boxCollider;

    private GameController gameController;

    private PoolGameObject pool;

    private ArrayList listDot;

    private bool canCheckSpeed;
    
    private float startTouchSizeY;
    private float boxContainerPos;
    private float maxSizeTouchY;

    public Animator anim;

    private bool isCalculateScore = false;
    
    public HoveringText scoreText;
    
    private bool isPlaying = false;
    /// <summary>
    /// These three flags make each crossing act once per pass; endMoving clears them so a pooled
    /// tile can trigger again.
    /// </summary>
    private bool isTriggerEnterTop = false;
    private bool isTriggerEnterBottom = false;
    private bool isTriggerExitBottom = false;

    // Use this for initialization
    void Start () {
        anim = gameObject.GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {
        if (!isBoxTouchFail) {
            if (isPlaying) {
                // The scroll distance is the recorded container y minus the current y. For
                // example, 10 − 7 gives 3, and getListNotes then takes its absolute value and
                // subtracts startTouchSizeY.
                ArrayList listSound = getListNotes(boxContainerPos - gameController.boxsContainer.transform.position.y);
                if (listSound.Count > 0) {
                    gameController.playListSound(listSound);
                }
            }

            if (isTouched)
            {
                // Here startTouchSizeY is subtracted before the call, because getListNotesTrack2
                // does not subtract it itself.
                ArrayList listSound = getListNotesTrack2(boxContainerPos - gameController.boxsContainer.transform.position.y - startTouchSizeY);
                if (listSound.Count > 0)
                {
                    gameController.playListSound(listSound, true);
                }
            }

            if (!isTriggerEnterTop && gameController.isTriggerEnterTop(this))
            {
                isTriggerEnterTop = true;
                gameController.countBoxInScreen();
            }

            if (!isTriggerEnterBottom && gameController.isTriggerEnterBottom1(this))
            {
                isTriggerEnterBottom = true;
                if (GameConfig.AUTO_PLAY)
                {
                    // Autoplay touches at height 0 and records the container's current y as the
                    // scroll origin.
                    touchedBox(0, gameController.boxsContainer.transform.position.y);
                    isPlaying = true;
                }
                else {
                    checkGameOver();
                }
            }

            if (!isTriggerExitBottom && gameController.isTriggerExitBottom1(this))
            {
                isTriggerExitBottom = false;
                if (GameConfig.AUTO_PLAY)
                {
                    // Autoplay credits the full tile height, so calculateScore scores the whole
                    // long note.
                    maxSizeTouchY = sizeY;
                    touchEnd();
                }
                endMoving();
            }
        }
	}

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.gameObject.name.Equals("Bottom1"))
        {
            if (GameConfig.AUTO_PLAY)
            {
                touchedBox(0, gameController.boxsContainer.transform.position.y);
                isPlaying = true;
            }
            else
            {
                checkGameOver();
            }
        }
        else if (coll.gameObject.name.Equals("Top"))
        {
            gameController.countBoxInScreen();
            if (canCheckSpeed)
            {
            }
        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.gameObject.name.Equals("Bottom1"))
        {
            if (GameConfig.AUTO_PLAY)
            {
                maxSizeTouchY = sizeY;
                touchEnd();
            }
            endMoving();
        }
    }

    /// <summary>
    /// Must run before the first Update or trigger, since nearly every method uses gameController
    /// or pool.
    /// </summary>
    public void setInfo(GameController gameController, PoolGameObject pool) {
        this.gameController = gameController;
        this.pool = pool;
    }

    /// <summary>
    /// The note lists are kept by reference, and startMoving resets the touch flags one fixed step
    /// later.
    /// </summary>
    public void initBox(int id, int numNote, float speed, float length, ArrayList listNotes, ArrayList listNotesExtra, Vector3 defaultPos) {
        isTouched = false;
        boxID = id;
        num = numNote;
        this.speed = speed;
        this.listNotes = listNotes;
        this.listNotesExtra = listNotesExtra;
        
        transform.position = defaultPos;

        if (text != null){
            text.gameObject.SetActive(true);
            text.text = getLog();
        }

        scoreText = null;

        StartCoroutine(startMoving());
    }
    
    /// <summary>
    /// Clear empties the same ArrayList objects that were handed to initBox, not copies of them.
    /// </summary>
    public void reset() {
        isTouched = false;
        canCheckSpeed = true;
        isCalculateScore = false;
        canTouchLong = false;
        startTouchSizeY = 0;
        boxContainerPos = 0;
        maxSizeTouchY = 0;

        num = 0;
        speed = 0;

        listNotes.Clear();
        listNotesExtra.Clear();
    }
    
    public void showBoxSelectedFail(GameController gameController, Vector3 scale, Vector3 pos) {
        this.gameController = gameController;

        gameObject.SetActive(true);

        transform.localScale = scale;
        transform.position = pos;

        anim.Play("BoxSelectedFail");
    }

    public void setScaleBox(float scaleY, int numNote) {
        if (numNote == GameController.BOX_SQUARE || numNote == GameController.BOX_SQUARE_BONUS) {
            this.sizeY = scaleY;
            transform.localScale = new Vector2(1.54f, scaleY);
        }
        else {
            this.sizeY = scaleY;
            backObj.transform.localScale = new Vector2(1.54f, scaleY);
            lineObj.transform.localScale = new Vector2(1.54f, scaleY - 2.3f);

            int numDot = Mathf.FloorToInt((scaleY - 1.8f) * 2 / 3);
            numDot = listNotes.Count;

            // The dot pool starts with dotObjBase itself and only grows; dots are never destroyed.
            if (listDot == null) {
                listDot = new ArrayList();
                listDot.Add(dotObjBase);
            }

            // Looping to the larger count lets surplus pooled dots be hidden and missing ones be
            // created. For example, 2 pooled dots and 5 notes create 3 new dots.
            int dotMax = numDot > listDot.Count ? numDot : listDot.Count;
            for (int i = 0; i < dotMax; i++) {
                if (i < listDot.Count) {
                    GameObject dotObj = (GameObject)listDot[i];
                    if (i < numDot && ((MusicNoteData)listNotes[i]).sizeY > 0.15f) {
                        dotObj.SetActive(true);
                        dotObj.transform.position = new Vector3(dotObjBase.transform.position.x, 
                            dotStartTransform.position.y + ((MusicNoteData)listNotes[i]).sizeY, 
                            1);
                    }
                    else {
                        dotObj.SetActive(false);
                    }
                }
                else {
                    GameObject newDotObj = Object.Instantiate(dotObjBase);
                    newDotObj.transform.SetParent(overlayObj.transform);
                    newDotObj.transform.localScale = dotObjBase.transform.localScale;
                    newDotObj.transform.position = new Vector3(dotObjBase.transform.position.x,
                            dotStartTransform.position.y + ((MusicNoteData)listNotes[i]).sizeY,
                            1);

                    if (((MusicNoteData)listNotes[i]).sizeY > 0.15f) {
                        newDotObj.SetActive(true);
                    }
                    else {
                        newDotObj.SetActive(false);
                    }

                    listDot.Add(newDotObj);
                }
            }

            selectedObj.transform.localScale = Vector3.one;
            selectedObj.SetActive(false);
            selectedCircleObj.SetActive(false);
        }
    }

    /// <summary>
    /// Returns the notes sitting at offset 0 that have not played yet, marking them so later calls
    /// skip them.
    /// </summary>
    public ArrayList getListNotesFirst() {
        ArrayList result = new ArrayList();
        foreach (MusicNoteData data in listNotes) {
            if (!data.isPlayed && data.sizeY == 0) {
                data.isPlayed = true;
                result.Add(data);
            }
        }
        return result;
    }

    /// <summary>
    /// For example, an input of −4 becomes 4, and with startTouchSizeY 1 it becomes 3. Every
    /// unplayed note with sizeY ≤ 3 is returned and marked played.
    /// </summary>
    public ArrayList getListNotes(float currentTouchSize) {
        currentTouchSize = Mathf.Abs(currentTouchSize);
        currentTouchSize -= startTouchSizeY;

        ArrayList result = new ArrayList();
        foreach (MusicNoteData data in listNotes)
        {
            if (!data.isPlayed && data.sizeY <= currentTouchSize) {
                data.isPlayed = true;
                result.Add(data);
            }
        }
        return result;
    }

    public ArrayList getListNotesTrack2(float currentTouchSize) {
        currentTouchSize = Mathf.Abs(currentTouchSize);

        ArrayList result = new ArrayList();
        foreach (MusicNoteData data in listNotesExtra)
        {
            if (!data.isPlayed && data.sizeY <= currentTouchSize)
            {
                data.isPlayed = true;
                result.Add(data);
            }
        }
        return result;
    }

    /// <summary>
    /// Converts a height to time as (sizeY − start) × minLength / 3. For example, (7 − 1) × 480 / 3
    /// = 960.
    /// </summary>
    private float getTimeLengthBySize(float sizeY) {
        float time = (sizeY - startTouchSizeY) * gameController.musicController.levelData.minLength / 3;
        return time;
    }

    /// <summary>
    /// Returns the tile and its score text to their pools, reports the pass, and clears the trigger
    /// flags for reuse.
    /// </summary>
    public void endMoving() {
        gameObject.SetActive(false);
        pool.backToCache(gameObject);

        if (text != null) {
            text.gameObject.SetActive(false);
        }

        isPlaying = false;

        gameController.countBoxPass();
        if (scoreText != null) {
            gameController.boxNumPool.backToCache(scoreText.gameObject, false);
        }

        isTriggerEnterBottom = false;
        isTriggerExitBottom = false;
        isTriggerEnterTop = false;
    }

    /// <summary>
    /// Only the first touch counts. A long note touched 3 or more units up is rejected and returns
    /// false. An accepted touch stores the offset and container y that Update uses to release
    /// notes.
    /// </summary>
    public bool touchedBox(float sizeY, float boxContainerPos) {
        if (!isTouched) {
            if (isLongNote() && sizeY >= 3) {
                return false;
            }
            else {
                anim.Play("BoxDestroy");
                isTouched = true;
                this.startTouchSizeY = sizeY;
                this.boxContainerPos = boxContainerPos;

                if (isLongNote())
                {
                    selectedObj.transform.localScale = new Vector3(selectedObj.transform.localScale.x, sizeY, selectedObj.transform.localScale.z);
                    // The circle is placed 0.25 below the touch height on the tile.
                    selectedCircleObj.transform.position = new Vector3(selectedCircleObj.transform.position.x, transform.position.y + sizeY - 0.25f, 1);
                    canTouchLong = true;
                }
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Grows the highlight toward the touched height, capped at sizeY. The circle moves up at
    /// boxSpeed per second until it is 0.8 below the top. maxSizeTouchY keeps the highest reach,
    /// which calculateScore uses.
    /// </summary>
    public void longTouchedBox(float sizeTouchedY)
    {
        if (!isCalculateScore && isLongNote())
        {
            selectedObj.SetActive(true);
            selectedCircleObj.SetActive(true);

            if (selectedObj.transform.localScale.y < sizeY)
            {
                selectedObj.transform.localScale = new Vector3(selectedObj.transform.localScale.x, sizeTouchedY, selectedObj.transform.localScale.z);
            }
            else
            {
                selectedObj.transform.localScale = new Vector3(selectedObj.transform.localScale.x, sizeY, selectedObj.transform.localScale.z);
            }

            if (selectedCircleObj.transform.position.y <= transform.position.y + sizeY - 0.8f)
            {
                selectedCircleObj.transform.position += Vector3.up * gameController.boxSpeed * Time.deltaTime;
            }

            if (maxSizeTouchY < sizeTouchedY)
            {
                maxSizeTouchY = sizeTouchedY;
            }
        }
    }

    public void touchEnd()
    {
        // isCalculateScore makes scoring happen once per tile, even if touchEnd is called again on
        // exit.
        if (isTouched && !isCalculateScore)
        {
            int score = calculateScore();
            gameController.updateScore(gameController.score + score);

            // The floating score text appears only for non-square tiles.
            if (num != GameController.BOX_SQUARE && num != GameController.BOX_SQUARE_BONUS) {
                gameController.playAddScoreText(this, score);
            }
            isCalculateScore = true;
        }
    }
    
    public int calculateScore() {
        if (num == GameController.BOX_SQUARE) {
            return GameController.SCORE_NOTE_SINGLE;
        }
        else if (num == GameController.BOX_SQUARE_BONUS) {
            return GameController.SCORE_NOTE_BONUS;
        }
        else {
            // A long note scores one point per started 3 units reached. For example, a reach of
            // 7.2 gives ceil(2.4) = 3.
            int score = Mathf.CeilToInt(maxSizeTouchY / 3);
            return score;
        }
    }
    
    private void removeBox()
    {
    }

    private void endBoxSelectedFailAnimation() {
        gameObject.SetActive(false);
        gameController.gameOver();
    }
    
    /// <summary>
    /// A miss ends the run only when the tile is untouched, the game is playing, and the tile is
    /// not a bonus square.
    /// </summary>
    private void checkGameOver() {
        if (!isTouched && gameController.isPlaying() && num != GameController.BOX_SQUARE_BONUS) {
            gameController.showPreGameOverByNoteOver(gameObject, isLongNote()? true: false);
        }
    }

    public string getLog() {
        string log = "=============================================";
        log += " \nNum :: " + num + "\nSpeed :: " + speed;

        foreach (MusicNoteData data in listNotes) {
            log += "\n NoteId :: " + data.id + " - length :: " + data.noteLength;
        }
        log += "=============================================";
        foreach (MusicNoteData data in listNotesExtra)
        {
            log += "\n NoteId :: " + data.id + " - length :: " + data.noteLength;
        }

        return log;
    }

    /// <summary>
    /// Any count above 1 is long, except the bonus square value.
    /// </summary>
    private bool isLongNote() {
        return num > 1 && num != GameController.BOX_SQUARE_BONUS;
    }

    IEnumerator startMoving()
    {
        // Waiting one fixed step before clearing the flags and playing "BoxInit" puts the reset
        // after the next physics update.
        yield return new WaitForFixedUpdate();

        isTouched = false;
        canCheckSpeed = true;
        isCalculateScore = false;
        canTouchLong = false;

        anim.Play("BoxInit");
    }
}
