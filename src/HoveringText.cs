using UnityEngine;

/// <summary>
/// The "+N" text over a long box: follows its box and hides itself once the box is gone.
/// </summary>
public class HoveringText : MonoBehaviour {
    public GUIText guiText;

    private BoxBase target;

    public void setTarget(BoxBase target) {
        this.target = target;
        followTarget();
    }

    void Update() {
        if (target == null || !target.gameObject.activeInHierarchy) {
            gameObject.SetActive(false);
            return;
        }
        followTarget();
    }

    private void followTarget() {
        transform.position = target.transform.position + (target.sizeY * Vector3.up);
    }
}
