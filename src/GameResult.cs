/*
 * Drives the end-of-song screens: a timed revival dialog and the final result screen.
 * showRevivalDialog caches the song, score, stars and speed in fields, starts a countdown and lets
 * Update drain the timer image. When the countdown ends, or a rewarded ad fails, the dialog closes
 * and the parameterless showGameResult renders the cached values. Rank values arrive separately
 * through updateRankText and drive the rank counter animation. After the result shows, the rating
 * popup may appear for two or more stars, and the unlock-song check runs after a delay of 1.
 */
using UnityEngine.UI;
using System;
using UnityEngine;
using GameSparks.Core;

public class GameResult : MonoBehaviour {

	public GameObject resultScreen;
	public Text songNameText;
	public Text currentScoreText;
	public Text highScoreText;
	public GameObject star1;
	public GameObject star2;
	public GameObject star3;


	public GameObject revivalDialog;
	public Image timeImage;
	public GameObject dialogStar1;
	public GameObject dialogStar2;
	public GameObject dialogStar3;
	public Text dialogCurrentScoreText;
	public Text dialogHighScoreText;
	public Text speedText;

	public NumberRunning rankTextRunning;

	/// <summary>
	/// Length of the revival window; it is both the countdown duration and the divisor that maps
	/// timeRemain to a 0..1 fill.
	/// </summary>
	public int totalTimeRemain = 20;

	public TimeCountDown timeRemainCountDown;

	private string songName;
	private int currentScore;
	private int highScore;
	private int numStar;
	private float timeRemain;
	private string rankStr = string.Empty;
	/// <summary>
	/// Filled by updateRankText; showGameResult animates from lastRank to currentRank out of
	/// totalRank, using whatever values were stored last.
	/// </summary>
	private int lastRank;
	private int currentRank;
	private int totalRank;
	private float speed;

	void Start () {	
	}
	
	void Update () {
		// Counts down only while the dialog timer runs; hideRevivalDialog zeroes timeRemain to
		// stop it. Example: with totalTimeRemain 20 and 5 seconds left, the fill is 0.25.
		if (timeRemain > 0) {
			timeRemain -= Time.deltaTime;
			float fill = timeRemain / this.totalTimeRemain;
			timeImage.fillAmount = fill;
		}
	}

	/// <summary>
	/// Shows the revival dialog.
	/// </summary>
	public void showRevivalDialog(string songName, int currentScore, int highScore, int numStar, float speed) {
		this.songName = songName;
		this.currentScore = currentScore;
		this.highScore = highScore;
		this.numStar = numStar;
		this.speed = speed;
		revivalDialog.SetActive(true);
		timeRemain = totalTimeRemain;
		timeImage.fillAmount = 1;

		dialogCurrentScoreText.text = "Score: " + currentScore;
		dialogHighScoreText.text = "Best: " + highScore;

		// Stars show cumulatively: numStar 2 lights the first two and hides the third.
		dialogStar1.SetActive(numStar >= 1 ? true : false);
		dialogStar2.SetActive(numStar >= 2 ? true : false);
		dialogStar3.SetActive(numStar >= 3 ? true : false);

		// The completion callback ignores its flag and closes the dialog and opens the result
		// screen either way.
		timeRemainCountDown.StartRun(totalTimeRemain, (bool done) =>
			{
				hideRevivalDialog();
				showGameResult();
			}, null);
	}

	/// <summary>
	/// Hides the revival dialog.
	/// </summary>
	public void hideRevivalDialog() {
		timeRemain = 0;
		revivalDialog.SetActive(false);
	}

	public void showGameResult() {
		songNameText.text = this.songName;
		currentScoreText.text = currentScore + string.Empty;
		highScoreText.text = "Best " + highScore;
		// Speed is shown divided by ten, so 15 displays as x1.5.
		speedText.text = "Speed: x" + speed / 10;
		rankTextRunning.setSuffic("/" + CommonFunction.getNumberDot(totalRank));
		// The rating popup is offered only after the rank counter finishes and only for two or
		// more stars.
		rankTextRunning.startRun(lastRank, currentRank, 0.5f, () =>{	
			Debug.Log("Run finish star " + numStar);
			if(numStar >=2 ) {
				GameStatic.ins.ratePopup.RandomShow();
			}
		});

		star1.SetActive(numStar >= 1 ? true : false);
		star2.SetActive(numStar >= 2 ? true : false);
		star3.SetActive(numStar >= 3 ? true : false);

		resultScreen.SetActive(true);


		StartCoroutine(StartCoroutineFunction.playFunctionAfterTime(1, () =>
			{
				GameStatic.ins.mainUI.checkAndShowUnlockSong();
			}));
	}

	/// <summary>
	/// Used when no revival is offered; it renders from its parameters and leaves the cached fields
	/// untouched.
	/// </summary>
	public void showGameResult(string songName, int currentScore, int highScore, int numStar, float speed) {
		
		songNameText.text = songName;
		currentScoreText.text = currentScore + string.Empty;
		highScoreText.text = "Best " + highScore;

		star1.SetActive(numStar >= 1 ? true : false);
		star2.SetActive(numStar >= 2 ? true : false);
		star3.SetActive(numStar >= 3 ? true : false);
		
		resultScreen.SetActive(true);
		speedText.text = "Speed: x" + speed / 10;

		rankTextRunning.setSuffic("/" + CommonFunction.getNumberDot(totalRank));
		rankTextRunning.startRun(lastRank, currentRank, 0.5f, () =>{	
			Debug.Log("Run finish star " + numStar);
			if(numStar >=2 ) {
				GameStatic.ins.ratePopup.RandomShow();
			}
		});

		StartCoroutine(StartCoroutineFunction.playFunctionAfterTime(1, () =>
			{
				GameStatic.ins.mainUI.checkAndShowUnlockSong();
			}));

	}

	public void hideGameResult() {
		resultScreen.SetActive(false);
	}

	public Boolean isShowRevivalDialog() {
		return revivalDialog.activeInHierarchy;
	}

	public Boolean isShowGameResult() {
		return resultScreen.activeInHierarchy;
	}

	public void showAdsRewardToRevival() {
		AdsManager.ins.ShowRewardedAd(() => {
			GameStatic.ins.gameController.revival();
		}
		, () => {
			Debug.Log("Reward ads error => show game over");
			// This guard stops the failure path from opening the result screen a second time if
			// the countdown has already done so.
			if(GameStatic.ins.gameController.gameState == GameController.GAME_STATE.GAME_OVER 
				&& !GameStatic.ins.mainUI.gameResult.isShowGameResult()) {
				GameStatic.ins.mainUI.gameResult.hideRevivalDialog();
				GameStatic.ins.mainUI.gameResult.showGameResult();
			}
		}
		);
	}

	public void updateRankText(int currentRank, int lastRank, int totalRank) {
		this.currentRank = currentRank;
		this.lastRank = lastRank;
		this.totalRank = totalRank;
	}
}
