using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a short message on the toast object of GameStatic for 2 s, or 3.5 s when long.
/// </summary>
public class ToastManager {

	private static int toastCount = 0;

	public static void showToast(string message, bool isLong) {
		GameObject toast = GameStatic.ins.toastPool;
		toast.GetComponent<Text>().text = message;
		toast.SetActive(true);

		// Only the latest toast hides it, so a new message is not cut short by an older one.
		int toastID = ++toastCount;
		Coroutiner.StartCoroutine(StartCoroutineFunction.playFunctionAfterTime(isLong ? 3.5f : 2f, () => {
			if (toastID == toastCount) {
				toast.SetActive(false);
			}
		}));
	}
}
