/*
 * Shares a screenshot once write access to external storage is granted, asking for it if it is
 * missing. A fixed half-second wait follows the request, and a grant that arrives later shares
 * nothing.
 */
using System.Collections;
using UnityEngine;

public class ShareScript : MonoBehaviour {

	private IEnumerator ShareScreen() {
		bool isPermissionOk = false;
		// request permission
		if (UniAndroidPermission.IsPermitted (AndroidPermission.WRITE_EXTERNAL_STORAGE)) {
			isPermissionOk = true;
		}
		else{
			UniAndroidPermission.RequestPremission (AndroidPermission.WRITE_EXTERNAL_STORAGE, delegate {
				isPermissionOk = true;
			}, delegate {
				Debug.Log("Error permision write extenal");
			});
		}
		yield return new WaitForSeconds(0.5f);
		if (isPermissionOk){
			yield return StartCoroutine(AppUtil.ShareWithCapture(GameConfig.SHARE_TEXT));
		}
	}

	public void Share() {
		StartCoroutine(ShareScreen());
	}

}
