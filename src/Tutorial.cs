/*
 * Step-through tutorial panel that shows a matching sprite and description for each step. Start
 * resets maxStep from the sprite count. Going past the last step with nextStep hides the panel and
 * rewinds to step 0. descriptions needs at least as many entries as sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial :MonoBehaviour {

	public int currentStep;
	public int maxStep = 3;
	
	public Sprite[] sprites;
	public string[] descriptions;

	public Image currentImage;
	public Text currentDescription;

	void Start () {
		maxStep = sprites.Length -1;
		init();
	}
	
	void Update () {
	
	}

	public void show() {
		gameObject.SetActive(true);
	}

	public void hide() {
		gameObject.SetActive(false);
	}

	public void nextStep() {
		if(currentStep < maxStep) {
			currentStep ++;
			currentImage.sprite = sprites[currentStep];
			currentDescription.text = descriptions[currentStep];
		} else {
			hide();
			init();
		}

	}

	public void init() {
		currentStep = 0;
		currentImage.sprite = sprites[currentStep];
		currentDescription.text = descriptions[currentStep];
	}

}
