using UnityEngine;

/// <summary>
/// The rate-this-game popup: Rate opens the store page, Close hides it.
/// </summary>
public class RatePopup : MonoBehaviour {

	/// <summary>
	/// Shows the popup one time in three.
	/// </summary>
	public void RandomShow() {
		if (Random.Range(0, 3) == 0) {
			gameObject.SetActive(true);
		}
	}

	public void rate() {
		GameStatic.openStore();
		hide();
	}

	public void hide() {
		gameObject.SetActive(false);
	}
}
