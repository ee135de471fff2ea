// Stand-in for iTween: MoveTo slides a GameObject to a world position over a time (scaled, linear),
// through a component that removes itself on arrival.
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
    private Vector3 from, to;
    private float time, elapsed;
    private bool begun, stopped;

    // Replaces any move the object is making.
    public static void MoveTo(GameObject target, Vector3 position, float time) {
        foreach (iTween old in target.components.OfType<iTween>()) { old.stopped = true; Destroy(old); }
        iTween move = target.AddComponent<iTween>();
        move.to = position;
        move.time = time;
    }

    private void Update() {
        if (stopped) return;
        if (!begun) { begun = true; from = transform.position; }
        elapsed += Time.deltaTime;
        if (elapsed + 1e-4f < time) { transform.position = from + (to - from) * (elapsed / time); return; }
        transform.position = to;
        stopped = true;
        Destroy(this);
    }
}
