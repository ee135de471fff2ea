/*
 * A coroutine that waits the given scaled seconds, then calls func if it is not null.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public static class StartCoroutineFunction {

	public static IEnumerator playFunctionAfterTime(float time, Action func) {
		yield return new WaitForSeconds(time);
		if (func != null){
			func();
		}
	}
}
