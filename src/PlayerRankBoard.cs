/*
 * Shows one leaderboard row by writing a player's name, rank and trophy count into Text fields,
 * and can hide itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerRankBoard : MonoBehaviour {

	public Text rankNumber;
	public Text rankName;
	public Text trophyNumber;

	public void setPlayerRankInfo(string playerName, int rank, int trophyNum) {
		rankName.text = playerName + "";
		rankNumber.text = rank + "";
		trophyNumber.text = trophyNum + "";
	}

	public void setVisible(bool visible) {
		gameObject.SetActive (visible);
	}
}
