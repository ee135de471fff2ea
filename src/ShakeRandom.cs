/*
 * Shakes this object's rotation after a pause picked once in Start between minTime and maxTime.
 * The pause-and-shake sequence repeats 1000 times, and its tween ID lets OnDestroy kill it.
 */
using UnityEngine;
using DG.Tweening;

public class ShakeRandom :MonoBehaviour {

	public float minTime = 3;
	public float maxTime = 6;
	public float timeShake = 1;
	private float randomTime = 4;

	public Vector3 strengthRotate = new Vector3(0, 0, 70);

	void Start () {
		randomTime = Random.Range(minTime, maxTime);

		Sequence seq = DOTween.Sequence();
		seq.Append(transform.DOShakeRotation(this.timeShake, strengthRotate));
		seq.PrependInterval(randomTime);
		seq.SetLoops(1000);
		seq.SetId(this);
	}

	void OnDestroy() {
		DOTween.Kill(this);
	}

}
