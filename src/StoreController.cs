/*
 * On Start, builds the ball store by instantiating numBall prefab entries. Each entry starts
 * locked with its price and sprite. The saved selection is then marked selected. The show and hide
 * methods toggle this object, and showing refreshes the diamond count.
 */
using UnityEngine;
using UnityEngine.UI;

public class StoreController : MonoBehaviour {
    public Sprite[] ballsSprite;
    public Color[] ballsColor;
    public int[] ballsPrice;
    public GameObject ballContainer;
    public GameObject ballStorePrefab;
    public Text diamondText;
    public GridLayoutGroup gridLayout;

    /// <summary>
    /// ballsPrice and ballsSprite each need at least this many entries.
    /// </summary>
    private int numBall = 7;
    // Start is called before the first frame update

    void Start() {
        loadBallInfo();
    }

    void Update() {

    }

    public void loadBallInfo() {
        for (int i = 0; i < numBall; i++) {
            GameObject ball = GameObject.Instantiate<GameObject>(ballStorePrefab);
            ball.name = "BallSelected" + i;
            BallInfo bInfo = ball.GetComponent<BallInfo>();
            // Because i stays below numBall, the condition is always true and the price is
            // ballsPrice[i]. With i under 7, i % 10 is just i.
            bInfo.setInfo(i, i < numBall ? ballsPrice[i] : ballsPrice[ballsPrice.Length - 1], ballsSprite[i % 10], BallInfo.BALL_STATUS.LOCKED);
            ball.transform.SetParent(ballContainer.transform);
        }

        // GameObject.Find searches active objects by name, so this depends on the "BallSelected"
        // names set above.
        GameObject selectedBall = GameObject.Find("BallSelected" + GameStatic.getBallSelected());
        BallInfo selectedBallInfo = selectedBall.GetComponent<BallInfo>();
        selectedBallInfo.updateState(BallInfo.BALL_STATUS.SELECTED);
    }

    public void showSelectedBallMenu() {
        gameObject.SetActive(true);
        updateDiamondNum(GameStatic.getNumDiamond());
    }

    public void hideSelectedBallMenu() {
        gameObject.SetActive(false);
    }

    public void updateDiamondNum(int num) {
        diamondText.text = string.Empty + num;
    }
}
