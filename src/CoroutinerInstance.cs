/*
 * Hosts one coroutine per GameObject. The object survives scene loads and is destroyed right after
 * the wrapped coroutine finishes.
 */
using System.Collections;
using UnityEngine;

public class CoroutinerInstance : MonoBehaviour
{
	void Awake() {
		Object.DontDestroyOnLoad(this);
	}
	
	public Coroutine ProcessWork(IEnumerator iterationResult) {
		return StartCoroutine(DestroyWhenComplete(iterationResult));
	}
	
	public IEnumerator DestroyWhenComplete(IEnumerator iterationResult) {
		yield return StartCoroutine(iterationResult);
		Destroy(this.gameObject);
	}
}
