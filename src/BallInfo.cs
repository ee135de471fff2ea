/*
 * A shop entry for one selectable ball. setInfo fills in its sprite, tint and price, and sets the
 * status label and price panel. updateState switches only the label and panel. selectBall runs on
 * tap: if the ball is locked it buys it with diamonds, then moves the "Selected" mark from the
 * previously saved entry to this one. Entries find each other by the GameObject name
 * "BallSelected" plus the id, and both the selection and the unlocks are stored through
 * GameStatic's PlayerPrefs helpers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallInfo : MonoBehaviour {

    public enum BALL_STATUS
    {
        LOCKED,
        UNSELECTED,
        SELECTED
    };

    public Text selectedText;
    public Text priceText;
    public Image img;
    public GameObject priceObj;
    public int price;
    public int id;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void setInfo (int id, int price, Sprite sprite, BALL_STATUS status) {
        this.id = id;
        this.price = price;
        img.sprite = sprite;

        // The tint repeats every ten ids, so id 13 takes ballsColor[3]. For non-negative ids the
        // index is 0–9, so ballsColor needs ten entries.
        img.color = GameStatic.ins.storeController.ballsColor[id%10];

        // A locked ball with price 0 falls to the last branch and shows an empty label, the same
        // as an unselected ball.
        if (status == BALL_STATUS.LOCKED && this.price != 0) {
            priceText.text = price + "";
            selectedText.text = "Locked";
            priceObj.SetActive(true);
        }
        else if (status == BALL_STATUS.SELECTED) {
            selectedText.text = "Selected";
            priceObj.SetActive(false);
        }
        else {
            selectedText.text = "";
            priceObj.SetActive(false);
        }
    }

    /// <summary>
    /// Unlike setInfo, this leaves priceText alone, so LOCKED shows whatever price text was set
    /// earlier.
    /// </summary>
    public void updateState(BALL_STATUS status) {
        if (status == BALL_STATUS.LOCKED) {
            selectedText.text = "Locked";
            priceObj.SetActive(true);
        }
        else if (status == BALL_STATUS.SELECTED) {
            selectedText.text = "Selected";
            priceObj.SetActive(false);
        }
        else {
            selectedText.text = "";
            priceObj.SetActive(false);
        }
    }

    public void selectBall() {
        int ballSelected = id;
        int oldBallSelected = GameStatic.getBallSelected();
        
        GameSounds.ins.playButtonClick();

        if (oldBallSelected !=  ballSelected) {
            // A scene object named "BallSelected" plus the id, with a BallInfo component, must
            // exist.
            GameObject ballSelect = GameObject.Find("BallSelected" + ballSelected);
            BallInfo ballInfoSelect = ballSelect.GetComponent<BallInfo>();

            if (!GameStatic.isUnlockBall(ballSelected)) {
                if (GameStatic.getNumDiamond() >= ballInfoSelect.price) {
                    GameStatic.addDiamond(-ballInfoSelect.price);
                    GameStatic.unLockBall(ballSelected);

                    GameStatic.ins.storeController.updateDiamondNum(GameStatic.getNumDiamond());
                }
                else {
                    // Returning here leaves both the diamonds and the saved selection unchanged.
                    Debug.Log("Not enough diamond!");
                    return;
                }
            }

            // The saved id is read before saveBallSelected below, so this finds the previous ball,
            // not the new one.
            GameObject ballSelectOld = GameObject.Find("BallSelected" + GameStatic.getBallSelected());
            BallInfo ballInfoOldSelect = ballSelectOld.GetComponent<BallInfo>();
            ballInfoOldSelect.updateState(BALL_STATUS.UNSELECTED);

            GameStatic.saveBallSelected(ballSelected);

            ballInfoSelect.updateState(BALL_STATUS.SELECTED);
        }
    }
}
