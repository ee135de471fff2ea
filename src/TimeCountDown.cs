using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Counts whole seconds down to 0 in scaled time, showing each on its text while the update flag
/// is on.
/// </summary>
public class TimeCountDown : MonoBehaviour {

	public Text text;

	private bool isUpdateText = true;
	private int runID = 0;

	/// <summary>
	/// onSecond (may be null) gets every second left, down to 0; onDone(true) follows at 0. A new
	/// run replaces the one going.
	/// </summary>
	public void StartRun(int seconds, Action<bool> onDone, Action<int> onSecond) {
		runID++;
		isUpdateText = true;
		StartCoroutine(run(runID, seconds, onDone, onSecond));
	}

	public void setUpdateTextFlag(bool isUpdate) {
		isUpdateText = isUpdate;
	}

	public void setText(string txt) {
		text.text = txt;
	}

	private IEnumerator run(int id, int seconds, Action<bool> onDone, Action<int> onSecond) {
		for (int sec = seconds; sec >= 0; sec--) {
			if (id != runID) {
				yield break;
			}
			if (isUpdateText) {
				text.text = sec + string.Empty;
			}
			if (onSecond != null) {
				onSecond(sec);
			}
			if (sec > 0) {
				yield return new WaitForSeconds(1);
			}
		}
		onDone(true);
	}
}
