/*
 * Lets code with no MonoBehaviour run a coroutine. Each call creates a new GameObject with a
 * CoroutinerInstance, and that object removes itself when the coroutine ends.
 */
using System.Collections;
using UnityEngine;

public class Coroutiner  {

  public static Coroutine StartCoroutine(IEnumerator iterationResult) {
    GameObject coroutinerGameObject = new GameObject("Coroutiner");
    CoroutinerInstance coroutinerInstance = coroutinerGameObject.AddComponent (typeof(CoroutinerInstance)) as CoroutinerInstance;
    return coroutinerInstance.ProcessWork (iterationResult);
  }

}
